/*
 * Channels for DebugHelper; a member's name is printed as the bracketed prefix of its messages.
 */
namespace UnityEngine
{
    /// <summary>
    /// The game's debug log channels.
    /// </summary>
    public enum DebugName
    {
        BlockMover,
        BlockStates,
        ChipDestroying,
        ChipStates,
        Facebook,
        FieldObjectAnimation,
        Leaderboard,
        LevelTargets,
        MUBoosters,
        MapTutorials,
        ObjectGenerator,
        SUBooster,
        SessionAssistant,
        Sound
    }
}
