// Stand-in for Unity's UnityEngine.UI selectables: Selectable, Button, Toggle, Slider, Scrollbar, Dropdown (engine not available here).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        // The one selected widget, as the EventSystem keeps it.
        internal static Selectable selected;
        public bool interactable = true;
        public void Select() { selected = this; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    /// <summary>
    /// This stub has no toggle group, so turning a toggle on leaves its siblings on, unlike a Unity
    /// ToggleGroup, which switches them off.
    /// </summary>
    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        public bool isOn
        {
            get { return on; }
            set { if (on == value) return; on = value; onValueChanged.Invoke(on); }
        }
    }

    /// <summary>
    /// No wholeNumbers option here: values are never rounded, unlike Unity's Slider with that
    /// option on.
    /// </summary>
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float min, max = 1f, current;
        public float minValue { get { return min; } set { if (min == value) return; min = value; this.value = current; } }
        public float maxValue { get { return max; } set { if (max == value) return; max = value; this.value = current; } }
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, min, max);
                if (current == v) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        float current;
        public float value
        {
            get { return current; }
            set { float v = Mathf.Clamp(value, 0f, 1f); if (current == v) return; current = v; onValueChanged.Invoke(v); }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData { public string text; }
        public class DropdownEvent : UnityEvent<int> { }
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        int current;
        public int value
        {
            get { return current; }
            set
            {
                if (value == current || options.Count == 0) return;
                int v = Mathf.Clamp(value, 0, options.Count - 1);
                current = v;
                onValueChanged.Invoke(v);
            }
        }
        // Opening and closing the list is drawing only; the choice goes through value. The host
        // picks an option of the open list (Shown) as the UI navigation would.
        public static Dropdown Shown { get; private set; }
        public void Show() { Shown = this; }
        public void Hide() { if (Shown == this) Shown = null; }
    }
}
