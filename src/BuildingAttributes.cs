using UnityEngine;

/// <summary>
/// A building's entry in a collection: under the collection's key (e.g. "CollectionCommon") the
/// item it belongs to (buildKey, shared by buildings that are one item) and its kind.
/// </summary>
public class BuildingAttributes : MonoBehaviour
{
    public string collectionKey = "CollectionCommon";
    public string buildKey;
    public BuildingType buildType;
}
