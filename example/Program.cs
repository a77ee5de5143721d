// The start program: builds the scene, runs SceneInstaller through the Zenject scene context,
// starts the scene, then runs the commands read from standard input, one a line (see README).
// Setting: --sheet URL, the login sheet's address (WebRequest's url).
using System;
using UnityEngine;

namespace Example
{
    static class Program
    {
        static void Main(string[] args)
        {
            var scene = new Scene(args.Length > 1 && args[0] == "--sheet" ? args[1] : "");
            scene.Start();
            for (string line; (line = Console.ReadLine()) != null;)
            {
                try
                {
                    scene.Run(line);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.GetBaseException().Message);
                }
            }
        }
    }
}
