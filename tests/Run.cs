using System.IO;
using Play;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene through the start's own code and drives it with input commands.</summary>
static class Run
{
    public static string Scene(string scene, string commands, bool joycon = true)
    {
        var output = new StringWriter();
        var game = Game.Start(scene, joycon, output);
        game.Run(commands);
        return output.ToString();
    }

    /// <summary>A button press held for one frame.</summary>
    public static string Press(string side, string button) => $"jc {side} {button} down\nwait 1\njc {side} {button} up\n";
}
