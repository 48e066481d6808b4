// Stand-in for the Unity player: boots the game's first scene, runs the loop in real time and takes the player's input from standard input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        const float Step = 1f / 30f;

        public static void Main()
        {
            var commands = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) commands.Add(line);
                commands.Add("quit");
            }) { IsBackground = true }.Start();

            Scenes.Register();
            SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("Scene loaded: " + scene.name + " (" + mode + ")");
            SceneManager.sceneUnloaded += scene => Console.WriteLine("Scene unloaded: " + scene.name);
            EngineHost.LoadFirstScene();

            var clock = Stopwatch.StartNew();
            double waitUntil = 0;
            double next = 0;
            while (!EngineHost.QuitRequested)
            {
                if (clock.Elapsed.TotalSeconds >= waitUntil && commands.TryTake(out string command))
                {
                    waitUntil = clock.Elapsed.TotalSeconds + Run(command.Trim());
                    continue;
                }
                next += Step;
                double sleep = next - clock.Elapsed.TotalSeconds;
                if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(sleep));
                EngineHost.Step(Step);
            }
            Console.Out.Flush();
        }

        /// <summary>Carries out one command; returns the seconds to wait before the next.</summary>
        static double Run(string command)
        {
            string[] parts = command.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return 0;
            string[] target = parts.Length > 1 ? parts[1].Split('.', 2) : new string[0];
            switch (parts[0])
            {
                case "call":
                    if (target.Length != 2 || !EngineHost.Press(target[0], target[1], parts.Length > 2 ? parts[2] : null))
                        Console.WriteLine("no such button: " + command);
                    return 0;
                case "type":
                    if (target.Length != 2 || !EngineHost.Type(target[0], target[1], parts.Length > 2 ? parts[2] : ""))
                        Console.WriteLine("no such input field: " + command);
                    return 0;
                case "set":
                    if (target.Length != 2 || parts.Length < 3 || !EngineHost.Set(target[0], target[1], parts[2]))
                        Console.WriteLine("no such dropdown option or toggle value: " + command);
                    return 0;
                case "back":
                    EngineHost.Back();
                    return 0;
                case "show":
                    Console.Write(EngineHost.Show());
                    return 0;
                case "wait":
                    return parts.Length > 1 && double.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double s) ? s : 0;
                case "quit":
                    EngineHost.Quit();
                    return 0;
                default:
                    Console.WriteLine("commands: call Type.Method [argument] | type Type.field text | set Type.field value | back | show | wait seconds | quit");
                    return 0;
            }
        }
    }
}
