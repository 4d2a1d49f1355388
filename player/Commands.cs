// The player's commands (typed on standard input); each runs frames until the app is idle and returns
// what it printed, the app's own output during the command included.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Holds the single global Quit flag that Program's read loop checks between commands.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Printed by Program at start and appended to the unknown-command error.
        /// </summary>
        public const string Help = "commands: show | click PATH | input PATH TEXT | type TEXT | back | scroll PATH | wait SECONDS | quit";

        /// <summary>Set by `quit`.</summary>
        public static bool Quit { get; private set; }

        /// <summary>
        /// Console.Out is swapped for a StringWriter, so the command's own messages and anything
        /// the app prints during the frames are captured together. Console.Error is not redirected.
        /// </summary>
        public static string Run(string line)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // A null line counts as empty. The verb is the text before the first space and
                // rest is everything after it: "input a/b hello world" gives verb "input" and rest
                // "a/b hello world".
                line = (line ?? "").Trim();
                int space = line.IndexOf(' ');
                string verb = space < 0 ? line : line.Substring(0, space);
                string rest = space < 0 ? "" : line.Substring(space + 1);
                // Blank lines and words starting with # run nothing, advance no frames and print
                // nothing.
                if (verb.Length == 0 || verb.StartsWith("#")) return "";
                // quit returns before any frames run; Program stops reading once it sees Quit.
                if (verb == "quit") { Quit = true; return ""; }
                Execute(verb, rest, output);
                // Frames run after every command that reaches Execute, including ones that only
                // printed an error.
                Engine.RunUntilIdle();
            }
            finally
            {
                // The real writer is restored in finally, so an exception from a command or a
                // frame does not leave later output going into a discarded buffer.
                Console.SetOut(console);
            }
            return output.ToString();
        }

        static void Execute(string verb, string rest, TextWriter o)
        {
            // PATH ends at the first space, so a path can't contain spaces; text is everything
            // after it. "a/b hello world" gives path "a/b" and text "hello world", and a bare
            // "a/b" gives text "".
            string path = rest.Split(' ')[0];
            string text = rest.Length > path.Length ? rest.Substring(path.Length + 1) : "";
            switch (verb)
            {
                case "show":
                    o.WriteLine("scene: " + SceneManager.GetActiveScene().name);
                    // The roots are passed as the sibling list, so roots that share a name get [i]
                    // just like children do.
                    var roots = Engine.Roots().Select(g => g.transform).ToList();
                    foreach (Transform root in roots) Show(root, Segment(root, roots), o);
                    break;
                case "click":
                    if (Find<Button>(path, o) is Button button)
                    {
                        // The tap sends down, up, click and exit in the order a real touch would,
                        // with exit last so the button leaves its pressed and hovered state.
                        var tap = new PointerEventData(null) { dragging = false };
                        button.OnPointerDown(tap);
                        button.OnPointerUp(tap);
                        button.OnPointerClick(tap);
                        button.OnPointerExit(tap);
                    }
                    break;
                case "input":
                    // text can hold spaces because it is the rest of the line after PATH.
                    if (Find<InputField>(path, o) is InputField field) field.text = text;
                    break;
                case "type":
                    // type sends the whole rest unsplit to the open keyboard; Type returning false
                    // means none was open.
                    if (!TouchScreenKeyboard.Type(rest)) o.WriteLine("error: no keyboard is open");
                    break;
                case "back":
                    // Escape is the key Unity reports for the Android back button.
                    Input.Press(KeyCode.Escape);
                    break;
                case "scroll":
                    Scroll(path, o);
                    break;
                case "wait":
                    // Parsing uses the invariant culture, so "0.5" is read the same on any locale.
                    // A negative or non-numeric value prints an error and advances no frames here.
                    if (!float.TryParse(path, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0)
                    {
                        o.WriteLine("error: wait needs a number of seconds");
                        break;
                    }
                    // t grows by each frame's deltaTime. The 1e-4 margin keeps float drift from
                    // adding a frame: at 0.02 s a frame, "wait 0.1" stops after 5 frames even when
                    // t sums to 0.0999999. "wait 0" runs none.
                    for (float t = 0; t < seconds - 1e-4f; t += Time.deltaTime) Engine.Frame();
                    break;
                default:
                    o.WriteLine("error: unknown command '" + verb + "'; " + Help);
                    break;
            }
        }

        /// <summary>
        /// Walks the tree depth first. An inactive object hides its whole subtree, since its
        /// children are never visited. One object can print several lines, such as a text and a
        /// button, all under the same path FindObject accepts.
        /// </summary>
        static void Show(Transform t, string path, TextWriter o)
        {
            GameObject go = t.gameObject;
            if (!go.activeInHierarchy) return;
            if (go.GetComponent<Text>() is Text text) o.WriteLine("text " + path + " = " + Escape(text.text));
            if (go.GetComponent<InputField>() is InputField field) o.WriteLine("input " + path + " = " + Escape(field.text));
            if (go.GetComponent<Button>() != null) o.WriteLine("button " + path);
            List<Transform> children = Children(t);
            foreach (Transform child in children) Show(child, path + "/" + Segment(child, children), o);
        }

        /// <summary>
        /// Backslashes are doubled first, so the ones added for \r and \n are not doubled again;
        /// every value stays on one line.
        /// </summary>
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");

        static List<Transform> Children(Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild).ToList();

        /// <summary>The object's name, with [i] when several siblings share it.</summary>
        static string Segment(Transform t, List<Transform> siblings)
        {
            // The index counts only same-named siblings, in child order, inactive ones included,
            // which matches how FindObject skips. For children A, B, A, the second A is "A[1]" and
            // B stays "B".
            List<Transform> same = siblings.Where(s => s.name == t.name).ToList();
            return same.Count > 1 ? t.name + "[" + same.IndexOf(t) + "]" : t.name;
        }

        /// <summary>The object at a PATH such as Panel_Game/gameWatch/listScrollRect/content/TeamMatchGridItem(Clone)[3].</summary>
        public static GameObject FindObject(string path)
        {
            // Each segment picks, among the current level's objects of that name, the one at its
            // index (0 when there is no [i]), inactive objects included. "content/Item(Clone)[3]"
            // takes the fourth Item(Clone) under content. Any missing step returns null.
            List<Transform> level = Engine.Roots().Select(g => g.transform).ToList();
            Transform found = null;
            foreach (string part in path.Split('/'))
            {
                string name = part;
                int index = 0;
                // LastIndexOf > 0 requires a non-empty name before the bracket, so a segment like
                // "[2]" is matched as a plain name.
                if (part.EndsWith("]") && part.LastIndexOf('[') > 0)
                {
                    int open = part.LastIndexOf('[');
                    // A non-integer index fails the whole lookup instead of falling back to the
                    // literal name.
                    if (!int.TryParse(part.Substring(open + 1, part.Length - open - 2), out index)) return null;
                    name = part.Substring(0, open);
                }
                found = level.Where(t => t.name == name).Skip(index).FirstOrDefault();
                if (found == null) return null;
                level = Children(found);
            }
            return found?.gameObject;
        }

        /// <summary>
        /// The checks run in a fixed order, so the error names the first problem: no object, then
        /// no component of type T, then inactive. An empty path is reported as no object without a
        /// lookup.
        /// </summary>
        static T Find<T>(string path, TextWriter o) where T : Component
        {
            GameObject go = path.Length == 0 ? null : FindObject(path);
            T c = go == null ? null : go.GetComponent<T>();
            if (go == null) o.WriteLine("error: no object at '" + path + "'");
            else if (c == null) o.WriteLine("error: no " + typeof(T).Name + " at '" + path + "'");
            else if (!go.activeInHierarchy) o.WriteLine("error: '" + path + "' is not active");
            else return c;
            // Callers get null after any error and skip the action.
            return null;
        }

        /// <summary>The list's content edge enters the LoadTrigger and leaves it upwards, as the physics engine
        /// would report it (OnTriggerEnter2D, then OnTriggerExit2D with the content above the trigger).</summary>
        static void Scroll(string path, TextWriter o)
        {
            // The lookup uses null-conditionals so that a missing piece yields null instead of
            // throwing, and the errors are printed afterwards. The trigger's parent must carry a
            // ListScrollRect whose content has a Collider2D, the layout Scenes.Trigger builds.
            GameObject go = path.Length == 0 ? null : FindObject(path);
            LoadTrigger trigger = go?.GetComponentsInChildren<LoadTrigger>().FirstOrDefault();
            Collider2D edge = trigger?.transform.parent?.GetComponent<ListScrollRect>()?.content?.GetComponent<Collider2D>();
            if (go == null) { o.WriteLine("error: no object at '" + path + "'"); return; }
            if (edge == null) { o.WriteLine("error: no active LoadTrigger under '" + path + "'"); return; }
            // Enter is sent first. The content is then moved 100 units above the trigger before
            // exit, so the exit handler sees it above the trigger.
            Send(trigger, "OnTriggerEnter2D", edge);
            Vector3 p = edge.transform.position;
            edge.transform.position = new Vector3(p.x, trigger.transform.position.y + 100f, p.z);
            Send(trigger, "OnTriggerExit2D", edge);
        }

        /// <summary>
        /// Looks up the method by name, private ones included. DoNotWrapExceptions makes the
        /// handler's own exception reach the catch rather than a TargetInvocationException. A
        /// missing method surfaces as a NullReferenceException there.
        /// </summary>
        internal static void Send(MonoBehaviour target, string message, object arg)
        {
            try
            {
                target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Invoke(target, BindingFlags.DoNotWrapExceptions, null, new[] { arg }, null);
            }
            catch (Exception e)
            {
                // Failures are recorded in Engine.Errors and printed to standard error, not
                // rethrown, so the command goes on.
                Engine.Errors.Add(e);
                Console.Error.WriteLine("Exception: " + e);
            }
        }
    }
}
