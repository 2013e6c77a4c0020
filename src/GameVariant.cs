using UnityEngine;

/// <summary>
/// The settings of this build of the game.
/// </summary>
public class GameVariant : MonoBehaviour
{
    public static GameVariant main;

    public bool InfinityLife;
    public AssetsPathType AssetsBundlesType = AssetsPathType.Local;

    void Awake()
    {
        main = this;
    }
}
