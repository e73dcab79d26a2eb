using UnityEngine;

// The timed status effects that characters take. Enemies keep 12 slots and index FREEZE (6) and
// FLAMETHROWER (7) directly, so the effects that reach enemies stay below 12.
public class CStatusEfectManager
{
	public enum STATUS_EFFECT
	{
		STATUS_NULL = 0,
		STATUS_EFFECT_DRUNK,
		STATUS_EFFECT_DEATH,
		STATUS_EFFECT_BIG,
		STATUS_EFFECT_SMALL,
		STATUS_EFFECT_SPEED,
		STATUS_EFFECT_FREEZE = 6,
		STATUS_EFFECT_FLAMETHROWER = 7,
		STATUS_EFFECT_LIGHTNINGWAVE,
		STATUS_EFFECT_DOT,
		STATUS_EFFECT_JUMP,
		STATUS_EFFECT_DOUBLE_JUMP,
		STATUS_EFFECT_ODIN,
		STATUS_EFFECT_TOTAL
	}

	public struct STRSTATUSEFFECT
	{
		public float fCurrentTime;
	}
}
