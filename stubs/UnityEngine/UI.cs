// Stand-in for the Unity engine: not Unity's code. UI widgets and the events behind buttons, with
// the members the project calls: they hold the state the project reads back and draw nothing.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>
    /// Listeners wired in the scene are persistent: RemoveAllListeners clears only the ones added
    /// at run time, as in Unity.
    /// </summary>
    public class UnityEvent
    {
        readonly List<UnityAction> persistent = new List<UnityAction>();
        readonly List<UnityAction> runtime = new List<UnityAction>();

        /// <summary>The scene's own wiring (the Inspector's), for the scene builder.</summary>
        public void AddPersistentListener(UnityAction call)
        {
            persistent.Add(call);
        }

        internal void CopyPersistent(UnityEvent source)
        {
            persistent.AddRange(source.persistent);
        }

        public void AddListener(UnityAction call)
        {
            runtime.Add(call);
        }

        public void RemoveAllListeners()
        {
            runtime.Clear();
        }

        public void Invoke()
        {
            List<UnityAction> calls = new List<UnityAction>(persistent);
            calls.AddRange(runtime);
            foreach (UnityAction call in calls)
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        string shown = string.Empty;

        /// <summary>Null is kept as an empty string, as Unity does.</summary>
        public string text
        {
            get { return shown; }
            set { shown = value ?? string.Empty; }
        }
    }

    public class Image : Graphic
    {
        float fill = 1f;

        public Sprite sprite;

        /// <summary>Kept within 0 to 1.</summary>
        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        float current;

        public float minValue;
        public float maxValue = 1f;

        /// <summary>Kept within minValue to maxValue.</summary>
        public float value
        {
            get { return current; }
            set { current = Mathf.Clamp(value, minValue, maxValue); }
        }
    }

    public class Toggle : Selectable
    {
    }

    public class InputField : Selectable
    {
    }

    public class VerticalLayoutGroup : Behaviour
    {
    }

    public class ContentSizeFitter : Behaviour
    {
    }

    public class ToggleGroup : Behaviour
    {
    }
}
