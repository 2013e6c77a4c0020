/*
 * Stores one inspector-editable bool flag, true by default; it has no behaviour of its own.
 */
using UnityEngine;

public class ObjectActiveValue : MonoBehaviour
{
	public bool ActiveValue = true;
}
