// Stand-in for UnityEngine.UI.Scrollbar: a value in 0..1 and a handle size; a change of value invokes
// onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_Value;
        [SerializeField] private float m_Size = 0.2f;
        [SerializeField] private ScrollEvent m_OnValueChanged = new ScrollEvent();

        public float value
        {
            get
            {
                return m_Value;
            }
            set
            {
                Set(value, true);
            }
        }

        public float size
        {
            get { return m_Size; }
            set { m_Size = Mathf.Clamp01(value); }
        }

        public ScrollEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public virtual void SetValueWithoutNotify(float input)
        {
            Set(input, false);
        }

        private void Set(float input, bool sendCallback)
        {
            float old = value;
            m_Value = Mathf.Clamp01(input);
            if (sendCallback && old != value)
            {
                m_OnValueChanged.Invoke(value);
            }
        }
    }
}
