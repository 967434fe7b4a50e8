// The person at the screen: taps, typing, toggles, the back key, waiting and reading the screen, one command a
// line (tap PATH, type PATH TEXT, toggle PATH, back, wait SECONDS, show [PATH]). Toasts print as they come.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    public class Player
    {
        public const float FrameTime = 1f / 30f;
        readonly TextWriter output;
        readonly HashSet<ToastUI> toastsSeen = new HashSet<ToastUI>();

        public Player(TextWriter output) { this.output = output; }

        /// <summary>Loads the scene, as Unity does when the game opens.</summary>
        public void Open()
        {
            Engine.FrameHooks += PrintToasts;
            Engine.SceneBuilder = Scene.Build;
            Engine.LoadScene("OneScene");
        }

        /// <summary>One frame of the player loop.</summary>
        public void Frame(float deltaTime) { Engine.Step(deltaTime); }

        /// <summary>Prints each toast that came up this frame (before a scene reload can drop it).</summary>
        void PrintToasts()
        {
            foreach (var toast in UnityEngine.Object.FindObjectsOfType<ToastUI>())
                if (toastsSeen.Add(toast))
                    output.WriteLine("[toast] " + string.Join(" ", toast.GetComponentsInChildren<Text>()
                        .Where(t => t.gameObject.activeInHierarchy && t.text != "").Select(t => t.text)));
        }

        /// <summary>Runs frames for the given game time.</summary>
        public void Wait(float seconds)
        {
            for (float t = 0; t < seconds && !Engine.QuitRequested; t += FrameTime) Frame(FrameTime);
        }

        /// <summary>Carries out one command; "wait" is the caller's, since only it knows real time.</summary>
        public void Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            string verb = line.Split(' ')[0], rest = line.Substring(verb.Length).Trim();
            switch (verb)
            {
                case "tap":
                case "toggle":
                    var target = Resolve(rest);
                    if (target == null) return;
                    if (!target.activeInHierarchy) { output.WriteLine("not shown: " + rest); return; }
                    if (verb == "toggle" && target.GetComponents<Toggle>().Length == 0) { output.WriteLine("no toggle at " + rest); return; }
                    EventSystem.Tap(target);
                    break;
                case "type":
                    int cut = rest.IndexOf(' ');
                    string path = cut < 0 ? rest : rest.Substring(0, cut), text = cut < 0 ? "" : rest.Substring(cut + 1);
                    var fieldObject = Resolve(path);
                    var field = fieldObject?.GetComponents<InputField>().FirstOrDefault();
                    if (fieldObject == null) return;
                    if (field == null || !fieldObject.activeInHierarchy) { output.WriteLine("no input field shown at " + path); return; }
                    field.text = text;
                    field.onEndEdit.Invoke(text);
                    break;
                case "back":
                    Input.PressKey(KeyCode.Escape);
                    break;
                case "show":
                    Show(rest);
                    break;
                default:
                    output.WriteLine("unknown command: " + verb + " (tap, type, toggle, back, wait, show)");
                    break;
            }
        }

        /// <summary>The object at a path of names from a root, without creating any.</summary>
        public GameObject Resolve(string path)
        {
            var parts = path.Trim('/').Split('/');
            Transform t = Engine.Roots.FirstOrDefault(x => x.name == parts[0])?.transform;
            foreach (var part in parts.Skip(1))
            {
                if (t == null) break;
                t = t.Cast<Transform>().FirstOrDefault(c => c.name == part);
            }
            if (t == null) output.WriteLine("no object at " + path);
            return t?.gameObject;
        }

        /// <summary>The screen in text: the active objects under the path with their texts and sprites.</summary>
        public void Show(string path)
        {
            IEnumerable<Transform> tops = path.Length == 0
                ? Engine.Roots.Select(x => x.transform).ToList()
                : new[] { Resolve(path)?.transform }.Where(x => x != null);
            foreach (var top in tops) Show(top, 0);
        }

        void Show(Transform t, int depth)
        {
            if (!t.gameObject.activeInHierarchy) return;
            string line = new string(' ', depth * 2) + t.name;
            foreach (var text in t.GetComponents<Text>()) line += " \"" + text.text + "\"";
            foreach (var image in t.GetComponents<Image>()) if (image.sprite != null) line += " [" + image.sprite.name + "]";
            output.WriteLine(line);
            foreach (Transform c in t) Show(c, depth + 1);
        }
    }
}
