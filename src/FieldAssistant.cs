using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Berry.Utils;
using MEC;
using UnityEngine;

/// <summary>
/// Builds the field of the chosen level from its profile: the slots, their generators and
/// gravity, and the chips, with no line of three at the start; makes new chips and power-ups.
/// </summary>
public class FieldAssistant : MonoBehaviour
{
    public static FieldAssistant main;

    // The field's root in the scene; the slots go under a new child of it.
    public Transform fieldRoot;
    public Field field;
    public bool FieldCreation;
    public bool FieldAppeared;

    public class Field
    {
        public int width;
        public int height;
        public List<ContentColorItem> colorItems;
        // Walls on top of (horizontal) or to the right of (vertical) these slots.
        public List<int2> wall_horizontal;
        public List<int2> wall_vertical;
    }

    void Awake()
    {
        main = this;
    }

    public void StartLevel()
    {
        Debug.Log("StartLevel " + LevelProfile.main.level);
        SessionAssistant.main.StartSession();
        UIAssistant.main.ShowPage("Field");
        UIAssistant.main.SetPanelVisible(UIAssistant.main.loadingPage, true, true);
        StartCoroutine(CreateField());
        SUBoosterList.Show();
    }

    IEnumerator CreateField()
    {
        var profile = LevelProfile.main;
        profile.RefreshColors();
        profile.FixChipColorError(SessionAssistant.main.chipInfos.ToDictionary(x => x.name));
        ClearField();
        PoolManager.main.CreatePools(PoolManager.PoolType.Game);
        FieldCreation = true;
        FieldAppeared = false;
        field = new Field { width = profile.width, height = profile.height, colorItems = profile.colorItems, wall_horizontal = profile.wall_horizontal, wall_vertical = profile.wall_vertical };
        Slot.folder = new GameObject("Slots").transform;
        Slot.folder.SetParent(fieldRoot, false);

        var settings = profile.slots.Count > 0 ? profile.slots : AllSlots(profile);
        foreach (var setting in settings)
        {
            var slot = new GameObject(setting.position.x + "," + setting.position.y).AddComponent<Slot>();
            slot.transform.SetParent(Slot.folder, false);
            slot.transform.localPosition = SlotPosition(setting.position);
            slot.coord = setting.position.GetClone();
            slot.generator = setting.generator;
            slot.slotGravity.gravityDirection = setting.gravity;
            Slot.all[slot.coord] = slot;
        }
        foreach (var wall in field.wall_horizontal)
        {
            Wall(wall, new Vector3(0f, 0.5f, 0f));
        }
        foreach (var wall in field.wall_vertical)
        {
            Wall(wall, new Vector3(0.5f, 0f, 0f));
        }
        foreach (var setting in settings.Where(x => !string.IsNullOrEmpty(x.block_type)))
        {
            GetNewBlock(Slot.GetSlot(setting.position), setting.block_type, setting.block_level);
        }
        // The level's own chips first, so that the random ones make no line with them.
        foreach (var setting in settings.OrderBy(x => string.IsNullOrEmpty(x.chip)).ThenBy(x => x.position.y).ThenBy(x => x.position.x))
        {
            var slot = Slot.GetSlot(setting.position);
            if (slot.block && !slot.block.CanItContainChip)
            {
                continue;
            }
            if (string.IsNullOrEmpty(setting.chip))
            {
                GetNewChip(slot, "SimpleChip", FreeColor(slot), false);
            }
            else
            {
                GetNewChip(slot, setting.chip, setting.color_id, false);
            }
        }
        foreach (var setting in settings.Where(x => x.teleports.Count > 0))
        {
            var slot = Slot.GetSlot(setting.position);
            var portal = slot.gameObject.AddComponent<SlotTeleport>();
            portal.slot = slot;
            slot.slotTeleport = portal;
            portal.targets_postions = setting.teleports;
            portal.Initialize();
        }
        TrailerAssistant.CreateNewTrailers();
        foreach (var setting in settings.Where(x => !string.IsNullOrEmpty(x.TrailerItemId)))
        {
            TrailerAssistant.TryCreateNewTrailer(Slot.GetSlot(setting.position).GetTopFieldObject(), setting.TrailerItemId, false);
        }
        FieldCreation = false;
        GamePauseController.main.AddSlots();
        while (CPanel.uiAnimation > 0)
        {
            yield return null;
        }
        UIAssistant.main.SetPanelVisible(UIAssistant.main.loadingPage, false, true);
        FieldAppeared = true;
        SessionAssistant.main.BeginPlay();
    }

    // A full rectangle whose top row makes new chips.
    static List<SlotSettings> AllSlots(LevelProfile profile)
    {
        var settings = new List<SlotSettings>();
        for (int x = 0; x < profile.width; x++)
        {
            for (int y = 0; y < profile.height; y++)
            {
                settings.Add(new SlotSettings(x, y) { generator = y == profile.height - 1 });
            }
        }
        return settings;
    }

    void Wall(int2 coord, Vector3 side)
    {
        var wall = new GameObject("Wall " + coord.x + "," + coord.y);
        wall.transform.SetParent(Slot.folder, false);
        wall.transform.localPosition = SlotPosition(coord) + side * ProjectParameters.main.slot_offset;
        wall.AddComponent<SpriteRenderer>().sprite = Sprite.Blank("wall");
    }

    /// <summary>
    /// Whether a wall stands between two neighbouring slots.
    /// </summary>
    public bool IsWall(Slot a, Slot b)
    {
        var low = a.coord.x + a.coord.y <= b.coord.x + b.coord.y ? a.coord : b.coord;
        return a.coord.x == b.coord.x ? field.wall_horizontal.Contains(low) : field.wall_vertical.Contains(low);
    }

    Vector3 SlotPosition(int2 coord)
    {
        float offset = ProjectParameters.main.slot_offset;
        return new Vector3((coord.x - (field.width - 1) / 2f) * offset, (coord.y - (field.height - 1) / 2f) * offset, 0f);
    }

    // A colour that makes no line of three with the chips around.
    int FreeColor(Slot slot)
    {
        var colors = Enumerable.Range(0, field.colorItems.Count).Where(color =>
            Same(slot, Side.Left, color) + Same(slot, Side.Right, color) < 2 && Same(slot, Side.Bottom, color) + Same(slot, Side.Top, color) < 2).ToList();
        return colors.Count > 0 ? colors.GetRandom() : Random.Range(0, field.colorItems.Count);
    }

    // How many chips of the colour follow on from the slot to the side, up to two.
    static int Same(Slot slot, Side side, int color)
    {
        int count = 0;
        for (var next = slot[side]; count < 2 && next && next.chip && next.chip.id == color; next = next[side])
        {
            count++;
        }
        return count;
    }

    /// <summary>
    /// A new chip of the type in the slot (a random colour for -1, none for a type without colour), coming from above the slot
    /// when falling in.
    /// </summary>
    public Chip GetNewChip(Slot slot, string type, int color, bool fromAbove)
    {
        var chip = Instantiate(ContentAssistant.main.GetPrefab(type), slot.transform).GetComponent<Chip>();
        chip.name = chip.chipType = type;
        bool colored = SessionAssistant.main.chipInfos.Exists(x => x.name == type && x.color);
        chip.id = color < 0 && colored ? Random.Range(0, field.colorItems.Count) : colored ? color : -1;
        chip.GetComponentInChildren<SpriteRenderer>().sprite = Sprite.Blank(!colored ? type : (type == "SimpleChip" ? "" : type + " ") + field.colorItems[chip.id].colorName);
        chip.slot = slot;
        var up = Utils.SideOffset(Utils.MirrorSide(slot.slotGravity.gravityDirection));
        chip.transform.localPosition = fromAbove ? new Vector3(up.x, up.y, 0f) * ProjectParameters.main.slot_offset : Vector3.zero;
        chip.logic.Initialize();
        return chip;
    }

    /// <summary>
    /// A block of the type, with that many layers, over the slot.
    /// </summary>
    public IBlock GetNewBlock(Slot slot, string type, int level)
    {
        var block = Instantiate(ContentAssistant.main.GetPrefab(type), slot.transform).GetComponent<IBlock>();
        block.name = type;
        block.Level = Mathf.Max(1, level);
        slot.block = block;
        block.slot = slot;
        block.Initialize();
        return block;
    }

    /// <summary>
    /// Turns the slot's chip into the power-up, of the chip's colour.
    /// </summary>
    public Chip AddPowerup(int2 coord, string type)
    {
        var slot = Slot.GetSlot(coord);
        return GetNewBomb(coord, type, slot.transform.position, slot.chip ? slot.chip.id : -1);
    }

    /// <summary>
    /// A power-up of the type and colour (a random one for -1), coming from pos, in the place of
    /// the chip of slot, or of a random simple chip's when slot is null; null if there is none.
    /// </summary>
    public Chip AddPowerupFromPosition(string type, Vector3 pos, Slot slot, int color)
    {
        slot = slot ?? Slot.all.Values.Where(x => x.chip && x.chip.chipType == "SimpleChip" && !x.chip.busy && !x.chip.destroying).ToList().GetRandom();
        if (!slot)
        {
            return null;
        }
        slot.chip.HideChip(true);
        var chip = GetNewChip(slot, type, color, false);
        chip.transform.position = pos;
        return chip;
    }

    /// <summary>
    /// A free bird at pos, in no slot, of the colour (none for -1).
    /// </summary>
    public Chip AddFreeBirdFromPosition(Vector3 pos, int color)
    {
        var bird = Instantiate(ContentAssistant.main.GetPrefab("Ladybird"), Slot.folder).GetComponent<Chip>();
        bird.name = bird.chipType = "Ladybird";
        bird.id = color;
        bird.transform.position = pos;
        bird.logic.Initialize();
        return bird;
    }

    /// <summary>
    /// Turns a plain chip into the power-up, keeping its colour.
    /// </summary>
    public void AddPowerupToUncoloredChip(string powerup, bool random)
    {
        var chip = GetFreeUncoloredChip(random);
        if (chip)
        {
            GetNewBomb(chip.GetSlot().coord, powerup, chip.transform.position, chip.chip.id);
        }
    }

    /// <summary>
    /// A plain chip that rests free in a slot with no block, or null.
    /// </summary>
    public SimpleChip GetFreeUncoloredChip(bool random)
    {
        var chips = Slot.all.Values.Where(x => x.chip && !x.block && x.chip.chipType == "SimpleChip" && x.chip.FreeForCatch)
            .Select(x => x.chip.logic as SimpleChip).Where(x => x).ToList();
        return chips.Count == 0 ? null : random ? chips.GetRandom() : chips[0];
    }

    /// <summary>
    /// A power-up of the colour in place of the slot's chip, coming from the position.
    /// </summary>
    public Chip GetNewBomb(int2 coord, string type, Vector3 position, int color)
    {
        var slot = Slot.GetSlot(coord);
        if (slot.chip)
        {
            slot.chip.HideChip(true);
        }
        var bomb = GetNewChip(slot, type, color, false);
        bomb.transform.position = position;
        return bomb;
    }

    /// <summary>
    /// Hits what covers the slot: its block, else its chip when crushChip.
    /// </summary>
    public void BlockCrush(int2 coord, bool force, DestroyByWho byWho, bool crushChip = false)
    {
        var slot = Slot.GetSlot(coord);
        FieldObject target = !slot ? null : slot.block != null ? slot.block : crushChip && slot.chip ? slot.chip.logic : null;
        if (target && !target.destroying)
        {
            target.SetScoreForShow(byWho);
            target.Hit(force);
        }
    }

    /// <summary>
    /// Hits the slot's cover as BlockCrush does, and its jelly.
    /// </summary>
    public void CrushBlockAndJelly(int2 coord, bool force, DestroyByWho byWho, bool crushChip = false)
    {
        BlockCrush(coord, force, byWho, crushChip);
        JellyCrush(coord);
    }

    public void JellyCrush(int2 coord)
    {
        var slot = Slot.GetSlot(coord);
        if (slot && slot.jelly && !slot.jelly.destroying)
        {
            slot.jelly.Hit(false);
        }
    }

    /// <summary>
    /// The field shakes a moment.
    /// </summary>
    public void ShakeField()
    {
        Timing.RunCoroutine(ShakeRoutine());
    }

    IEnumerator<float> ShakeRoutine()
    {
        var home = fieldRoot.localPosition;
        for (int i = 0; i < 6; i++)
        {
            fieldRoot.localPosition = home + Random.insideUnitSphere * 5f;
            yield return Timing.WaitForOneFrame;
        }
        fieldRoot.localPosition = home;
    }

    public void ClearField()
    {
        SessionAssistant.main.isPlaying = false;
        if (Slot.folder)
        {
            Destroy(Slot.folder.gameObject);
        }
        Slot.all.Clear();
        PoolManager.main.ClearPools();
        FieldAppeared = false;
    }
}
