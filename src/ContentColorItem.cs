using System;

/// <summary>
/// One chip colour of a colour group.
/// </summary>
[Serializable]
public class ContentColorItem
{
    public int colorId;
    public string colorName;

    public ContentColorItem Clone()
    {
        return (ContentColorItem)MemberwiseClone();
    }
}
