using System.IO;
using Play;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene through the start's own code and drives it with input commands.</summary>
static class Run
{
    public static string Scene(string scene, string commands, bool joycon = true, System.Action setup = null)
    {
        var output = new StringWriter();
        Game.Start(scene, joycon, output, setup).Run(commands);
        return output.ToString();
    }

    /// <summary>A run to drive step by step; what it prints goes to output.</summary>
    public static Game Start(string scene, out StringWriter output, System.Action setup = null, bool joycon = true)
    {
        output = new StringWriter();
        return Game.Start(scene, joycon, output, setup);
    }

    /// <summary>A button press held for one frame.</summary>
    public static string Press(string side, string button) => $"jc {side} {button} down\nwait 1\njc {side} {button} up\n";

    /// <summary>A shake of one Joy-Con: an accel over 2 for one frame.</summary>
    public static string Shake(string side) => $"jc {side} accel 0 3 0\nwait 1\njc {side} accel 0 0 0\n";

    /// <summary>The battle past its pre-battle movie, skipped with R PLUS.</summary>
    public const string Skip = "jc R PLUS down\nwait 1\njc R PLUS up\nwait 60\n";

    /// <summary>On the title: the language panel, Japanese, and on to the stage select.</summary>
    public static readonly string TitleToSelect = Press("R", "DPAD_RIGHT") + "wait 15\n" + Press("R", "DPAD_RIGHT") + "wait 60\n";

    /// <summary>The enemy only ever takes this action.</summary>
    public static void Only(EnemyController.State action)
    {
        var row = Scenes.aiPalette.behaviours[0];
        for (int i = 0; i < row.aIPalettes.Count; i++) row.aIPalettes[i] = Scenes.Palette((action, 100));
    }
}
