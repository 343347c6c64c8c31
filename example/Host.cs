/*
 * Runs the game from text commands. Boot resets the engine and the wired table, registers the
 * scene builders and loads the splash scene. Run splits a line into a command and its words, then
 * acts through key presses, axis values, reflective calls to methods on scene components, or
 * printouts of texts and fields. Frames steps the engine, and most commands step at least one
 * frame afterwards so their effect is visible. The wired table is filled by Scenes.Wire while a
 * scene is built; Set looks a control up in it and calls the stored method once the control's
 * value has changed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;

/// <summary>
/// The engine's part: loads the first scene, runs the frames and turns typed commands into keys and clicks.
/// </summary>
public static class Host
{
    /// <summary>What a toggle, dropdown or scrollbar calls when its value changes, as wired in the scene.</summary>
    public static readonly Dictionary<Selectable, (MonoBehaviour target, string method)> wired = new Dictionary<Selectable, (MonoBehaviour, string)>();

    public static void Boot()
    {
        Engine.Reset();
        // Cleared before the scenes are registered and loaded, because building the first scene
        // fills the table again; entries from an earlier boot would otherwise stay.
        wired.Clear();
        Scenes.Register();
        Engine.LoadFirstScene("splash");
    }

    public static void Frames(float seconds)
    {
        // The frame count is seconds divided by the frame time, rounded, with at least one frame.
        // With a frame time of 0.02, a wait of 0.05 gives 2.5, which Math.Round takes to 2.
        // Frames(0) runs exactly one frame, and the loop stops early once a quit is requested.
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Engine.frameTime)) && !Application.quitRequested; i++) Engine.Frame();
    }

    /// <summary>Any object by name, also an inactive one.</summary>
    public static GameObject Find(string name) => GameObject.Find(name) ?? Engine.Roots()
        .Select(r => r.name == name ? r.transform : r.transform.FindChildByRecursive(name))
        .FirstOrDefault(t => t != null)?.gameObject;

    /// <summary>Runs one command; false once the game should stop.</summary>
    public static bool Run(string line)
    {
        // Empty entries are dropped, so several spaces count as one and a blank line leaves an
        // empty list.
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
        if (words.Count == 0) return true;
        string command = words[0];
        words.RemoveAt(0);
        switch (command)
        {
            case "wait": Frames(Number(words[0])); break;
            case "key": Keys(words[0], 0); break;
            case "hold": Keys(words[0], Number(words[1])); break;
            // An axis name may contain spaces and only the last word is the value, so "axis Mouse
            // X 0.5" sets axis "Mouse X" to 0.5.
            case "axis": Input.SetAxis(string.Join(" ", words.Take(words.Count - 1)), Number(words.Last())); break;
            // Target takes the object's name off the front of words, which leaves the method name
            // and its optional argument.
            case "click": Click(Target(words), words); Frames(0); break;
            case "set": Set(Target(words), words[0]); Frames(0); break;
            case "show":
                // Only texts active in the hierarchy are printed, and line breaks become " | " so
                // each text stays on one output line.
                foreach (var t in Engine.Roots().SelectMany(r => r.GetComponentsInTree<Text>()).Where(t => t.gameObject.activeInHierarchy))
                    Engine.output(t.name + ": " + t.text.Replace("\n", " | "));
                break;
            case "state": State(Target(words), words.FirstOrDefault()); break;
            case "quit": return false;
            default: Engine.output("unknown command: " + command); break;
        }
        // A frame run by this command may have requested a quit, which also ends the loop in
        // Program.
        return !Application.quitRequested;
    }

    /// <summary>Presses the keys (joined by +), holds them for the time given, then lets them go.</summary>
    static void Keys(string keys, float seconds)
    {
        // "W+LeftShift" presses both keys. After the hold they are released and one more frame
        // runs, so the release is seen.
        var codes = keys.Split('+').Select(Input.Key).ToList();
        codes.ForEach(Input.Press);
        Frames(seconds);
        codes.ForEach(Input.Release);
        Frames(0);
    }

    /// <summary>The longest run of leading words that names an object; those words are taken off.</summary>
    static GameObject Target(List<string> words)
    {
        for (int n = words.Count; n > 0; n--)
        {
            // Longer names are tried first, so for "Camara B open" the name "Camara B" matches
            // before the shorter "Camara".
            var go = Find(string.Join(" ", words.Take(n)));
            if (go != null) { words.RemoveRange(0, n); return go; }
        }
        throw new ArgumentException("no object named " + string.Join(" ", words));
    }

    static void Click(GameObject go, List<string> words)
    {
        foreach (var c in go.GetComponents<MonoBehaviour>())
        {
            // The first component that has a public instance method of that name is used, in the
            // order GetComponents returns them.
            var m = c.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance);
            if (m == null) continue;
            var p = m.GetParameters();
            // Only the first parameter is filled, from words[1]. An exception inside the method
            // arrives wrapped by Invoke, which is why Program prints the InnerException message.
            m.Invoke(c, p.Length == 0 ? null : new[] { Convert(words[1], p[0].ParameterType) });
            return;
        }
        throw new ArgumentException(go.name + " has no " + words[0]);
    }

    static void Set(GameObject go, string value)
    {
        var control = go.GetComponent<Selectable>();
        object given = null;
        // A control that is not interactable keeps its value, and its wired method is not called.
        if (!control.interactable) { Engine.output(go.name + " is not interactable"); return; }
        if (control is Scrollbar s) given = s.value = Number(value);
        if (control is Toggle t) given = t.isOn = value == "1" || value == "true";
        if (control is Dropdown d) given = d.value = (int)Number(value);
        // given holds the value just assigned. A toggle set to "true" gives true, whose ToString
        // is "True", and Convert accepts that spelling for a bool parameter.
        if (wired.TryGetValue(control, out var w))
        {
            var m = w.target.GetType().GetMethod(w.method);
            m.Invoke(w.target, new[] { Convert(given.ToString(), m.GetParameters()[0].ParameterType) });
        }
    }

    static void State(GameObject go, string component)
    {
        // Picks the component whose type has the given name, or otherwise the first MonoBehaviour,
        // and falls back to the Transform when neither exists.
        var c = go.GetComponents<Component>()
            .FirstOrDefault(x => component == null ? x is MonoBehaviour : x.GetType().Name == component) ?? go.transform;
        Engine.output(go.name + " " + c.GetType().Name + (go.activeInHierarchy ? "" : " (inactive)"));
        foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            var v = f.GetValue(c);
            // Arrays print as their items. A UnityEngine.Object that compares equal to null prints
            // "null", and a plain null prints as empty text.
            string text = v is Array a ? "[" + string.Join(", ", a.Cast<object>()) + "]" : v is Object o && o == null ? "null" : v?.ToString();
            Engine.output("  " + f.Name + " = " + text);
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same way on every locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Any type other than bool is parsed as a float and then converted, so "2.7" for an int
    /// parameter becomes 3, because Convert rounds to the nearest value.
    /// </summary>
    static object Convert(string s, Type t) =>
        t == typeof(bool) ? s == "1" || s == "true" || s == "True" : System.Convert.ChangeType(Number(s), t, CultureInfo.InvariantCulture);

    /// <summary>
    /// Depth first: the object's own components come first, then each child's subtree in order.
    /// Inactive objects are included, which is why the show command filters by activeInHierarchy.
    /// </summary>
    public static IEnumerable<T> GetComponentsInTree<T>(this GameObject go) =>
        go.GetComponents<T>().Concat(go.transform.Cast<Transform>().SelectMany(c => c.gameObject.GetComponentsInTree<T>()));
}
