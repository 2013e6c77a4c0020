// Working replacement for TextMesh Pro (TMPro): text components that keep their text, colour and
// gradient, and a dropdown with its options and selected value.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    [Serializable]
    public struct VertexGradient
    {
        public Color topLeft;
        public Color topRight;
        public Color bottomLeft;
        public Color bottomRight;

        public VertexGradient(Color color)
        {
            topLeft = topRight = bottomLeft = bottomRight = color;
        }

        public VertexGradient(Color color0, Color color1, Color color2, Color color3)
        {
            topLeft = color0;
            topRight = color1;
            bottomLeft = color2;
            bottomRight = color3;
        }
    }

    public enum TextAlignmentOptions
    {
        Left,
        Center,
        Right
    }

    public class TMP_Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public float fontSize = 36f;
        public bool enableVertexGradient;
        public VertexGradient colorGradient;
        public TextAlignmentOptions alignment;
        public bool enableAutoSizing;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public void SetText(string value)
        {
            text = value;
        }

        public void ForceMeshUpdate()
        {
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public Sprite image;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        public TMP_Text captionText;
        [SerializeField] int m_Value;

        public int value
        {
            get { return m_Value; }
            set
            {
                if (m_Value == value)
                    return;
                m_Value = value;
                RefreshShownValue();
                onValueChanged.Invoke(value);
            }
        }

        public void AddOptions(List<string> items)
        {
            foreach (var item in items)
                options.Add(new OptionData(item));
        }

        public void ClearOptions()
        {
            options.Clear();
        }

        public void RefreshShownValue()
        {
            if (captionText != null && m_Value < options.Count)
                captionText.text = options[m_Value].text;
        }
    }
}
