// Working replacement for TextMesh Pro (TMPro): text components that keep their text, colour and
// gradient, and a dropdown with its options and chosen one, whose list of items, made from its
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

        public VertexGradient(Color color0, Color color1, Color color2, Color color3)
        {
            topLeft = color0;
            topRight = color1;
            bottomLeft = color2;
            bottomRight = color3;
        }
    }

    public class TMP_Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public VertexGradient colorGradient;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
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
        public class OptionData
        {
            public string text;
        }

        public List<OptionData> options = new List<OptionData>();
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
                toggle.isOn = i == m_Value;
                int index = i;
                toggle.onValueChanged.AddListener(on =>
                {
                    m_Value = index;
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

        public void AddOptions(List<string> items)
        {
            foreach (var item in items)
                options.Add(new OptionData { text = item });
        }
    }
}
