/*
 * Builds GameObjects and their components in code the way a scene file would declare them, for
 * every scene builder to share. Obj creates, parents and activates an object, and the typed
 * helpers each add one component to it. Button and Wire attach persistent onClick listeners from
 * target and method pairs. Set writes a non-public field by reflection. Sprite and Clip make named
 * assets that carry only a size or a length.
 */
using UnityEngine;
using UnityEngine.UI;

// Helpers the scene builders use to make objects as a scene file would hold them
public static class Build
{
    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // worldPositionStays is false, so the child keeps the local position, rotation and
            // scale set on it instead of being moved to hold its world placement.
            go.transform.SetParent(parent.transform, false);
        }
        go.SetActive(active);
        return go;
    }

    public static T Obj<T>(string name, GameObject parent = null, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    public static Image Image(string name, GameObject parent, bool active = true, Sprite sprite = null)
    {
        Image image = Obj<Image>(name, parent, active);
        image.sprite = sprite;
        return image;
    }

    public static Text Text(string name, GameObject parent, string text = "")
    {
        Text label = Obj<Text>(name, parent);
        label.text = text;
        return label;
    }

    // A button whose onClick holds persistent listeners: target, method and optional argument
    public static Button Button(string name, GameObject parent, params object[] calls)
    {
        // The image's sprite is named after the button, so show output can tell each button's
        // sprite apart.
        Image image = Image(name, parent, true, Sprite(name));
        Button button = image.gameObject.AddComponent<Button>();
        Wire(button.onClick, calls);
        return button;
    }

    public static void Wire(UnityEngine.Events.UnityEventBase onEvent, params object[] calls)
    {
        // calls alternates target, method, target, method. i steps by two, and the i + 1 bound
        // drops a trailing target that has no method.
        for (int i = 0; i + 1 < calls.Length; i += 2)
        {
            object argument = null;
            string method = (string)calls[i + 1];
            // A suffix after the first colon becomes the single argument: "true" and "false"
            // become bools and anything else goes through int.Parse. So "Select:3" wires Select
            // with 3, and a non-numeric suffix throws FormatException. A colon at index 0 is not
            // treated as a separator.
            int colon = method.IndexOf(':');
            if (colon > 0)
            {
                argument = method.Substring(colon + 1) == "true" ? true : method.Substring(colon + 1) == "false" ? false : (object)int.Parse(method.Substring(colon + 1));
                method = method.Substring(0, colon);
            }
            // The target must be a UnityEngine.Object; any other type fails this cast.
            onEvent.AddPersistentListener((Object)calls[i], method, argument);
        }
    }

    public static UIAssetFadeOut FadeOut(GameObject go, float duration, float delay = 0f)
    {
        UIAssetFadeOut fade = go.AddComponent<UIAssetFadeOut>();
        fade.alphaStart = 0f;
        fade.alphaEnd = 1f;
        fade.duration = duration;
        fade.delay = delay;
        return fade;
    }

    public static UIAssetFader FadeIn(GameObject go, float duration, float delay = 0f)
    {
        UIAssetFader fade = go.AddComponent<UIAssetFader>();
        fade.alphaStart = 0f;
        fade.alphaEnd = 1f;
        fade.duration = duration;
        fade.delay = delay;
        return fade;
    }

    // A private [SerializeField] field, as the scene file sets it
    public static void Set(object target, string field, object value)
    {
        // GetField searches the runtime type for a non-public instance field, and inherited
        // private fields are not found there. A private field must therefore be declared on the
        // target's own class, and a wrong name gives null, which makes SetValue throw.
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }

    // Blank placeholder art and sound
    public static Sprite Sprite(string name, int width = 100, int height = 40)
    {
        // The texture carries the given size, 100 by 40 unless set otherwise.
        return new Sprite { name = name, texture = new Texture2D { name = name, width = width, height = height } };
    }

    public static AudioClip Clip(string name, float length = 1f)
    {
        return new AudioClip { name = name, length = length };
    }
}
