// The host's typed lines, shared by Program and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Failed lookups throw ArgumentException and missing words throw IndexOutOfRangeException; the
/// reading loop prints either as an error line and goes on.
/// </summary>
public static class Commands
{
    /// <summary>Runs one typed line; returns what it prints.</summary>
    public static string Run(string line)
    {
        // Empty entries are dropped, so repeated spaces never make blank words and the arguments
        // always sit at fixed indexes.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "press":
                Find(words[1]).SendMessage(words[2]);
                Engine.Frame();
                return "";
            case "key":
                // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not
                // a KeyCode.
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                Engine.Frame();
                Engine.Frame();
                return "";
            case "hit":
            case "trigger":
                // Both words share one call: "trigger" passes true, and "hit" passes false.
                Engine.Hit(Find(words[1]), Find(words[2]), words[0] == "trigger");
                Engine.Frame();
                return "";
            case "leave":
                Engine.Leave(Find(words[1]), Find(words[2]));
                Engine.Frame();
                return "";
            case "stick":
                var joystick = UnityEngine.Object.FindObjectOfType<CNJoystick>();
                if (joystick == null) throw new ArgumentException("no joystick in this scene");
                joystick.Drag(new Vector3(Number(words[1]), Number(words[2]), 0));
                Engine.Frame();
                return "";
            case "drag":
                // The start is read once, so each step is an offset from the same point: drag 100
                // 0 from (200, 300) holds at x = 200, 210, … 300 over eleven frames, then lifts at
                // (300, 300).
                Vector3 from = Input.mousePosition, by = new Vector3(Number(words[1]), Number(words[2]), 0);
                for (int i = 0; i <= 10; i++)
                {
                    Engine.HoldMouse(true, from + by * (i / 10f));
                    Engine.Frame();
                }
                Engine.HoldMouse(false, from + by);
                Engine.Frame();
                return "";
            case "pause":
            case "resume":
                Engine.Pause(words[0] == "pause");
                Engine.Frame();
                return "";
            case "wait":
                Engine.Run(Number(words[1]));
                return "";
            case "show":
                // The words after "show" are joined again with single spaces, so a name with a
                // space can be given, but a run of spaces in it becomes one.
                return words.Length > 1 ? ShowObject(Find(string.Join(" ", words.Skip(1)))) : ShowScene();
            default:
                return "unknown command: " + words[0] + "\n";
        }
    }

    /// <summary>
    /// The invariant culture reads "0.5" the same on every machine; "0,5" throws FormatException.
    /// </summary>
    static float Number(string word) { return float.Parse(word, System.Globalization.CultureInfo.InvariantCulture); }

    /// <summary>The live object of that name, active or not (a path a/b/c reaches a child).</summary>
    public static GameObject Find(string name)
    {
        string[] path = name.Split('/');
        List<GameObject> all = Engine.Objects().ToList();
        // An active object of that name wins over an inactive one with the same name. Only the
        // first segment is searched among all objects; the rest of a path such as
        // Hud/HudItems/PowerBar is resolved below it by Transform.Find.
        GameObject root = all.FirstOrDefault(g => g.name == path[0] && g.activeInHierarchy) ?? all.FirstOrDefault(g => g.name == path[0]);
        if (root == null) throw new ArgumentException("no object named " + path[0]);
        if (path.Length == 1) return root;
        Transform child = root.transform.Find(string.Join("/", path.Skip(1)));
        if (child == null) throw new ArgumentException("no object named " + name);
        return child.gameObject;
    }

    static IEnumerable<GameObject> Roots()
    {
        // These are the objects with no parent, and ShowScene prints a tree from each of them.
        return Engine.Objects().Where(g => g.transform.parent == null);
    }

    static string ShowScene()
    {
        var text = new StringBuilder("scene " + Application.loadedLevelName + "\n");
        foreach (GameObject root in Roots()) Tree(root.transform, 1, text);
        return text.ToString();
    }

    static void Tree(Transform t, int depth, StringBuilder text)
    {
        GameObject go = t.gameObject;
        // The indent is two spaces per level, and roots start at depth 1.
        text.Append(new string(' ', depth * 2)).Append(go.name);
        if (!go.activeSelf) text.Append(" (inactive)");
        // A zero local position is left out to keep the listing short.
        if (t.localPosition != Vector3.zero) text.Append(" at ").Append(t.localPosition);
        var scripts = go.GetComponents<MonoBehaviour>().Select(c => c.GetType().Name).ToArray();
        if (scripts.Length > 0) text.Append(" [").Append(string.Join(", ", scripts)).Append("]");
        // Only the first TextMesh on the object is printed.
        var mesh = go.GetComponents<TextMesh>().FirstOrDefault();
        if (mesh != null) text.Append(" \"").Append(mesh.text).Append("\"");
        text.Append("\n");
        for (int i = 0; i < t.childCount; i++) Tree(t.GetChild(i), depth + 1, text);
    }

    static string ShowObject(GameObject go)
    {
        var text = new StringBuilder(go.name + (go.activeInHierarchy ? "" : " (inactive)") + " at " + go.transform.localPosition);
        if (go.transform.localEulerAngles != Vector3.zero) text.Append(" turned ").Append(go.transform.localEulerAngles);
        if (go.transform.localScale != Vector3.one) text.Append(" scaled ").Append(go.transform.localScale);
        text.Append("\n");
        foreach (Component c in go.GetComponents<Component>())
        {
            // Only a Behaviour can be disabled, so other components never get the suffix.
            text.Append("  ").Append(c.GetType().Name).Append(c is Behaviour && !((Behaviour)c).enabled ? " (disabled)\n" : "\n");
            if (c is WheelCollider) text.Append("    motorTorque = ").Append(((WheelCollider)c).motorTorque).Append("\n");
            if (!(c is MonoBehaviour)) continue;
            // The loop climbs from the script's own type up to MonoBehaviour, stopping before it.
            // DeclaredOnly lists each level's fields once, private base-class fields included, and
            // leaves out Unity's own fields.
            for (Type type = c.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    // Only simple values are printed. An AudioSource field shows whether it is
                    // playing, and other references are skipped.
                    if (v == null || v.GetType().IsPrimitive || v is string || v is Enum || v is Vector3)
                        text.Append("    ").Append(f.Name).Append(" = ").Append(v ?? "null").Append("\n");
                    else if (v is AudioSource)
                        text.Append("    ").Append(f.Name).Append(((AudioSource)v).isPlaying ? " playing" : " stopped").Append("\n");
                }
        }
        // The true argument also lists texts on inactive children.
        foreach (TextMesh mesh in go.GetComponentsInChildren<TextMesh>(true))
            text.Append("  text ").Append(mesh.gameObject.name).Append(" \"").Append(mesh.text).Append("\"\n");
        return text.ToString();
    }
}
