using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The named groups of chip colours a level stage picks from by colorGroupIndex.
/// </summary>
public class ColorGroupAssistant : MonoBehaviour
{
    public static ColorGroupAssistant main;

    public List<ColorGroup> ColorGroups = new List<ColorGroup>();

    [Serializable]
    public class ColorGroup
    {
        public string Name;
        public List<ContentColorItem> Items = new List<ContentColorItem>();

        public List<ContentColorItem> NonEmptyItems
        {
            get { return Items.Where(x => !string.IsNullOrEmpty(x.colorName)).ToList(); }
        }
    }

    void Awake()
    {
        main = this;
    }
}
