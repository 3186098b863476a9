// Stands in for Unity UI's Slider: a value clamped to its range that fires onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        float m_minValue;
        float m_maxValue = 1f;
        float m_value;
        SliderEvent m_onValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get { return m_onValueChanged; } set { m_onValueChanged = value; } }

        /// <summary>Clamped to [minValue, maxValue]; a new value fires onValueChanged.</summary>
        public float value { get { return m_value; } set { Set(value, true); } }

        public float minValue
        {
            get { return m_minValue; }
            set
            {
                m_minValue = value;
                Set(m_value, true);
            }
        }

        public float maxValue
        {
            get { return m_maxValue; }
            set
            {
                m_maxValue = value;
                Set(m_value, true);
            }
        }

        void Set(float input, bool sendCallback)
        {
            // Unity's Slider also rounds here when wholeNumbers is set, but this stub has no
            // wholeNumbers and only clamps.
            float v = Mathf.Clamp(input, m_minValue, m_maxValue);
            if (m_value == v)
            {
                return;
            }
            m_value = v;
            if (sendCallback)
            {
                m_onValueChanged.Invoke(v);
            }
        }
    }
}
