// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events) and event system
// (UnityEngine.EventSystems): graphics with CanvasRenderer alphas, controls and UnityEvents.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class CanvasRenderer : Component
    {
        [SerializeField]
        private float alpha = 1f;

        public void SetAlpha(float value)
        {
            alpha = value;
        }

        public float GetAlpha()
        {
            return alpha;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        private Coroutine tween;

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        // Moves the CanvasRenderer's alpha to the target over the duration; a new fade replaces a running one
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            CanvasRenderer canvasRenderer = GetComponent<CanvasRenderer>();
            if (tween != null)
            {
                Engine.routines.Remove(tween);
                tween = null;
            }
            if (!gameObject.activeInHierarchy)
            {
                canvasRenderer.SetAlpha(alpha);
                return;
            }
            tween = StartCoroutine(Fade(canvasRenderer, canvasRenderer.GetAlpha(), alpha, duration));
        }

        private IEnumerator Fade(CanvasRenderer canvasRenderer, float from, float to, float duration)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                canvasRenderer.SetAlpha(from + (to - from) * Mathf.Clamp01(elapsed / duration));
                yield return null;
            }
            canvasRenderer.SetAlpha(to);
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        // Takes the sprite's size
        public void SetNativeSize()
        {
            // Takes the whole texture's size; Unity uses the sprite's own rect, which differs for
            // sprites cut from an atlas.
            if (sprite != null && sprite.texture != null)
            {
                rectTransform.sizeDelta = new Vector2(sprite.texture.width, sprite.texture.height);
            }
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public TextAnchor alignment;
    }

    public class Selectable : MonoBehaviour
    {
        public Graphic targetGraphic;

        public Image image
        {
            get { return targetGraphic as Image ?? GetComponent<Image>(); }
        }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        public Graphic graphic;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        [SerializeField]
        private bool isOnValue;

        public bool isOn
        {
            get { return isOnValue; }
            set
            {
                // Only raises onValueChanged; Unity also fades the graphic to show the new state
                // and updates any toggle group.
                if (isOnValue != value)
                {
                    isOnValue = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    /// <summary>
    /// Holds no value, range or onValueChanged, which Unity's Slider has.
    /// </summary>
    public class Slider : Selectable
    {
    }

    public class Scrollbar : Selectable
    {
        /// <summary>
        /// Plain fields, so setting value raises no event, unlike Unity's Scrollbar.value.
        /// </summary>
        public float value;
        public float size;
    }

    public class ScrollRect : MonoBehaviour
    {
    }

    public class InputField : Selectable
    {
        public string text = string.Empty;
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
        public bool isFocused;

        /// <summary>
        /// Focus is set at once; Unity sets it on the next update, so isFocused reads false until
        /// then.
        /// </summary>
        public void ActivateInputField()
        {
            isFocused = true;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    // A listener wired in a scene or prefab: a target and a method, with an optional fixed argument
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;

        internal void Invoke(object dynamicArgument)
        {
            object argumentValue = argument ?? dynamicArgument;
            MethodInfo method = Engine.FindMethod(target.GetType(), methodName, argumentValue);
            if (method == null)
            {
                Debug.LogError("no method " + methodName + " on " + target.name);
                return;
            }
            object[] args = method.GetParameters().Length == 0 ? new object[0] : new[] { argumentValue };
            Engine.Invoke(target, method, args);
        }
    }

    [Serializable]
    public class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        // Host side: wires a persistent listener, as a scene file does
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        protected void InvokePersistent(object dynamicArgument)
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (call.target != null)
                {
                    call.Invoke(dynamicArgument);
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        // Removes the listeners added from code; persistent ones stay, as in Unity
        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            InvokePersistent(null);
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        private List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}
