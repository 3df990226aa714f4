// Stand-in for Unity's UI (UnityEngine.UI) and its events (UnityEngine.Events): the controls keep
// their values and raise onValueChanged when a value changes, as Unity's do; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent<T>
    {
        Action<T> listeners;

        public void AddListener(Action<T> call)
        {
            listeners += call;
        }

        public void Invoke(T value)
        {
            listeners?.Invoke(value);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();

        /// <summary>
        /// With no renderer there is nothing to fade: the alpha is simply set.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            canvasRenderer.SetAlpha(alpha);
        }
    }

    /// <summary>
    /// Not a Unity class: the value that Dropdown, Slider and Toggle share here.
    /// </summary>
    public abstract class ValueControl<T> : Component
    {
        T current;
        public UnityEvent<T> onValueChanged { get; } = new UnityEvent<T>();

        protected ValueControl(T start)
        {
            current = start;
        }

        protected T Value
        {
            get => current;
            set
            {
                if (EqualityComparer<T>.Default.Equals(current, value))
                {
                    return;
                }
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : ValueControl<int>
    {
        public Dropdown() : base(0) { }
        public int value { get => Value; set => Value = value; }
    }

    public class Slider : ValueControl<float>
    {
        public Slider() : base(0f) { }
        public float value { get => Value; set => Value = value; }
    }

    public class Toggle : ValueControl<bool>
    {
        public Toggle() : base(true) { }
        public bool isOn { get => Value; set => Value = value; }
    }
}
