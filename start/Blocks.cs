// The field's blocks (the mole with its layers, each crushed with a sparkle, that flies to its
// goal, the stone, the shell that opens for a few swaps, the bubble that goes by itself, the ghost
// that moves on) and the chip that fades after a few swaps.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildBlocks(ContentAssistant content, PoolManager pools, AudioAssistant audio)
    {
        // Both clips are 0.2 s long. Every BlockLayer plays "BlockHit", while the shell's open
        // state plays "BlockCrush".
        foreach (var sound in new[] { "BlockHit", "BlockCrush" })
            audio.sounds.Add(AudioClip.Create(sound, 0.2f));

        var mole = BlockPrefab<Block>("Mole", 3, true);
        var sparkle = Sparkle();
        // The pool keeps two sparkles, and every layer of the mole uses this same sparkle as its
        // crush prefab.
        pools.Pools.Add(new PoolManager.PoolPart { Prefab = sparkle, ObjectCount = 2, AutoCreateTag = PoolManager.PoolType.Game });
        var layers = new BlockStateDefault[3];
        for (int i = 0; i < 3; i++)
        {
            // Layers are named top down: i = 0 gives "Layer3" with sprite "Mole3", and i = 2 gives
            // "Layer1" with "Mole1".
            layers[i] = BlockLayer(mole, "Layer" + (3 - i), "Mole" + (3 - i));
            layers[i].CrushPrefab = sparkle.gameObject;
        }
        // The chain runs layers[0] → layers[1] → layers[2]. The third layer destroys the block and
        // sends it to the target panel with "1", so three hits remove a mole.
        layers[0].StateChanged.AddPersistentListener(layers[0], "HitAndNextState", layers[1]);
        layers[1].StateChanged.AddPersistentListener(layers[1], "HitAndNextState", layers[2]);
        layers[2].StateChanged.AddPersistentListener(layers[2], "DestroyBlockAndGoToTargetPanel", "1");
        // The States array lists all three layers in hit order.
        mole.GetComponent<BlockStateController>().States = layers;
        content.prefabs.Add(mole);
        pools.Pools.Add(new PoolManager.PoolPart { Prefab = MoleFlyer(), ObjectCount = 2, AutoCreateTag = PoolManager.PoolType.Game });

        // The stone has a single layer that destroys the block on its first change. The
        // achievement component tags the destroyed content with "Stone".
        var stone = BlockPrefab<Block>("Stone", 1, true);
        var crush = BlockLayer(stone, "Layer1", "Stone");
        crush.StateChanged.AddPersistentListener(crush, "DestroyBlock");
        stone.GetComponent<BlockStateController>().States = new BlockStateBase[] { crush };
        stone.AddComponent<AchievParamDestroySlotContent>().TypeAddition = "Stone";
        content.prefabs.Add(stone);

        var shell = BlockPrefab<Block>("Shell", 1, true);
        var closed = BlockLayer(shell, "Closed", "ShellClosed");
        // The open state is a BlockStatePause made with Node instead of BlockLayer, so it gets no
        // sprite. It uses InitAnimation "Open".
        var open = Node<BlockStatePause>(shell.transform, "Open");
        open.StepsForPause = 2;
        open.InitAnimation = "Open";
        open.StateAnimation = "Hit";
        open.StateSound = "BlockCrush";
        // The closed state hits and moves to open. Open is destroyed on its own change, or returns
        // to closed through ReturnEvent. States lists only closed, so open is reached only through
        // this listener.
        closed.StateChanged.AddPersistentListener(closed, "HitAndNextState", open);
        open.StateChanged.AddPersistentListener(open, "DestroyBlock");
        open.ReturnEvent.AddPersistentListener(open, "ReturnToState", closed);
        shell.GetComponent<BlockStateController>().States = new BlockStateBase[] { closed };
        content.prefabs.Add(shell);

        // The bubble is not crushed by a near slot. It bursts on its one state change, or destroys
        // itself through HandleSwap on every step once StepsToDestruction = 3 is reached.
        var bubble = BlockPrefab<Block>("Bubble", 1, false);
        var burst = BlockLayer(bubble, "Layer1", "Bubble");
        burst.StateChanged.AddPersistentListener(burst, "DestroyBlock");
        bubble.GetComponent<BlockStateController>().States = new BlockStateBase[] { burst };
        var destructor = bubble.AddComponent<BlockSelfDestructor>();
        destructor.StepsToDestruction = 3;
        bubble.AddComponent<SwapListener>().EveryStepEvent.AddPersistentListener(destructor, "HandleSwap");
        content.prefabs.Add(bubble);

        var ghost = BlockPrefab<Block>("Ghost", 1, false);
        // The ghost can hold a chip. On every step it moves through BlockMovingTeleport, playing
        // "Vanish" and then "Appear".
        ghost.GetComponent<Block>().CanItContainChip = true;
        var fade = BlockLayer(ghost, "Layer1", "Ghost");
        fade.StateChanged.AddPersistentListener(fade, "DestroyBlock");
        ghost.GetComponent<BlockStateController>().States = new BlockStateBase[] { fade };
        var mover = ghost.AddComponent<BlockMovingTeleport>();
        mover.StartAnimation = "Vanish";
        mover.EndAnimation = "Appear";
        // The ignore list holds all five block names, including "Ghost" itself.
        ghost.GetComponent<TargetSelectorBase>().SearchSettings.IgnoreList.AddRange(new[] { "Ghost", "Mole", "Stone", "Shell", "Bubble" });
        ghost.AddComponent<SwapListener>().EveryStepEvent.AddPersistentListener(mover, "Move");
        content.prefabs.Add(ghost);

        var fading = ChipPrefab<SimpleChip>("FadingChip");
        var fades = fading.AddComponent<ChipSelfDestructor>();
        // The fading chip has StepsToDestruction = 2 and gets HandleSwap on every step, the same
        // way the bubble does.
        fades.StepsToDestruction = 2;
        fading.AddComponent<SwapListener>().EveryStepEvent.AddPersistentListener(fades, "HandleSwap");
        content.prefabs.Add(fading);
    }

    /// <summary>
    /// Every block gets the same five 0.2 s clips, whether it uses them or not. The sprite name is
    /// the prefab name; for example, "Mole" gets sprite "Mole".
    /// </summary>
    static GameObject BlockPrefab<T>(string name, int levels, bool nearCrush) where T : BlockBase
    {
        var prefab = GameObject.CreatePrefab(name);
        prefab.AddComponent<SpriteRenderer>().sprite = Sprite.Blank(name);
        var animation = prefab.AddComponent<FieldObjectAnimation>();
        foreach (var clip in new[] { "Hit", "Destroy", "Open", "Vanish", "Appear" })
            animation.ClipsSerialized.Add(new Clip { name = clip, clip = new AnimationClip(clip, 0.2f) });
        var block = prefab.AddComponent<T>();
        block.Levels = levels;
        block.CanBeCrushedByNearSlot = nearCrush;
        return prefab;
    }

    static BlockStateDefault BlockLayer(GameObject block, string name, string sprite)
    {
        // The layer is a child node named after the layer. Its sprite comes from the separate
        // sprite name, and it always uses the "BlockHit" sound and the "Hit" animation.
        var layer = Node<BlockStateDefault>(block.transform, name);
        layer.BlockSprite = Sprite.Blank(sprite);
        layer.InitAnimation = "";
        layer.StateSound = "BlockHit";
        layer.StateAnimation = "Hit";
        return layer;
    }

    // The crush effect of a mole's layer, back in the pool after its lifetime.
    static PoolObject Sparkle()
    {
        var prefab = GameObject.CreatePrefab("Sparkle");
        prefab.AddComponent<SpriteRenderer>().sprite = Sprite.Blank("sparkle");
        var item = prefab.AddComponent<PoolObject>();
        // Lifetime is 1 s.
        item.Lifetime = 1f;
        return item;
    }

    static PoolObject MoleFlyer()
    {
        // The prefab is a UI object named "MoleUI" with the fly trail. As a target flyer it
        // changes the Mole target by 1.
        var prefab = FlyTrail(GameObject.CreatePrefab("MoleUI", true));
        prefab.AddComponent<Image>().sprite = Sprite.Blank("Mole");
        var flyer = prefab.AddComponent<FieldObjectUIFlyer>();
        flyer.isTarget = true;
        flyer.ChangeValue = 1;
        flyer.TargetType = GameCoreLogic.Model.Levels.FieldTarget.Mole;
        // Min and max are both 1, so the speed is fixed.
        flyer.speedRange = new Vector2(1f, 1f);
        return prefab.AddComponent<PoolObject>();
    }
}
