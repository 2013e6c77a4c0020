/*
 * Serves the fixed numbers 1 to 10 through a static Instance set in Awake.
 */
using UnityEngine;

public class ListBank : MonoBehaviour
{
    int[] contents = {1,2,3,4,5,6,7,8,9,10};

    public static ListBank Instance;

    void Awake()
    {
        Instance = this;
    }

    public string getListContent(int index)
    {
        // A zero-based index outside 0 to 9 throws.
        return contents[index].ToString();
    }

    public int getListLength()
    {
        return contents.Length;
    }
}
