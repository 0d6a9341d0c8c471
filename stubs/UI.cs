// Stand-in for Unity's UI controls and events (UnityEngine.UI, UnityEngine.Events), for running
// the game's scripts without Unity: the host presses buttons and sets values by calling them.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        UnityAction listeners;

        public void AddListener(UnityAction call) { listeners += call; }
        public void Invoke() { listeners?.Invoke(); }
    }

    public class UnityEvent<T0>
    {
        UnityAction<T0> listeners;

        public void AddListener(UnityAction<T0> call) { listeners += call; }
        public void Invoke(T0 arg0) { listeners?.Invoke(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class RawImage : Graphic
    {
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        float fill = 1f;
        public Type type;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }

    public class Button : MonoBehaviour
    {
        /// <summary>
        /// This stub gives Button no interactable flag or pointer handling, so a click is just
        /// onClick.Invoke; Unity only raises onClick from a press when the button is active and
        /// interactable.
        /// </summary>
        [System.NonSerialized] public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : MonoBehaviour
    {
        float current;
        /// <summary>
        /// The range limits are plain fields here, so narrowing them leaves the current value out
        /// of range until the next set, whereas Unity's setters re-clamp it at once.
        /// </summary>
        public float minValue = 0f;
        public float maxValue = 1f;
        [System.NonSerialized] public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current)
                    return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Toggle : MonoBehaviour
    {
        bool on;
        [System.NonSerialized] public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (value == on)
                    return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text;
        }

        int current;
        public List<OptionData> options = new List<OptionData>();
        [System.NonSerialized] public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public int value
        {
            get { return current; }
            set
            {
                int v = Mathf.Clamp(value, 0, Mathf.Max(0, options.Count - 1));
                if (v == current)
                    return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            current = 0;
        }

        public void AddOptions(List<OptionData> newOptions)
        {
            options.AddRange(newOptions);
        }
    }
}
