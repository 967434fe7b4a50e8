// The start: opens the game as Unity would and runs its player loop in real time until the game quits or
// standard input ends, carrying out one command a line (see Player).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var player = new Player(Console.Out);
            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string l;
                while ((l = Console.ReadLine()) != null) lines.Add(l);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            player.Open();
            var clock = Stopwatch.StartNew();
            double last = 0, waitUntil = 0;
            while (!Engine.QuitRequested)
            {
                double now = clock.Elapsed.TotalSeconds;
                player.Frame((float)(now - last));
                last = now;
                while (now >= waitUntil && lines.TryTake(out string line))
                {
                    Console.WriteLine("> " + line);
                    if (line.Trim().StartsWith("wait "))
                        waitUntil = now + float.Parse(line.Trim().Substring(5), System.Globalization.CultureInfo.InvariantCulture);
                    else player.Execute(line);
                }
                if (now >= waitUntil && lines.IsCompleted) break;
                Thread.Sleep(Math.Max(0, (int)((last + Player.FrameTime - clock.Elapsed.TotalSeconds) * 1000)));
            }
            return 0;
        }
    }
}
