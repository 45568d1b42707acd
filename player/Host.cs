/*
 * Runs one line of a text script against the player: the first word picks the action and the rest
 * supply its arguments. Lines can advance frames, feed keys and the mouse, press or call UI
 * targets found by Resolve, send scenario commands, or print object, parameter or preference state
 * through Show and Format. HostError and common parse and index errors are caught and printed per
 * line, so a bad line does not stop the script.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Utage;

// The host's part for each line of input: frames, input, UI events, scenario commands and `show`
public static partial class Host
{
    public static void Run(string line)
    {
        // Splitting drops repeated spaces, and a blank line or one starting with # does nothing.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        // rest is everything after the command word, inner spaces kept, for commands whose
        // argument may hold spaces.
        string rest = line.Trim().Substring(words[0].Length).Trim();
        try
        {
            switch (words[0])
            {
                case "wait":
                    // Seconds become a whole number of frames; for example, with a step of 0.02,
                    // wait 0.5 runs 25 frames.
                    Frames((int)Math.Round(Number(words[1]) / Engine.FixedStep));
                    break;
                case "frame":
                    Frames(words.Length > 1 ? int.Parse(words[1]) : 1);
                    break;
                case "key":
                    Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "click":
                    Engine.Click();
                    break;
                case "mouse":
                    // Only x changes; y is kept from the current position.
                    Input.mousePosition = new Vector3(Number(words[1]), Input.mousePosition.y, 0f);
                    break;
                case "press":
                    Press(Resolve(rest));
                    break;
                case "call":
                    // Here the path is a single word followed by the method and its arguments, so
                    // unlike with press and show, the path cannot contain spaces.
                    Call(Resolve(words[1]), words[2], words.Skip(3).ToArray());
                    break;
                case "send":
                    new AdvCommandSendMessageByName(words.Skip(1).ToArray()).Execute();
                    break;
                case "type":
                    Type(Resolve(words[1]), rest.Substring(words[1].Length).Trim());
                    break;
                case "show":
                    Show(Resolve(rest), rest);
                    break;
                case "param":
                    Param(words.Length > 1 ? words[1] : null);
                    break;
                case "prefs":
                    Console.WriteLine(rest + " = " + PlayerPrefs.GetInt(rest, -1));
                    break;
                case "scene":
                    Engine.LoadScene(int.Parse(words[1]));
                    break;
                case "quit":
                    Application.Quit();
                    break;
                case "text":
                    // Speaker and text split at the first '|'. A line without one makes IndexOf
                    // return -1, Substring throws ArgumentOutOfRangeException, and the line is
                    // reported as bad.
                    Scenes.Page(rest.Substring(0, rest.IndexOf('|')), rest.Substring(rest.IndexOf('|') + 1));
                    break;
                case "choices":
                    Scenes.Choices(rest.Split('|'));
                    break;
                default:
                    Console.WriteLine("unknown line: " + line);
                    break;
            }
        }
        catch (HostError e)
        {
            Console.WriteLine(e.Message);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is System.Collections.Generic.KeyNotFoundException)
        {
            // Missing words surface as IndexOutOfRangeException and unknown key names as
            // ArgumentException; both print as a bad line.
            Console.WriteLine("bad line: " + line + " (" + e.Message + ")");
        }
    }

    private static void Frames(int count)
    {
        // The loop stops early once Engine.quit is set.
        for (int i = 0; i < count && !Engine.quit; i++)
        {
            Engine.Frame();
        }
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    // Names from a root down, '/' between them, active or not; Name[2] is the second child of that name
    public static GameObject Resolve(string path)
    {
        GameObject current = null;
        // Each step matches an exact name among the roots first, then among direct children of the
        // previous match, inactive objects included. Title/Menu[2] picks the second child named
        // Menu under the root Title. Too few matches throws HostError, and [0] indexes -1, which
        // ends as a bad line.
        foreach (string part in path.Split('/'))
        {
            string name = part;
            int index = 1;
            int bracket = part.IndexOf('[');
            if (bracket > 0)
            {
                name = part.Substring(0, bracket);
                index = int.Parse(part.Substring(bracket + 1).TrimEnd(']'));
            }
            GameObject[] candidates = current == null
                ? Engine.Roots().Where(g => g.name == name).ToArray()
                : current.transform.Cast<Transform>().Where(t => t.name == name).Select(t => t.gameObject).ToArray();
            if (candidates.Length < index)
            {
                throw new HostError("no such object: " + path);
            }
            current = candidates[index - 1];
        }
        return current;
    }

    private static void Press(GameObject go)
    {
        Button button = go.GetComponent<Button>();
        Toggle toggle = go.GetComponent<Toggle>();
        // A Button is preferred when both exist. The press is refused if the object is inactive in
        // the hierarchy or the control is disabled.
        Selectable control = (Selectable)button ?? toggle;
        if (control == null || !go.activeInHierarchy || !control.enabled)
        {
            Console.WriteLine("not pressable: " + go.name);
        }
        else if (button != null)
        {
            button.onClick.Invoke();
        }
        else
        {
            // Setting isOn goes through the Toggle's setter, which raises onValueChanged when the
            // value changes.
            toggle.isOn = !toggle.isOn;
        }
    }

    // A UI event wired in the scene: the method on the component at the path that has it
    private static void Call(GameObject go, string method, string[] args)
    {
        // Components are searched in order, and the first method with the given name and argument
        // count wins, non-public ones included.
        foreach (Component component in go.GetComponents<Component>())
        {
            MethodInfo found = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
            if (found != null)
            {
                object[] values = found.GetParameters().Select((p, i) => Argument(args[i], p.ParameterType)).ToArray();
                Engine.Invoke(component, found, values);
                return;
            }
        }
        throw new HostError("no such method: " + method + " on " + go.name);
    }

    private static object Argument(string text, System.Type type)
    {
        // @path passes an object: the GameObject itself for a GameObject parameter, otherwise its
        // component of the parameter type, which is null if it has none.
        if (text.StartsWith("@"))
        {
            GameObject go = Resolve(text.Substring(1));
            return type == typeof(GameObject) ? go : (object)go.GetComponent(type);
        }
        // Other text converts with the invariant culture, so "3" fills an int and "1.5" fills a
        // float.
        return type == typeof(string) ? text : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    private static void Type(GameObject go, string text)
    {
        InputField input = go.GetComponent<InputField>();
        if (input == null || !go.activeInHierarchy)
        {
            throw new HostError("no active input field: " + go.name);
        }
        input.text = text;
        // onEndEdit is raised by hand after the text is set, as a finished edit would raise it.
        input.onEndEdit.Invoke(text);
    }

    private static void Param(string name)
    {
        AdvEngine engine = UnityEngine.Object.FindObjectOfType<AdvEngine>();
        if (engine == null)
        {
            throw new HostError("no engine in this scene");
        }
        // With no name every parameter prints. With a name only that key prints, so an unknown
        // name prints just the pause line.
        foreach (var value in engine.Param.values.Where(v => name == null || v.Key == name))
        {
            Console.WriteLine(value.Key + " = " + value.Value);
        }
        Console.WriteLine("paused = " + engine.ScenarioPlayer.IsPausing);
    }

    // Whether the object is active, then its components' public state
    private static void Show(GameObject go, string path)
    {
        // The status is "active" when active in the hierarchy, "inactive (parent)" when active
        // itself but under an inactive ancestor, and otherwise "inactive".
        Console.WriteLine(path + ": " + (go.activeInHierarchy ? "active" : go.activeSelf ? "inactive (parent)" : "inactive"));
        Transform transform = go.transform;
        Console.WriteLine("  " + transform.GetType().Name + ": localPosition=" + transform.localPosition + " eulerAngles=" + transform.eulerAngles
            + (transform is RectTransform rect ? " sizeDelta=" + rect.sizeDelta : string.Empty) + " children=" + Format(transform.Cast<Transform>().Select(t => t.name)));
        // Skip(1) drops the Transform, which is always the first component and was printed on the
        // line above.
        foreach (Component component in go.GetComponents<Component>().Skip(1))
        {
            System.Type type = component.GetType();
            var fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public)
                .Select(f => f.Name + "=" + Format(f.GetValue(component)));
            var properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.GetIndexParameters().Length == 0 && p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(UnityEngine.Object) && p.Name != "rectTransform" && p.Name != "image")
                .Select(p => p.Name + "=" + Format(p.GetValue(component)));
            string extra = component is CanvasRenderer renderer ? "alpha=" + Format(renderer.GetAlpha()) : string.Empty;
            Console.WriteLine("  " + type.Name + ": " + string.Join(" ", fields.Concat(properties).Append(extra).Where(s => s.Length > 0)));
        }
    }

    private static string Format(object value)
    {
        // Case order matters: a string is IEnumerable and would otherwise print as a list of
        // characters. A destroyed Unity object compares equal to null and prints null. Floats and
        // doubles keep up to three decimals, so 1.23456 prints as 1.235 and 2 prints as 2.
        switch (value)
        {
            case null:
                return "null";
            case UnityEngine.Object obj:
                return obj == null ? "null" : obj.name;
            case string text:
                return "\"" + text + "\"";
            case float number:
                return number.ToString("0.###", CultureInfo.InvariantCulture);
            case double number:
                return number.ToString("0.###", CultureInfo.InvariantCulture);
            case UnityEngine.Events.UnityEventBase _:
                return "event";
            case IEnumerable list:
                return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
            default:
                System.Type type = value.GetType();
                // Serializable classes print their public fields in braces, formatted recursively.
                // Other classes print their type name, and value types go through
                // Convert.ToString.
                if (type.IsClass && type.IsSerializable)
                {
                    return "{" + string.Join(" ", type.GetFields().Select(f => f.Name + "=" + Format(f.GetValue(value)))) + "}";
                }
                return type.IsClass ? type.Name : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// An expected failure whose message Run prints as it is.
    /// </summary>
    private class HostError : Exception
    {
        public HostError(string message)
            : base(message)
        {
        }
    }
}
