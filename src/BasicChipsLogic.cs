/*
 * Empty abstract layers over AChipBase for bombs, real bombs with a gravity-pause delay, and
 * birds, so chip kinds can be told apart by type.
 */
using MEC;
using UnityEngine;

// IBomb ==================================================
public abstract class IBomb : AChipBase
{
}

// IRealBomb ==================================================
public abstract class IRealBomb : IBomb
{
	public float PauseGravityDelay = 0;
}

// IBird ============================================
public abstract class IBird : IBomb
{
}
