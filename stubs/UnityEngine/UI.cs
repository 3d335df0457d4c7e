// Stand-in of Unity's UI components: state and change events only, nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class ToggleGroup : MonoBehaviour
    {
    }

    /// <summary>Switching one toggle of a group on switches the others of that group off.</summary>
    public class Toggle : Selectable
    {
        public ToggleGroup group;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool on;

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) { return; }
                on = value;
                // Unlike Unity, turning a grouped toggle off always works here, even where the
                // group disallows switching off.
                if (on && group != null)
                {
                    foreach (Toggle t in Engine.AllGameObjects().SelectMany(g => g.components).OfType<Toggle>().Where(t => t != this && t.group == group))
                    {
                        t.isOn = false;
                    }
                }
                onValueChanged.Invoke(on);
            }
        }
    }

    public class InputField : Selectable
    {
        public string text = string.Empty;
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
        }

        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
        int index;

        public int value
        {
            get { return index; }
            set
            {
                // Unity clamps to the option indices; this stub stores any int.
                if (index == value) { return; }
                index = value;
                onValueChanged.Invoke(index);
            }
        }
    }

    public class Slider : Selectable
    {
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float current;

        public float value
        {
            get { return current; }
            set
            {
                // Unity clamps to minValue and maxValue; this stub fixes 0 to 1.
                float v = value < 0 ? 0 : value > 1 ? 1 : value;
                if (current == v) { return; }
                current = v;
                onValueChanged.Invoke(current);
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public float horizontalNormalizedPosition;
        public Vector2 velocity;
    }
}
