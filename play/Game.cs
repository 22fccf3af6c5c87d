/*
 * Runs one game session. Start resets the engine, clears the static fields of the game's assembly,
 * puts both Joy-Cons back to rest, and loads the named scene. Execute then takes one text command
 * per line: it advances frames, sets the keyboard, mouse or Joy-Con state, clicks and types into
 * UI, and logs object state through Engine. Run feeds it several lines and stops once the
 * application is quitting. Find resolves names or slash paths among the scene objects, and Show
 * formats an object's components for the log.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using CriWare;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>A run of the game: one scene built, then input commands, one a line.</summary>
    public class Game
    {
        public bool Quit => Application.isQuitting;

        /// <summary>Builds the scene; setup, if given, may change the assets first.</summary>
        public static Game Start(string scene, bool joycon, TextWriter output, Action setup = null)
        {
            Engine.Reset();
            // As Unity reloads the scripts at play start, their static state begins anew.
            foreach (var t in typeof(PlayerSaveData).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsInitOnly && !f.IsLiteral) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            Engine.Output = output;
            JoyconManager.connected = joycon;
            // Both controllers start with all buttons up, a centred stick, zero accel and gyro,
            // and a reset orientation, so every run begins from the same input state.
            foreach (var j in new[] { JoyconManager.Left, JoyconManager.Right })
            {
                foreach (Joycon.Button b in Enum.GetValues(typeof(Joycon.Button))) j.SetButton(b, false);
                j.SetStick(0, 0); j.SetAccel(Vector3.zero); j.SetGyro(Vector3.zero); j.ResetOrientation();
            }
            Scenes.Load(scene, setup);
            return new Game();
        }

        /// <summary>Runs several command lines; what they print goes to the output.</summary>
        public void Run(string commands)
        {
            foreach (var line in commands.Split('\n'))
            {
                // Quit is checked before each line, so once the application quits, the remaining
                // lines are dropped.
                if (Quit) return;
                Execute(line);
            }
        }

        public void Execute(string line)
        {
            // Anything after a # is a comment, so "wait 5 # settle" becomes "wait 5 ".
            int hash = line.IndexOf('#');
            if (hash >= 0) line = line.Substring(0, hash);
            // A null separator array splits on whitespace, and empty entries are dropped, so blank
            // lines do nothing.
            var w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return;
            switch (w[0])
            {
                case "wait":
                    int n = int.Parse(w[1]);
                    // For example, "wait 3" runs three frames, and stops sooner if the application
                    // quits.
                    for (int i = 0; i < n && !Quit; i++) Engine.Frame();
                    break;
                case "key":
                    // For example, "key Space down" presses the key; any word other than "down"
                    // releases it.
                    Input.SetKey(Enum.Parse<KeyCode>(w[1]), w[2] == "down");
                    break;
                case "mouse":
                    // Either "mouse move dx dy" or "mouse BUTTON down|up".
                    if (w[1] == "move") Input.MoveMouse(F(w[2]), F(w[3]));
                    else Input.SetMouseButton(int.Parse(w[1]), w[2] == "down");
                    break;
                case "jc":
                    // Any side word other than "L" selects the right controller.
                    var j = w[1] == "L" ? JoyconManager.Left : JoyconManager.Right;
                    // Forms: "jc L stick x y", "jc R accel x y z", "jc R gyro x y z", or "jc L
                    // BUTTON down|up".
                    if (w[2] == "stick") j.SetStick(F(w[3]), F(w[4]));
                    else if (w[2] == "accel") j.SetAccel(new Vector3(F(w[3]), F(w[4]), F(w[5])));
                    else if (w[2] == "gyro") j.SetGyro(new Vector3(F(w[3]), F(w[4]), F(w[5])));
                    else j.SetButton(Enum.Parse<Joycon.Button>(w[2]), w[3] == "down");
                    break;
                case "show":
                    Engine.Log(Show(string.Join(" ", w.Skip(1))));
                    break;
                case "gui":
                    Engine.Log("[gui] " + string.Join(" | ", GUI.Labels));
                    break;
                case "click":
                    var name = string.Join(" ", w.Skip(1));
                    var button = Find(name)?.GetComponent<Button>();
                    // An active Button is invoked directly; otherwise the name goes to GUI.Click.
                    if (button != null && button.gameObject.activeInHierarchy) button.onClick.Invoke();
                    else GUI.Click(name);
                    break;
                case "type":
                    // The words after the object name are joined with spaces and become the
                    // field's text.
                    Find(w[1]).GetComponent<InputField>().text = string.Join(" ", w.Skip(2));
                    break;
                default:
                    Engine.Log("[start] unknown command: " + line.Trim());
                    break;
            }
        }

        /// <summary>
        /// The invariant culture makes "0.5" parse the same way under every locale.
        /// </summary>
        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        /// <summary>The scene's object of that name or path, inactive ones included.</summary>
        public static GameObject Find(string path)
        {
            // The path is matched from its end. "Canvas/Start" matches an object named Start whose
            // parent is Canvas, whatever lies above Canvas, and a plain name matches any object
            // with that name. The first match in SceneObjects order wins, and null is returned
            // when nothing matches.
            var parts = path.Split('/');
            return Engine.SceneObjects.FirstOrDefault(g =>
            {
                var t = g.transform;
                for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                    if (t == null || t.name != parts[i]) return false;
                return true;
            });
        }

        /// <summary>One object as a screen would show it.</summary>
        public static string Show(string name)
        {
            var go = Find(name);
            if (go == null) return "[show] " + name + ": none";
            var s = new StringBuilder();
            s.Append("[show] ").Append(name).Append(" active=").Append(go.activeInHierarchy)
             .Append(" pos=").Append(go.transform.position).Append(" rot=").Append(go.transform.eulerAngles);
            // Only UI objects carry a RectTransform, so only they report their anchored position.
            if (go.transform is RectTransform rt) s.Append(" anchored=").Append(rt.anchoredPosition);
            // Components are reported in their order on the object, and types not listed in the
            // switch add nothing.
            foreach (var c in go.GetComponents<Component>())
            {
                switch (c)
                {
                    case Text t: s.Append(" text=\"").Append(t.text).Append('"'); if (!t.enabled) s.Append("(hidden)"); break;
                    case Image i: s.Append(" fill=").Append(i.fillAmount.ToString("F2", CultureInfo.InvariantCulture)).Append(" color=").Append(i.color).Append(" sprite=").Append(i.sprite?.name ?? "none"); break;
                    case Button b: s.Append(" normal=").Append(b.colors.normalColor).Append(" selected=").Append(b.colors.selectedColor); break;
                    case Animator a:
                        s.Append(" animator[").Append(string.Join(" ", a.Values.Select(p => p.Key + "=" + Fmt(p.Value)))).Append(']')
                         .Append(" speed=").Append(Fmt(a.speed)).Append(" time=").Append(Fmt(a.GetCurrentAnimatorStateInfo(0).normalizedTime));
                        break;
                    case Renderer r:
                        s.Append(" renderer=").Append(r.enabled ? "on" : "off");
                        foreach (var m in r.materials) s.Append(" material=").Append(m.name).Append(" color=").Append(m.color).Append(string.Concat(m.Values.Select(p => " " + p.Key + "=" + Fmt(p.Value))));
                        break;
                    case Cinemachine.CinemachineVirtualCamera v: s.Append(" vcam=").Append(v.enabled ? "on" : "off"); break;
                    case CanvasGroup g: s.Append(" alpha=").Append(Fmt(g.alpha)); break;
                    case CriAtomSource a: s.Append(" cue=").Append(a.cueSheet).Append(' ').Append(a.cueName); break;
                    case Character ch: s.Append(" hp=").Append(Fmt(ch.GetHp())); break;
                }
            }
            return s.ToString();
        }

        /// <summary>
        /// Floats are printed with at most three decimals, so 1.25 prints "1.25" and 2.0 prints
        /// "2"; anything else uses its ToString.
        /// </summary>
        static string Fmt(object v) => v is float f ? f.ToString("0.###", CultureInfo.InvariantCulture) : v.ToString();
    }
}
