// Starts the start program's scene as the start program does, runs its commands and catches what
// the program logs meanwhile. The engine stand-in is one per process, so tests run one at a time.
using System;
using System.IO;
using Example;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    class Game
    {
        readonly Scene _scene;

        public Game(string sheetUrl = "")
        {
            _scene = new Scene(sheetUrl);
            _scene.Start();
            Run("frames 1");
        }

        public string this[string key] => _scene.State()[key];

        public string Run(params string[] commands) => Log(() => Array.ForEach(commands, _scene.Run));

        public static string Log(Action action)
        {
            var console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return log.ToString();
        }
    }
}
