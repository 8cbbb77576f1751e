// Stand-in for Unity UI, UnityEvents and TextMeshPro: widgets keep their state and fire their events
// as Unity's do; nothing is drawn.
using System;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        UnityAction m_Calls;
        public void AddListener(UnityAction call) => m_Calls += call;
        public void Invoke() => m_Calls?.Invoke();
    }

    public class UnityEvent<T0>
    {
        UnityAction<T0> m_Calls;
        public void AddListener(UnityAction<T0> call) => m_Calls += call;
        public void Invoke(T0 arg0) => m_Calls?.Invoke(arg0);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public Image image;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Behaviour
    {
        [SerializeField] float m_Value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        // Kept between 0 and 1, the slider's default range; a change fires onValueChanged.
        public float value
        {
            get => m_Value;
            set
            {
                value = Mathf.Clamp01(value);
                if (value == m_Value) { return; }
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Toggle : Behaviour
    {
        [SerializeField] bool m_IsOn;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (value == m_IsOn) { return; }
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TMP_Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;

        public float alpha
        {
            get => color.a;
            set => color.a = value;
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
