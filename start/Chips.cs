// The field's special chips: the snail child and the special chip that only break, the bonus chip
// that adds moves or time, the time bomb that counts down and the plasma.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildChips(ContentAssistant content, SessionAssistant session, AudioAssistant audio)
    {
        foreach (var sound in new[] { "StoneCrush", "BombCrush", "PlasmaCrush" })
            audio.sounds.Add(AudioClip.Create(sound, 0.2f));
        foreach (var type in new[] { "SnailChild", "SpecialChip", "Plasma" })
            session.chipInfos.Add(new SessionAssistant.ChipInfo { name = type });
        var snail = ChipPrefab<SnailChild>("SnailChild");
        snail.GetComponent<SnailChild>().Matchable = false;
        content.prefabs.Add(snail);
        content.prefabs.Add(GameObject.CreatePrefab("StoneCrush").AddComponent<SpriteRenderer>().gameObject);
        var special = ChipPrefab<SpecialChip>("SpecialChip");
        special.GetComponent<SpecialChip>().Matchable = false;
        content.prefabs.Add(special);

        var bonus = ChipPrefab<ReduceLimitChip>("ReduceLimitChip");
        var limit = bonus.GetComponent<ReduceLimitChip>();
        limit.BodyTransform = Node(bonus.transform, "Body").transform;
        limit.movesPrefab = BonusPart("Moves+", false);
        limit.timesPrefab = BonusPart("Time+", false);
        limit.movesUIPrefab = BonusPart("Moves+", true);
        limit.timesUIPrefab = BonusPart("Time+", true);
        limit.QToAdd = 5;
        limit.AudioCrushName = "BlockCrush";
        content.prefabs.Add(bonus);

        var bomb = ChipPrefab<TimeBomb>("TimeBomb");
        bomb.GetComponent<TimeBomb>().timerCount = 3;
        bomb.GetComponent<Animation>().AddClip(new AnimationClip("Awake", 0.2f), "Awake");
        var sectors = Node(bomb.transform, "BombSectors");
        for (int i = 0; i < 10; i++)
            Node(sectors.transform, "Sector" + i);
        content.prefabs.Add(bomb);

        var plasma = ChipPrefab<PlasmaChip>("Plasma");
        plasma.GetComponent<PlasmaChip>().Matchable = false;
        plasma.GetComponent<PlasmaChip>().swapAndBornSame = new[] { "HLineBomb", "VLineBomb" };
        plasma.GetComponent<PlasmaChip>().MoveSpeed = 1000f;
        plasma.AddComponent<TargetSelectorBase>();
        foreach (var clip in new[] { "Move", "Hide" })
            plasma.GetComponent<Animation>().AddClip(new AnimationClip(clip, 0.2f), clip);
        content.prefabs.Add(plasma);
    }

    // The bonus chip's look on the field, or its copy that flies to the limit.
    static GameObject BonusPart(string name, bool ui)
    {
        var part = GameObject.CreatePrefab(name, ui);
        if (ui)
            part.AddComponent<Image>().sprite = Sprite.Blank(name);
        else
            part.AddComponent<SpriteRenderer>().sprite = Sprite.Blank(name);
        return part;
    }
}
