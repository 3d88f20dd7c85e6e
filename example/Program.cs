using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The start: builds the scene, then runs the commands read from standard input, one a line.
    /// `--prefs FILE` keeps PlayerPrefs in FILE (default PlayerPrefs.txt in the working folder).
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string prefs = args.Length == 2 && args[0] == "--prefs" ? args[1] : PlayerPrefs.filePath;
            CommandRunner runner = new CommandRunner(new GameScene(prefs));
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                Console.Write(runner.Execute(line));
            }
        }
    }
}
