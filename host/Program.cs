// The host: does Unity's part. Starts at the first scene (or the named one), runs frames with a fixed
// time step and takes typed lines while it runs (see README).
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Main boots a scene, then either runs queued console commands or advances the engine one
    /// frame. Commands find scene objects by component type and name.
    /// </summary>
    public static class Program
    {
        /// <summary>Sets the engine up and loads the first scene, or the named one.</summary>
        public static void Boot(string scene = null)
        {
            // The step is parsed with the invariant culture, so "0.05" reads the same on every
            // locale; when it is unset, 1/30 s is used.
            string step = Environment.GetEnvironmentVariable("UNITY_FRAME_STEP");
            Time.step = step != null ? float.Parse(step, CultureInfo.InvariantCulture) : 1f / 30f;
            string seed = Environment.GetEnvironmentVariable("UNITY_RANDOM_SEED");
            // A fixed seed makes Random draws repeat from run to run; a value that isn't an
            // integer throws here.
            if (seed != null) UnityEngine.Random.seed = int.Parse(seed);
            if (PhotonNetwork.connected) { PhotonNetwork.Disconnect(); Engine.Frame(); }
            Engine.Reset();
            Engine.BuildScenes = Scenes.Order;
            Engine.SceneBuilder = Scenes.Build;
            // Removing before adding keeps a single Announce handler when Boot runs again, so each
            // scene load prints one line.
            Engine.SceneLoaded -= Announce;
            Engine.SceneLoaded += Announce;
            Engine.LoadNow(scene ?? Scenes.Order[0]);
        }

        static void Announce(string name) { Console.WriteLine("[Scene] " + name); }

        public static int Main(string[] args)
        {
            Boot(args.Length > 0 ? args[0] : null);
            // Stdin is read on a background thread so frames keep advancing while nothing is
            // typed; end of input marks the queue complete.
            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string l;
                while ((l = Console.ReadLine()) != null) lines.Add(l);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();
            while (true)
            {
                // Queued lines all run before the next frame. Main returns 0 on quit, or once
                // input has ended and the queue is empty.
                if (lines.TryTake(out string line))
                {
                    if (!Execute(line)) return 0;
                }
                else if (lines.IsCompleted) return 0;
                else { Engine.Frame(); Thread.Sleep((int)(Time.step * 1000)); }
            }
        }

        /// <summary>Runs one typed line; false for quit.</summary>
        public static bool Execute(string line)
        {
            // Empty entries are dropped, so repeated spaces between words are harmless. Blank
            // lines and lines starting with # are skipped without an echo.
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return true;
            Console.WriteLine("> " + line.Trim());
            try
            {
            // Each known command returns from inside the switch. An unknown word, or a caught
            // parse error, falls through to the help line below.
            switch (w[0])
            {
                case "quit": return false;
                case "wait": Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); return true;
                // A count of zero or less runs no frames.
                case "frames": for (int i = int.Parse(w[1]); i > 0; i--) Engine.Frame(); return true;
                case "click":
                    // Fewer than two coordinates clicks at the origin: "click 5" uses
                    // Vector3.zero.
                    Input.Click(0, w.Length > 2 ? new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0) : Vector3.zero);
                    Engine.Frame();
                    return true;
                case "call": Call(w[1], w[2], w.Skip(3).ToArray()); Engine.Frame(); return true;
                case "button":
                    Button button = Find<Button>(w[1]);
                    // A button that is found but disabled or not interactable is reported and not
                    // invoked. A missing one was already reported by Find, and ?. skips the
                    // invoke. A frame runs either way.
                    if (button != null && (!button.interactable || !button.enabled)) Console.WriteLine("[Host] " + w[1] + " is not interactable");
                    else button?.onClick.Invoke();
                    Engine.Frame();
                    return true;
                case "type":
                    InputField field = Find<InputField>(w[1]);
                    // The remaining words are rejoined with single spaces, then onEndEdit fires
                    // with the new text.
                    if (field != null) { field.text = string.Join(" ", w.Skip(2)); field.onEndEdit.Invoke(field.text); }
                    Engine.Frame();
                    return true;
                case "show": Show(); return true;
                case "move": Input.mousePosition = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), 0); Engine.Frame(); return true;
                case "screen":
                    Console.WriteLine("[Screen] orientation " + Screen.orientation + ", landscape " + Screen.autorotateToLandscapeLeft + "/" + Screen.autorotateToLandscapeRight
                        + ", portrait " + Screen.autorotateToPortrait + "/" + Screen.autorotateToPortraitUpsideDown + ", frame rate " + Application.targetFrameRate + ", sleep timeout " + Screen.sleepTimeout);
                    return true;
            }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is OverflowException) { Console.WriteLine("[Host] " + e.Message); }
            Console.WriteLine("[Host] commands: call <Component>[@Grid][#n] <Method> [args], click [x y], move x y, button <object>[#n], type <object> <text>, wait <seconds>, frames <n>, show, screen, quit");
            return true;
        }

        /// <summary>The active component on the object of that name (name#n: the n-th such object).</summary>
        static T Find<T>(string objectName) where T : Component
        {
            // The suffix counts only after the first character and only when it is numeric. "OK#2"
            // looks for "OK" and takes the third match; "OK#x" looks for the whole name.
            int h = objectName.LastIndexOf('#'), n = 0;
            if (h > 0 && int.TryParse(objectName.Substring(h + 1), out n)) objectName = objectName.Substring(0, h);
            // FindObjectsOfType returns active components only, so inactive objects are never
            // matched.
            T found = UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.name == objectName).Skip(n).FirstOrDefault();
            if (found == null) Console.WriteLine("[Host] no active " + typeof(T).Name + " on an object named " + objectName);
            return found;
        }

        /// <summary>Calls a public method of the n-th active component of that type (what a button wired to it does).</summary>
        public static object Call(string component, string method, params string[] args)
        {
            // "Dice@Grid#1" splits into type Dice, parent Grid and index 1: the second active Dice
            // whose direct parent is named Grid. Types match by short name.
            string[] p = component.Split('#');
            int n = p.Length > 1 ? int.Parse(p[1]) : 0;
            string[] at = p[0].Split('@');   // Type@Grid: among the entries of the active object named Grid
            MonoBehaviour target = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(c => c.GetType().Name == at[0]
                && (at.Length == 1 || (c.transform.parent != null && c.transform.parent.name == at[1]))).Skip(n).FirstOrDefault();
            if (target == null) { Console.WriteLine("[Host] no active component " + component); return null; }
            // Only the name and the parameter count are compared, so the first overload with that
            // count wins.
            MethodInfo m = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) { Console.WriteLine("[Host] " + p[0] + " has no public " + method + " taking " + args.Length + " arguments"); return null; }
            // Each word is converted to its parameter's type with the invariant culture, and
            // "null" gives null for reference types. A word that doesn't convert throws out of
            // Call.
            object[] values = m.GetParameters().Select((q, i) => args[i] == "null" && !q.ParameterType.IsValueType ? null : Convert.ChangeType(args[i], q.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            try
            {
                object r = m.Invoke(target, values);
                // A returned IEnumerator is started on the target, so the method's body runs over
                // the following frames.
                if (r is System.Collections.IEnumerator e) target.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); return null; }
        }

        /// <summary>Prints the active objects and the texts of their active Text components.</summary>
        public static void Show()
        {
            // Roots are transforms without a parent; Print walks each tree from there.
            foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.transform.parent == null))
                Print(g.transform, 0);
        }

        static void Print(Transform t, int depth)
        {
            // An inactive object is skipped along with its whole subtree.
            if (!t.gameObject.activeInHierarchy) return;
            Text text = t.GetComponents<Text>().FirstOrDefault();
            Image image = t.GetComponents<Image>().FirstOrDefault();
            // Skip(1) drops the Transform, which Unity lists first, so only the other components
            // are named.
            string comps = string.Join(",", t.GetComponents<Component>().Skip(1).Select(c => c.GetType().Name));
            // Fill is printed only when it is below 1, and rotation only when it is non-zero.
            Console.WriteLine(new string(' ', depth * 2) + t.name + (comps.Length > 0 ? " [" + comps + "]" : "") + (text != null ? " \"" + text.text + "\"" : "")
                + (image != null ? " alpha " + image.color.a.ToString("0.00", CultureInfo.InvariantCulture) : "")
                + (image != null && image.fillAmount < 1f ? " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "")
                + (t.localEulerAngles != Vector3.zero ? " rotation " + t.localEulerAngles : ""));
            foreach (Transform c in t) Print(c, depth + 1);
        }
    }
}
