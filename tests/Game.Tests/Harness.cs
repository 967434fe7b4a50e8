using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// The game as the example runs it (scene, player loop, taps), in simulated frames, against the server
    /// stand-in started on a free port with a data folder of its own.
    /// </summary>
    public sealed class Harness : IDisposable
    {
        public readonly StringWriter Screen = new StringWriter();
        public readonly Player Player;
        public readonly string DataDir;
        readonly Process server;
        readonly List<string> requests = new List<string>();
        readonly string tempDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        /// <param name="withServer">false: GAME_SERVER points at a port where nothing listens.</param>
        /// <param name="data">file overrides in the server's data folder, path relative to it → JSON text</param>
        public Harness(bool withServer = true, Dictionary<string, string> data = null)
        {
            DataDir = Path.Combine(tempDir, "data");
            CopyDir(Path.Combine(RepoRoot(), "stubs", "GameServer", "data"), DataDir);
            if (data != null)
                foreach (var pair in data)
                    File.WriteAllText(Path.Combine(DataDir, pair.Key), pair.Value);
            int port = FreePort();
            if (withServer)
            {
                server = Process.Start(new ProcessStartInfo("dotnet",
                    $"\"{Path.Combine(AppContext.BaseDirectory, "GameServer.dll")}\" {port} \"{DataDir}\"")
                {
                    RedirectStandardOutput = true, UseShellExecute = false,
                });
                var ready = new ManualResetEventSlim();
                server.OutputDataReceived += (s, e) =>
                {
                    if (e.Data == null) return;
                    lock (requests) requests.Add(e.Data);
                    ready.Set();
                };
                server.BeginOutputReadLine();
                Assert.True(ready.Wait(TimeSpan.FromSeconds(20)), "the server stand-in did not start");
            }
            WebRequests.Server = "http://127.0.0.1:" + port;

            ResetGameStatics();
            Engine.Reset();
            Application.persistentDataPath = Path.Combine(tempDir, "persistent");
            UnityEngine.Debug.Output = Screen.WriteLine;
            com.teldalin.game.yqlsd.UnityBridge.Actions.Clear();
            Player = new Player(Screen);
        }

        /// <summary>A returning player (WeChat bound), the game not opened yet.</summary>
        public static Harness ReturningPlayer(Dictionary<string, string> data = null)
        {
            var game = new Harness(data: data);
            PlayerPrefs.SetInt("IsBindWx", 1);
            return game;
        }

        /// <summary>A returning player at the home screen out of review mode: isApprove set false after Awake, as the
        /// field allows, before Start runs the start-up.</summary>
        public static Harness OutOfReviewMode(Dictionary<string, string> data = null)
        {
            var game = ReturningPlayer(data);
            game.Player.Open();
            GameMain.GetInstance().isApprove = false;
            game.Wait(2f);
            return game;
        }

        /// <summary>Opens the game and runs it for the given game time.</summary>
        public Harness Open(float seconds = 1f)
        {
            Player.Open();
            Player.Wait(seconds);
            return this;
        }

        public void Wait(float seconds) { Player.Wait(seconds); }
        public void Do(string command, float seconds = 0.5f) { Player.Execute(command); Player.Wait(seconds); }

        /// <summary>The text of the active objects under the path.</summary>
        public string Show(string path = "")
        {
            var w = new StringWriter();
            new Player(w).Show(path);
            return w.ToString();
        }

        /// <summary>The server's log lines of requests to a path ("POST /user/visit …").</summary>
        public List<string> Requests(string path)
        {
            // The server logs in order: once a marker request's line has come, every earlier line has too.
            string marker = "sync-" + Guid.NewGuid().ToString("N");
            using (var http = new HttpClient()) http.GetAsync(WebRequests.Server + "/" + marker).Wait();
            for (int i = 0; i < 500 && !Logged(marker); i++) Thread.Sleep(10);
            lock (requests) return requests.Where(l => l.Contains(" /" + path.TrimStart('/') + " ") || l.Contains("//" + path.TrimStart('/') + " ")).ToList();
        }

        bool Logged(string text) { lock (requests) return requests.Any(l => l.Contains(text)); }

        public T Find<T>(string path) where T : Component { return Player.Resolve(path).GetComponent<T>(); }

        public void Dispose()
        {
            try { if (server != null && !server.HasExited) server.Kill(); } catch (InvalidOperationException) { }
            Engine.Reset();
            try { Directory.Delete(tempDir, true); } catch (IOException) { }
        }

        /// <summary>The game's singletons live as long as the process: each test starts them anew.</summary>
        static void ResetGameStatics()
        {
            foreach (var type in typeof(GameMain).Assembly.GetTypes())
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsLiteral || type.IsGenericTypeDefinition) continue;
                    if (!f.IsInitOnly && f.FieldType == type) f.SetValue(null, null);
                    else if (f.IsInitOnly && f.GetValue(null) is IDictionary d) d.Clear();
                }
        }

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>A file of the server stand-in's shipped data folder.</summary>
        public static string ShippedData(string file)
        {
            return File.ReadAllText(Path.Combine(RepoRoot(), "stubs", "GameServer", "data", file));
        }

        static string RepoRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs", "GameServer"))) dir = dir.Parent;
            return dir.FullName;
        }

        static void CopyDir(string from, string to)
        {
            foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }
    }
}
