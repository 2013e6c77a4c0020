// Working replacement for TextMesh Pro (TMPro): text components that keep their text, colour and
// gradient, and a dropdown with its options and selected value, whose list of items, made from its
// template's item, opens on a click and closes on the next or on a choice.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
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

    public class TMP_Dropdown : Selectable, IPointerClickHandler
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
        // The list's template; its item is the Toggle holding itemText.
        public RectTransform template;
        public TMP_Text itemText;
        [SerializeField] int m_Value;
        [NonSerialized] GameObject m_List;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (m_List != null)
                Hide();
            else if (IsActive() && interactable)
                Show();
        }

        /// <summary>A list of new items, one an option, each labelled with the option's text.</summary>
        public void Show()
        {
            m_List = Instantiate(template.gameObject, transform);
            m_List.name = "Dropdown List";
            var item = m_List.GetComponentInChildren<Toggle>(true);
            for (int i = 0; i < options.Count; i++)
            {
                var copy = Instantiate(item.gameObject, item.transform.parent);
                copy.name = "Item " + i + ": " + options[i].text;
                copy.transform.Find(itemText.name).GetComponent<TMP_Text>().text = options[i].text;
                var toggle = copy.GetComponent<Toggle>();
                toggle.SetIsOnWithoutNotify(i == m_Value);
                int index = i;
                toggle.onValueChanged.AddListener(on =>
                {
                    value = index;
                    Hide();
                });
                copy.SetActive(true);
            }
            Destroy(item.gameObject);
            m_List.SetActive(true);
        }

        public void Hide()
        {
            Destroy(m_List);
            m_List = null;
        }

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
