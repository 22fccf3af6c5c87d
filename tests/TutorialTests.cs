/*
 * Runs the tutorial scene with shakes and stick moves, then checks the Sandbag's hit count and
 * that TutorialRock, caught with R SHOULDER_1 and thrown by a shake, flew past z 40.
 */
using Play;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void PunchesCountOnTheSandbagAndATutorialRockIsCaughtAndThrown()
    {
        var output = Run.Scene("tutorial", "wait 30\n" + Run.Shake("L") + "wait 120\njc R stick 1 0\nwait 8\njc R stick 0 0\n" +
            Run.Press("R", "SHOULDER_1") + "wait 100\njc R stick -1 0\nwait 8\njc R stick 0 0\n" + Run.Shake("R") + "wait 60\n");
        Assert.Contains("Sandbag hit: 1", output);
        Assert.Equal(1, Game.Find("Sandbag").GetComponent<Sandbag>().hitCount);
        Assert.Contains("[sound] SFX 14", output);
        Assert.Contains("[sound] SFX 53", output);
        var rock = Game.Find("TutorialRock");
        // The thrown rock is no longer kinematic.
        Assert.False(rock.GetComponent<Rigidbody>().isKinematic);
        Assert.True(rock.transform.position.z > 40f);
    }
}
