// The start: does Unity's part. It builds a scene in code, runs the frame loop and feeds the input
// commands read from a file or standard input.
using System;
using System.IO;
using System.Linq;

namespace Play
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var rest = args.Where(a => a != "--no-joycon").ToArray();
            if (rest.Length == 0 || !Scenes.Names.Contains(rest[0]))
            {
                Console.Error.WriteLine("usage: play SCENE [INPUT-FILE] [--no-joycon]; scenes: " + string.Join(" ", Scenes.Names));
                return 2;
            }
            var game = Game.Start(rest[0], !args.Contains("--no-joycon"), Console.Out);
            using (TextReader input = rest.Length > 1 ? new StreamReader(rest[1]) : Console.In)
            {
                string line;
                while (!game.Quit && (line = input.ReadLine()) != null) game.Execute(line);
            }
            return 0;
        }
    }
}
