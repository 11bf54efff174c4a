// Stand-in for UnityEngine.UI: Slider (value clamped to its range, with its change event), Text,
// Image and CanvasGroup as plain holders.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public sealed class Slider : Behaviour
    {
        public float minValue;
        public float maxValue = 1f;
        public SliderEvent onValueChanged = new SliderEvent();
        private float current;

        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }

        public sealed class SliderEvent : UnityEvent<float>
        {
        }
    }

    public sealed class Text : Behaviour
    {
        public string text = "";
    }

    public sealed class Image : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
