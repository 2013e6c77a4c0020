/*
 * Serializable description of one grid slot in a level layout: position, gravity side, generator
 * flags, teleport targets, chip, jelly, block and jam content, and explode settings. String fields
 * start as empty strings rather than null. GetClone copies every field and rebuilds teleports item
 * by item, while tags and chipsInGenerator stay shared between the original and the clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Berry.Utils;

[Serializable]
public class SlotSettings
{
    public int2 position = new int2();
    /// <summary>
    /// Поле является генератором для конфеты
    /// </summary>
    public bool generator;
    public Side gravity = Side.Bottom;
    public bool canSugarGenerate;

    public List<int2> teleports = new List<int2>();
    /// <summary>
    /// LevelProfile.FixChipColorError treats color_id -1 on a colored chip as unset and changes it
    /// to 0.
    /// </summary>
    public int chip_level, color_id, jelly_level, block_level;
    public string chip = string.Empty;
    public string objectSubname = string.Empty;
    public string jam = string.Empty;
    public string block_type = string.Empty;
    public string TrailerItemId = string.Empty;
    public int explode_priority;
    public int explode_level = 27;
    public List<string> tags = new List<string>();

    public List<SlotGeneratorChipSettings> chipsInGenerator = new List<SlotGeneratorChipSettings>();

    public SlotSettings(int _x, int _y)
    {
        position = new int2(_x, _y);
    }

    public SlotSettings(int2 _position)
    {
        position = _position;
    }
    
    public SlotSettings GetClone()
    {
        SlotSettings clone = MemberwiseClone() as SlotSettings;
        clone.teleports = teleports.Select(x => x.GetClone()).ToList();
        return clone;
    }
}
