/*
 * Abstract base that characters implement to take timed status effects, report active effects and
 * handle damage from another object.
 */
using UnityEngine;

public abstract class CCharacter : MonoBehaviour
{
	
	public abstract void addStatusEffect (CStatusEfectManager.STATUS_EFFECT statusEffect, float fTime);

	public abstract bool isStatusEffectActivate (CStatusEfectManager.STATUS_EFFECT statusEffect);

	public abstract bool onDamage(int iDamage, GameObject goOther);
}
