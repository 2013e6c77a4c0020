/*
 * Holds the open achievement tab index, kept across controller enables.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievPageCommonParams : MonoBehaviour
{
    public int currentPage { get; set; }
}
