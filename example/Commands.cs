using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using lanrorel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The player's and the physics' part: each command acts on the scene, runs a frame and prints the lines
    /// of the screen that it changed ("+" shown, "-" gone).
    /// </summary>
    public class Commands
    {
        readonly TextWriter output;
        List<string> screen = new List<string>();

        public HubScene Scene { get; }

        public Commands(HubScene scene, TextWriter output)
        {
            Scene = scene;
            this.output = output;
        }

        /// <summary>Runs one command line; false when the line is "quit".</summary>
        public bool Run(string line)
        {
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            string arg = words.Length > 1 ? words[1] : "", rest = words.Length > 2 ? words[2] : "";
            try
            {
                switch (words[0])
                {
                    case "tap": Tap(arg); Host.Frame(); break;
                    case "type": Find<InputField>(arg).text = rest; Host.Frame(); break;
                    case "press": Host.SetMouse(Pointer(arg, rest)); Host.SetKey(KeyCode.Mouse0, true); Host.Frame(); break;
                    case "drag": Host.SetMouse(Pointer(arg, rest)); Host.Frame(); break;
                    case "release": Host.SetKey(KeyCode.Mouse0, false); Host.Frame(); break;
                    case "key":
                        var key = (KeyCode)Enum.Parse(typeof(KeyCode), arg, true);
                        Host.SetKey(key, true);
                        Host.Frame();
                        Host.SetKey(key, false);
                        Host.Frame();
                        break;
                    case "hit": Hit(arg, rest); Host.Frame(); break;
                    case "wait": Host.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                    case "show":
                        foreach (var l in Screen()) output.WriteLine("  " + l);
                        return true;
                    case "quit": return false;
                    default: throw new ArgumentException("unknown command " + words[0]);
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidOperationException)
            {
                output.WriteLine("  " + e.Message);
            }
            PrintChanges();
            return true;
        }

        /// <summary>The screen point x, y (y 960, the middle, when not given).</summary>
        static Vector3 Pointer(string x, string y)
        {
            return new Vector3(float.Parse(x, CultureInfo.InvariantCulture), y == "" ? 960 : float.Parse(y, CultureInfo.InvariantCulture), 0);
        }

        /// <summary>Clicks the active button of that name, or the active clickable panel of that name.</summary>
        void Tap(string name)
        {
            var button = Active<Button>(name).FirstOrDefault();
            if (button != null)
            {
                if (!button.interactable) throw new InvalidOperationException(name + " is not interactable");
                Click(button.onClick.Invoke);
                return;
            }
            var handler = Active<IPointerClickHandler>(name).FirstOrDefault();
            if (handler == null) throw new ArgumentException("no active button " + name);
            Click(() => handler.OnPointerClick(new PointerEventData(null)));
        }

        /// <summary>Runs the game's click handler; as in Unity's event system, an exception in it is logged and play goes on.</summary>
        static void Click(Action click)
        {
            try { click(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>
        /// B's collider touches A: A (and B, when A has a collider) gets OnTriggerEnter when B's collider is a
        /// trigger, else OnCollisionEnter. B is a name or a tag; of several such objects the nearest to A is
        /// touched.
        /// </summary>
        void Hit(string a, string b)
        {
            var first = Find<Transform>(a).gameObject;
            var other = SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(r => r.GetComponentsInChildren<Collider>())
                .Where(c => c.enabled && (c.name == b || c.CompareTag(b)))
                .OrderBy(c => Vector3.Distance(c.transform.position, first.transform.position)).FirstOrDefault();
            if (other == null) throw new ArgumentException("no active collider " + b);
            var mine = first.GetComponent<Collider>();
            if (other.isTrigger)
            {
                first.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
                if (mine != null) other.SendMessage("OnTriggerEnter", mine, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                first.SendMessage("OnCollisionEnter", new Collision(other), SendMessageOptions.DontRequireReceiver);
                if (mine != null) other.SendMessage("OnCollisionEnter", new Collision(mine), SendMessageOptions.DontRequireReceiver);
            }
        }

        T Find<T>(string name)
        {
            var found = Active<T>(name).FirstOrDefault();
            if (found == null) throw new ArgumentException("no active " + typeof(T).Name + " " + name);
            return found;
        }

        /// <summary>The active objects of that name; "NAME#n" keeps only the n-th of them (from 1).</summary>
        IEnumerable<T> Active<T>(string name)
        {
            int hash = name.LastIndexOf('#'), n = hash > 0 ? int.Parse(name.Substring(hash + 1)) : 0;
            if (hash > 0) name = name.Substring(0, hash);
            var found = SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(r => r.GetComponentsInChildren<T>())
                .Where(c => ((Component)(object)c).name == name);
            return n > 0 ? found.Skip(n - 1).Take(1) : found;
        }

        void PrintChanges()
        {
            var now = Screen();
            var gone = new List<string>(screen);
            var shown = now.Where(l => !gone.Remove(l)).ToList();
            foreach (var l in gone) output.WriteLine("  - " + l);
            foreach (var l in shown) output.WriteLine("  + " + l);
            screen = now;
        }

        /// <summary>The screen: coins and level, each active panel, and each active text with its content.</summary>
        public List<string> Screen()
        {
            var lines = new List<string> { "coins " + JZGameCtrl.Coin + ", level " + JZGameCtrl.Level };
            foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects()) Visit(root, "", lines);
            return lines;
        }

        static void Visit(GameObject go, string panel, List<string> lines)
        {
            if (!go.activeInHierarchy) return;
            if (go.transform is RectTransform && go.GetComponents<MonoBehaviour>().Any(IsPanel))
            {
                panel = go.name;
                lines.Add("[" + panel + "]");
            }
            var text = go.GetComponent<Text>();
            if (text != null && text.text.Length > 0) lines.Add(panel + "/" + go.name + ": " + text.text.Replace("\n", " "));
            foreach (Transform child in go.transform) Visit(child.gameObject, panel, lines);
        }

        static bool IsPanel(MonoBehaviour m) { return !(m.GetType().Namespace ?? "").StartsWith("UnityEngine"); }
    }
}
