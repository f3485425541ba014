using System;
using System.IO;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Loads the hub scene, lets it start, then runs one command a line from the file given as argument
    /// or from standard input, printing what each changes on the screen.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
            var commands = new Commands(HubScene.Load(), Console.Out);
            commands.Run("wait 1.5");
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                Console.WriteLine("> " + line.Trim());
                if (!commands.Run(line) || Host.quitRequested) break;
            }
            if (Host.quitRequested) Console.WriteLine("the game quit");
            return 0;
        }
    }
}
