// Plays the engine's part for the game: starts the boot scene, runs the frame loop at real-time pace
// (--speed N runs N times faster) and reads the player's commands, one a line, from standard input
// or from a file given as the argument, while frames run:
//   wait S                  run S seconds of game time before the next command
//   click NAME              press the active Button named NAME
//   down NAME / up NAME     pointer down / up on the active input button named NAME
//   send OBJECT METHOD [ARG]  the ad SDK's UnitySendMessage
//   dump                    print the screen: every object with position, active flag and text
//   quit                    end the game
// Debug.Log output goes to standard output.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using ETModel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        public const float Frame = 1f / 60f;

        public static int Main(string[] args)
        {
            float speed = 1;
            string file = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--speed")
                {
                    speed = float.Parse(args[++i]);
                }
                else
                {
                    file = args[i];
                }
            }
            BlockingCollection<string> lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                TextReader reader = file == null ? Console.In : new StreamReader(file);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                lines.Add("quit");
            }) { IsBackground = true }.Start();

            Start();
            Stopwatch clock = Stopwatch.StartNew();
            double gameTime = 0, waitUntil = 0;
            while (!Application.quitRequested)
            {
                if (gameTime >= waitUntil && lines.TryTake(out string command))
                {
                    waitUntil = gameTime + Run(command);
                    continue;
                }
                Engine.Step(Frame);
                gameTime += Frame;
                double ahead = gameTime / speed - clock.Elapsed.TotalSeconds;
                if (ahead > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(ahead));
                }
            }
            return 0;
        }

        /// <summary>
        /// Registers the scenes and loads the boot scene; ET's timers follow the game's clock.
        /// </summary>
        public static void Start()
        {
            Scenes.Register();
            TimeHelper.Clock = () => (long)(Time.realtimeSinceStartup * 1000);
            SceneManager.LoadScene(0);
        }

        /// <summary>
        /// Runs one command; returns the seconds of game time to run before the next one.
        /// </summary>
        public static float Run(string line)
        {
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return 0;
            }
            Console.WriteLine("> " + line.Trim());
            string name = words.Length > 1 ? words[1] : "";
            GameObject go = GameObject.Find(name);
            PointerEventData pointer = new PointerEventData(null);
            switch (words[0])
            {
                case "wait":
                    return float.Parse(name);
                case "click" when go != null && go.GetComponent<Button>() != null:
                    go.GetComponent<Button>().OnPointerClick(pointer);
                    break;
                case "down" when go != null:
                    foreach (IPointerDownHandler handler in go.GetComponents<IPointerDownHandler>())
                    {
                        handler.OnPointerDown(pointer);
                    }
                    break;
                case "up" when go != null:
                    foreach (IPointerUpHandler handler in go.GetComponents<IPointerUpHandler>())
                    {
                        handler.OnPointerUp(pointer);
                    }
                    break;
                case "send" when words.Length > 2:
                    string[] rest = words[2].Split(' ', 2);
                    Engine.UnitySendMessage(name, rest[0], rest.Length > 1 ? rest[1] : "");
                    break;
                case "dump":
                    Console.Write(Dump());
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.WriteLine($"cannot {line.Trim()}: no such active object or command");
                    break;
            }
            return 0;
        }

        /// <summary>
        /// The screen: the scene's and the kept objects, with position, scale, layer, active flag and
        /// text.
        /// </summary>
        public static string Dump()
        {
            StringWriter writer = new StringWriter();
            UnityEngine.SceneManagement.Scene scene = SceneManager.GetActiveScene();
            writer.WriteLine($"== scene {scene.buildIndex} {scene.name}");
            foreach (GameObject root in Engine.Roots())
            {
                Dump(writer, root.transform, 0);
            }
            return writer.ToString();
        }

        private static void Dump(StringWriter writer, Transform transform, int depth)
        {
            GameObject go = transform.gameObject;
            Vector3 p = transform.position, s = transform.localScale;
            writer.Write($"{new string(' ', depth * 2)}{go.name} ({p.x:0.00}, {p.y:0.00})");
            if (s.x != 1 || s.y != 1)
            {
                writer.Write($" scale ({s.x:0.00}, {s.y:0.00})");
            }
            if (go.layer != 0 && go.layer != 5)
            {
                writer.Write($" layer {go.layer}");
            }
            if (!go.activeSelf)
            {
                writer.Write(" inactive");
            }
            Text text = go.GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(text.text))
            {
                writer.Write($" \"{text.text}\"");
            }
            writer.WriteLine();
            if (go.activeSelf)
            {
                foreach (Transform child in transform)
                {
                    Dump(writer, child, depth + 1);
                }
            }
        }
    }
}
