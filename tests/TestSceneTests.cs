/*
 * Exercises the prototype scenes, namely the Joy-Con monitor, gyro pointer, motion scripts,
 * pointer punch prototype, first prototype, effects and sound, by feeding gyro, accel, stick,
 * button, key, mouse and text commands through Run. Results are checked both in the printed log
 * and on live objects fetched with Game.Find once a run has finished. Gyro rates are held for a
 * set number of frames and then zeroed, so a pose stops changing before it is shown. Several tests
 * keep one Game from Run.Start and call Run on it repeatedly, asserting on the objects between
 * steps.
 */
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

/// <summary>The earlier test scenes.</summary>
public class TestSceneTests
{
    /// <summary>
    /// Reads a float shader property from the material of the named object's Renderer, so a test
    /// can compare values before and after some frames.
    /// </summary>
    static float Value(string name, string property) => Game.Find(name).GetComponent<Renderer>().material.GetFloat(property);

    [Fact]
    public void JoyconMonitorTurnsWithTheGyroShowsTheLabelsAndRumbles()
    {
        // Twenty frames of gyro turn the pivot to (359, 3, 0); gui is printed while DPAD_UP is
        // held so that button is listed, Z triggers the rumble, and after X and R DPAD_DOWN the
        // pivot is shown again.
        var output = Run.Scene("joycon", "jc R gyro 0 0.1 0.3\nwait 20\njc R gyro 0 0 0\njc L DPAD_UP down\nwait 1\nshow JoyconPivot\ngui\njc L DPAD_UP up\n" +
            "key Z down\nwait 1\nkey Z up\nkey X down\nwait 1\nkey X up\n" + Run.Press("R", "DPAD_DOWN") + "show JoyconPivot\n");
        Assert.Contains("[show] JoyconPivot active=True pos=(0.00, 0.00, 0.00) rot=(359.00, 3.00, 0.00)", output);
        Assert.Contains("ジャイロ：(0.00, 0.00, 0.00) | 加速度：(0.00, 0.00, 0.00) | 傾き：(0.", output);
        Assert.Contains("Z キー：振動 | 押されているボタン：DPAD_UP |", output);
        // Z rumbles both Joy-Cons with the same four values, left first.
        Assert.Contains("[rumble] L 160 320 0.6 200\n[rumble] R 160 320 0.6 200", output);
        Assert.Contains("[show] JoyconPivot active=True pos=(0.00, 0.00, 0.00) rot=(0.00, 0.00, 0.00)", output);

        // Without a Joy-Con the gui prints the not-connected message and the scene does not throw.
        output = Run.Scene("joycon", "wait 1\ngui\n", joycon: false);
        Assert.Contains("[gui] Joy-Con が接続されていません", output);
        Assert.DoesNotContain("[exception]", output);
    }

    [Fact]
    public void GyroPointerPressesTheButtonAndCountsCircles()
    {
        // After the pointer is aimed, R right is pressed, then four one-frame gyro rates with the
        // signs (+,-), (+,+), (-,+), (-,-) trace one loop that counts a circle, and R left puts
        // the pointer back.
        var output = Run.Scene("joycon", "jc R gyro 0 0.1 0.3\nwait 20\njc R gyro 0 0 0\nwait 1\nshow Pointer\n" + Run.Press("R", "DPAD_RIGHT") +
            "wait 1\njc R gyro 0 4 -1\nwait 1\njc R gyro 0 4 1\nwait 1\njc R gyro 0 -4 1\nwait 1\njc R gyro 0 -4 -1\nwait 1\njc R gyro 0 0 0\nwait 1\nshow CountText\n" +
            Run.Press("R", "DPAD_LEFT") + "wait 1\nshow Pointer\n");
        Assert.Contains("[show] Pointer active=True pos=(300.00, 100.00, 0.00)", output);
        Assert.Contains("text=\"count: 1\"", output);
        Assert.Contains("[show] Pointer active=True pos=(0.00, 0.00, 0.00)", output);
    }

    [Fact]
    public void MotionScriptsWalkTiltOrbitHoverPunchAndTiltTheAdsCamera()
    {
        var output = Run.Scene("motion", "jc R gyro 0 -2 0\nwait 20\ngui\njc R gyro 0 0 0\nwait 1\nshow GyroWalker\nshow OrbitMover\n" +
            Run.Press("R", "DPAD_UP") + "wait 1\nshow OrbitADSCamera\njc L stick 1 0\nwait 20\njc L stick 0 0\nshow OrbitPlayer\n" +
            "jc R DPAD_DOWN down\nwait 60\nshow OrbitPlayer\njc R DPAD_DOWN up\nwait 80\n" +
            "jc R SHOULDER_2 down\njc R accel 4 0 0\nwait 1\njc R accel 0 0 0\nwait 20\nshow GyroHand\nwait 100\nshow GyroHand\njc R SHOULDER_2 up\n" +
            "jc R stick 0 1\nwait 10\njc R stick 0 0\nshow ADS Camera\n");
        Assert.Contains("ジャイロ：(1.00, 0.00, 0.00)", output);
        Assert.Contains("[show] GyroWalker active=True pos=(-20.00, 0.08, 2.40)", output);
        // The pattern accepts any x from 0.10 to 0.99 with a yaw of exactly 90.
        Assert.Matches(@"\[show\] OrbitMover active=True pos=\(0\.[1-9]\d, 0\.08, 0\.00\) rot=\(0\.00, 90\.00, 0\.00\)", output);
        Assert.Contains("[show] OrbitADSCamera active=True pos=(0.00, 0.00, 0.00) rot=(0.00, 0.00, 0.00) vcam=on", output);
        Assert.Equal(3f, Game.Find("OrbitPlayer").GetComponent<PlayerController_CircleOrbit>().speed);
        var player = output.Split('\n').Where(l => l.StartsWith("[show] OrbitPlayer")).ToArray();
        // The first OrbitPlayer snapshot comes before R DPAD_DOWN is held, the second after 60
        // frames of holding it, by which point y has risen to between 4.5 and 6.
        Assert.Contains("pos=(21.20, 0.08, 0.03)", player[0]);
        Assert.Matches(@"pos=\(21\.20, (4\.[5-9]|5\.\d)\d, 0\.03\)", player[1]);
        var hand = output.Split('\n').Where(l => l.StartsWith("[show] GyroHand")).ToArray();
        // Twenty frames after the one-frame accel punch the hand is still on its way, with y in
        // 1.xx and z between 1 and 3; after 100 more frames it rests at (40, 2, 0).
        Assert.Matches(@"pos=\(40\.00, 1\.\d\d, [12]\.\d\d\)", hand[0]);
        Assert.Contains("pos=(40.00, 2.00, 0.00)", hand[1]);
        // Ten frames of right stick up leave the ADS camera pitched to 340, that is 20 degrees the
        // other way from zero.
        Assert.Contains("[show] ADS Camera active=True pos=(0.00, 2.00, -5.00) rot=(340.00, 0.00, 0.00)", output);

        // A turn about the gyro's x axis alone walks sideways.
        output = Run.Scene("motion", "jc R gyro -2 0 0\nwait 10\njc R gyro 0 0 0\nwait 1\nshow GyroWalker\n");
        // Ten frames of x-axis rate move GyroWalker from x -20 to -21.20 with z left at 0.
        Assert.Contains("[show] GyroWalker active=True pos=(-21.20, 0.08, 0.00)", output);
    }

    /// <summary>
    /// The rate is formatted with the invariant culture so the command always gets a dot as its
    /// decimal separator.
    /// </summary>
    static string Point(string side, float z) => $"jc {side} gyro 0 0 {z.ToString(System.Globalization.CultureInfo.InvariantCulture)}\nwait 20\njc {side} gyro 0 0 0\n";
    /// <summary>
    /// Holds the button, waits 2 frames, then gives one frame of accel 3 on x before zeroing it.
    /// </summary>
    static string Punch(string side, string button) => $"jc {side} {button} down\nwait 2\njc {side} accel 3 0 0\nwait 1\njc {side} accel 0 0 0\n";

    [Fact]
    public void PointerPrototypePunchesTheEnemyTheShellAndTheTarget()
    {
        // The left pointer starts at screen centre (960, 540) and ends at x 609 after Point, 351
        // pixels to the left.
        var game = Run.Start("pointer", out var log);
        game.Run("wait 2\nshow Pointer_L\n" + Point("L", -0.351f) + "jc L SHOULDER_2 down\nwait 2\nshow Pointer_L\nshow PunchCube_L\n" + Punch("L", "SHOULDER_2") + "wait 10\n");
        // The aura clone exists under the hand while the punch is still out.
        Assert.NotNull(Game.Find("Hand_L/HandModel/AuraPos/HandAura(Clone)"));
        game.Run("wait 40\njc L SHOULDER_2 up\nwait 100\n" + Punch("R", "SHOULDER_2") + "wait 120\njc R SHOULDER_2 up\nwait 100\n");
        var output = log.ToString();
        Assert.Contains("[show] Pointer_L active=True pos=(960.00, 540.00, 0.00)", output);
        Assert.Contains("[show] Pointer_L active=True pos=(609.00, 540.00, 0.00)", output);
        Assert.Contains("[show] PunchCube_L active=True pos=(-14.45, 4.08, 28.50)", output);
        Assert.Contains("[sound] SFX 12", output);
        // Hp 1960 is read on the live enemy after both punches, and Assert.Single requires exactly
        // one ResetPos line in the log.
        Assert.Equal(1960f, Game.Find("Enemy").GetComponent<EnemyController>().GetHp());
        Assert.Single(output.Split('\n'), "EnemyShell ResetPos");

        // A SHOULDER_1 punch parents the shell to Hand_L in StandByThrow; one accel frame throws
        // it free, and releasing SHOULDER_1 later logs ResetPos and puts it back at (-15, 4, 30).
        game = Run.Start("pointer", out var thrown);
        game.Run("wait 2\n" + Point("L", -0.351f) + Punch("L", "SHOULDER_1") + "wait 60\n");
        Assert.Same(Game.Find("Hand_L").transform, Game.Find("EnemyShell").transform.parent);
        Assert.Equal(HandController.Action.StandByThrow, Game.Find("Hand_L").GetComponent<HandController>().action);
        game.Run("jc L accel 3 0 0\nwait 1\njc L accel 0 0 0\nwait 30\n");
        Assert.Null(Game.Find("EnemyShell").transform.parent);
        Assert.NotEqual(new Vector3(-15, 4, 30), Game.Find("EnemyShell").transform.position);
        game.Run("wait 100\njc L SHOULDER_1 up\nwait 5\n");
        Assert.Contains("EnemyShell ResetPos", thrown.ToString());
        Assert.Equal(new Vector3(-15, 4, 30), Game.Find("EnemyShell").transform.position);

        // The right pointer aimed the other way hits TargetEnemy, which is red 70 frames after the
        // punch and green 60 frames later.
        output = Run.Scene("pointer", "wait 2\n" + Point("R", 0.351f) + Punch("R", "SHOULDER_2") + "wait 70\nshow TargetEnemy\nwait 60\nshow TargetEnemy\n");
        var target = output.Split('\n').Where(l => l.StartsWith("[show] TargetEnemy")).ToArray();
        Assert.Contains("color=RGBA(1.000, 0.000, 0.000, 1.000)", target[0]);
        Assert.Contains("color=RGBA(0.000, 1.000, 0.000, 1.000)", target[1]);

        // Aimed at the sky, the punch point lies on the camera's ray, punchDist from the camera.
        Run.Scene("pointer", "wait 2\njc L gyro 0 0.4 -0.6\nwait 20\njc L gyro 0 0 0\njc L SHOULDER_2 down\nwait 2\n");
        float dist = Vector3.Distance(Game.Find("PunchCube_L").transform.position, Game.Find("Main Camera").transform.position);
        // Compared to 3 decimal places.
        Assert.Equal(Game.Find("Pointer_L").GetComponent<PointerController>().punchDist, dist, 3);
    }

    [Fact]
    public void PointerPrototypeInGyroModeTurnsTheCameraAndPunchesWhereItLooks()
    {
        // The z rate of 0.5 for 10 frames yaws ScreenRoot to 10, the reverse rate undoes it, then
        // 0.5 on y for 5 frames pitches it to 355, and R left resets it; a shake and two punches
        // follow.
        var output = Run.Scene("pointer-gyro", "wait 2\njc R gyro 0 0 0.5\nwait 10\njc R gyro 0 0 0\nwait 1\nshow ScreenRoot\njc R gyro 0 0 -0.5\nwait 10\n" +
            "jc R gyro 0 0.5 0\nwait 5\njc R gyro 0 0 0\nwait 1\nshow ScreenRoot\n" + Run.Press("R", "DPAD_LEFT") + "show ScreenRoot\n" +
            Run.Shake("R") + "wait 60\nshow Enemy\n" + Punch("R", "SHOULDER_2") + "wait 60\njc R SHOULDER_2 up\nwait 60\n" +
            Punch("L", "SHOULDER_2") + "wait 60\njc L SHOULDER_2 up\nwait 60\nshow Enemy\nshow Pointer_L\nshow Pointer_R\n");
        var roots = output.Split('\n').Where(l => l.StartsWith("[show] ScreenRoot")).ToArray();
        Assert.Contains("rot=(0.00, 10.00, 0.00)", roots[0]);
        Assert.Contains("rot=(355.00, 0.00, 0.00)", roots[1]);
        Assert.Contains("rot=(0.00, 0.00, 0.00)", roots[2]);
        // IndexOf returns -1 for a missing line, which makes the range empty, so this fails unless
        // hp=2000 is logged and comes before the first SFX 9.
        Assert.InRange(output.IndexOf("hp=2000"), 0, output.IndexOf("[sound] SFX 9"));
        // Each of the two punches logs SFX 12 once, and hp ends 80 below 2000.
        Assert.Equal(2, output.Split('\n').Count(l => l == "[sound] SFX 12"));
        Assert.Contains("hp=1920", output);
        Assert.Contains("[show] Pointer_L active=False", output);
        Assert.Contains("[show] Pointer_R active=False", output);
        Assert.DoesNotContain("[exception]", output);
    }

    [Fact]
    public void FirstPrototypeRunsPunchesChasesAndPutsThingsBack()
    {
        var game = Run.Start("proto", out var log);
        // A partial then a full stick give Player snapshots with different ActionNum values, and R
        // right makes the player jump so that 18 frames later its y is between 2 and 2.5.
        game.Run("wait 5\njc L stick 0 0.4\nwait 20\nshow Player\njc L stick 0 1\nwait 20\nshow Player\njc L stick 0 0\nwait 5\n" + Run.Press("R", "DPAD_RIGHT") + "wait 18\n");
        Assert.InRange(Game.Find("Player").transform.position.y, 2f, 2.5f);
        // A step to the right turns the player, and the dodge goes that way.
        game.Run("wait 22\njc L stick 1 0\nwait 2\njc L stick 0 0\nwait 2\n");
        // Position taken just before the dodge, so the difference below is only the dodge's own
        // movement.
        var before = Game.Find("Player").transform.position;
        game.Run(Run.Press("R", "DPAD_DOWN") + "wait 2\n");
        var dodge = Game.Find("Player").transform.position - before;
        // The assert message prints the dodge vector when it fails.
        Assert.True(dodge.x > 1.5f && Mathf.Abs(dodge.z) < 0.1f, dodge.ToString());
        game.Run("wait 58\n" + Punch("L", "SHOULDER_2") + "wait 50\n");
        var output = log.ToString();
        Assert.Contains("ActionNum=1", output.Split('\n').First(l => l.StartsWith("[show] Player")));
        Assert.Contains("ActionNum=2", output.Split('\n').Last(l => l.StartsWith("[show] Player")));
        // The five sounds must appear as consecutive log lines in this order.
        Assert.Contains("[sound] SFX 6\n[sound] SFX 7\n[sound] SFX 8\n[sound] SFX 9\n[sound] SFX 10\n", output);
        var hand = Game.Find("HugeHand_L").transform;
        var root = Game.Find("ArmRoot_L").transform;
        // While SHOULDER_2 is held the hand reaches 20 to 40 units ahead of its root in z; after
        // release it returns exactly to the root.
        Assert.InRange(hand.position.z - root.position.z, 20f, 40f);
        game.Run("wait 100\njc L SHOULDER_2 up\nwait 5\n");
        Assert.Equal(root.position, hand.position);

        // With the player standing still the NavEnemy triggers its attack and its agent speed is
        // 0.
        game.Run("wait 100\nshow NavEnemy\n");
        Assert.Contains("Attack=trigger", log.ToString());
        Assert.Equal(0f, Game.Find("NavEnemy").GetComponent<UnityEngine.AI.NavMeshAgent>().speed);

        game.Run("jc L stick 0 1\nwait 70\njc L stick 0 0\nwait 80\n");
        Assert.InRange(Game.Find("Player").transform.position.z, -1f, 5f);
        Assert.Equal(0f, Game.Find("UnityChan").transform.position.y, 2);
        // R key puts UnityChan back at (10, 10, 10).
        game.Run("key R down\nwait 1\nkey R up\n");
        Assert.Equal(new Vector3(10, 10, 10), Game.Find("UnityChan").transform.position);
    }

    [Fact]
    public void EffectsAnimateStepRemoveThemselvesAndOneKeptObjectSurvivesALoad()
    {
        var game = Run.Start("effects", out var output);
        game.Run("wait 5\n");
        // Baseline values taken after 5 frames; the later check needs all three to have grown.
        float cutoff = Value("DissolveCube", "_Cutoff"), snow = Value("SnowCube", "_SnowAmount"), sky = Value("Sky", "_Rotation");
        // RightArrow switches the shown example from Fire to Smoke, and the extinguished fire logs
        // its own line.
        game.Run("key RightArrow down\nwait 1\nkey RightArrow up\nkey C down\nwait 1\nkey C up\nwait 50\nshow ExampleName\nshow FireExample\nshow SmokeExample\nshow Hair_L\n");
        Assert.True(Value("DissolveCube", "_Cutoff") > cutoff && Value("SnowCube", "_SnowAmount") > snow && Value("Sky", "_Rotation") > sky);
        Assert.Contains("text=\"Smoke\"", output.ToString());
        Assert.Contains("[show] FireExample active=False", output.ToString());
        Assert.Contains("[show] SmokeExample active=True", output.ToString());
        // Sky's material must be the same instance as the skybox, not a copy.
        Assert.Same(Game.Find("Sky").GetComponent<Renderer>().material, RenderSettings.skybox);
        Assert.Contains("[fire] Fire extinguished", output.ToString());
        Assert.NotEqual(Vector3.zero, Game.Find("Hair_L").GetComponent<UnityChan.SpringBone>().springForce);

        // The click turns Random Wind off, so the gui shows it unchecked and the spring force is
        // zero.
        game.Run("click Random Wind\nwait 2\ngui\nshow PoseModel\nwait 50\nshow Decal\nshow TimeScaleZeroEffect\nwait 50\nshow TimeScaleZeroEffect\n");
        Assert.Contains("[gui] [ ] Random Wind", output.ToString());
        Assert.Equal(Vector3.zero, Game.Find("Hair_L").GetComponent<UnityChan.SpringBone>().springForce);
        Assert.Contains("speed=0 time=0.5", output.ToString());
        // A ": none" line means the named object no longer exists, so Decal and, after another 50
        // frames, TimeScaleZeroEffect have removed themselves.
        Assert.Contains("[show] Decal: none", output.ToString());
        Assert.Contains("[show] TimeScaleZeroEffect active=True", output.ToString());
        Assert.Contains("[show] TimeScaleZeroEffect: none", output.ToString());

        var kept = Game.Find("KeptObject");
        game.Run("click ReloadButton\nwait 60\n");
        Assert.Contains("[scene] loading effects", output.ToString());
        // Single also fails on a second KeptObject, so the reload must keep the same instance and
        // not add a copy.
        Assert.Same(kept, Engine.SceneObjects.Single(g => g.name == "KeptObject"));
    }

    [Fact]
    public void SoundKeysAndButtonsPlayAndStopAndTheFieldIsCopied()
    {
        var output = Run.Scene("sound", "wait 2\nkey Alpha1 down\nwait 1\nkey Alpha1 up\nkey Alpha2 down\nwait 1\nkey Alpha2 up\n" +
            "click PlayMusicButton\nclick PlaySoundButton\nclick StopButton\ntype InputField hello world\nclick SubmitButton\nwait 1\nshow OutputText\nshow InputField/Text\n");
        // Keys 1 and 2 and the two play buttons log in this order, and the stop button prints its
        // message before stopping BGM 0.
        Assert.Contains("[sound] SFX 0\n[sound] SFX 1\n[sound] BGM 0\n[sound] SFX 3\nストップかかってんで\n[sound] stop BGM 0\n", output);
        Assert.Contains("[show] OutputText active=True pos=(0.00, 0.00, 0.00) rot=(0.00, 0.00, 0.00) anchored=(0.00, 0.00) text=\"hello world\"", output);
        // Submitting copies the field's text into OutputText and clears the field.
        Assert.Contains("[show] InputField/Text active=True pos=(0.00, 0.00, 0.00) rot=(0.00, 0.00, 0.00) anchored=(0.00, 0.00) text=\"\"", output);
    }
}
