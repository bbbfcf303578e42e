// Stand-in for Unity's UI (UnityEngine.UI) and its click event (UnityEngine.Events): only what the game's
// scripts, the scene and the host use. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var listener in listeners.ToArray())
            {
                listener();
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; }
    }

    public class Image : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; }
    }

    public class Button : Component
    {
        /// <summary>A button that is not interactable ignores clicks.</summary>
        public bool interactable { get; set; } = true;
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Slider : Component
    {
        float current;

        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;

        /// <summary>Kept between minValue and maxValue, as in Unity.</summary>
        public float value
        {
            get => current;
            set => current = Math.Clamp(value, minValue, maxValue);
        }
    }
}
