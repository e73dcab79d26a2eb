/*
 * Defines message objects that each carry one game event from a sender to whoever reads it. A
 * shared base holds the event kind and a time. Every subclass fixes that kind in its constructor,
 * so a reader can switch on type and cast to the matching subclass to read its fields. All other
 * fields are public and stay at their defaults until the sender fills them after construction.
 */
using UnityEngine;

/// <summary>
/// Only subclass constructors set type, so a bare base instance keeps the enum's default value.
/// fTime is never set here and stays 0 unless the sender assigns it.
/// </summary>
public class CEventVAMPIRE {
	public CEventManager.EVENT_TYPE type;
	public float fTime;
}

public class CEventPickupItem : CEventVAMPIRE {
	public GameObject goItem;
	public GameObject goHero;
	public CEventPickupItem() { type=CEventManager.EVENT_TYPE.TYPE_PICKUP_ITEM; }
}

public class CEventPickupReward : CEventVAMPIRE {
	public GameObject goReward;
	public GameObject goHero;
	public CEventPickupReward() { type=CEventManager.EVENT_TYPE.TYPE_PICKUP_REWARD; }
}

public class CEventPickupCrystal : CEventVAMPIRE {
	public GameObject goCrystal;
	public GameObject goHero;
	public CEventPickupCrystal() { type=CEventManager.EVENT_TYPE.TYPE_PICKUP_CRYSTAL; }
}

public class CEventHeroReceiveDamage : CEventVAMPIRE {
	public GameObject goOwner;
	public GameObject goHero;
	public bool bCriticalDamage;
	public int iDamage;
	public CEventHeroReceiveDamage() { type=CEventManager.EVENT_TYPE.TYPE_HERO_RECEIVE_DAMAGE; }
}

public class CEventEnemyReceiveDamage : CEventVAMPIRE {
	public GameObject goEnemy;
	public GameObject goHero;
	public bool bCriticalDamage;
	public int iDamage;
	public CEventEnemyReceiveDamage() { type=CEventManager.EVENT_TYPE.TYPE_ENEMY_RECEIVE_DAMAGE; }
}

public class CEventDecorationReceiveDamage : CEventVAMPIRE {
	public GameObject goDecoration;
	public GameObject goHero;
	public bool bCriticalDamage;
	public int iDamage;
	public CEventDecorationReceiveDamage() { type=CEventManager.EVENT_TYPE.TYPE_DECORATION_RECEIVE_DAMAGE; }
}

public class CEventShoot : CEventVAMPIRE {
	public CBullet hBullet;
	public Vector3 vDirOwner;
	public Vector3 vPosOwner;
	public CEventShoot() { type=CEventManager.EVENT_TYPE.TYPE_SHOOT; }
}

/// <summary>
/// Carries the same fields as CEventShoot plus bCauseDamage.
/// </summary>
public class CEventCreateBullet : CEventVAMPIRE {
	public CBullet hBullet;
	public bool bCauseDamage;
	public Vector3 vDirOwner;
	public Vector3 vPosOwner;
	public CEventCreateBullet() { type=CEventManager.EVENT_TYPE.TYPE_CREATE_BULLET; }
}

public class CEventBlast : CEventVAMPIRE {
	public CBlast.BLAST_TYPE blastType;
	public GameObject goOwner;
	public Vector3 vPos;
	public Vector3 vDir;
	public int iDamage;
	public float fDamageRadius;
	public float fDuration;
	public float fCriticalDamageMin;
	public float fCriticalDamageMax;
	public float fCriticalChance;
	/// <summary>
	/// Like every bool here, bCauseDamage is false unless the sender sets it, so a blast built
	/// without it carries false.
	/// </summary>
	public bool bCauseDamage;
	public CEventBlast() { type=CEventManager.EVENT_TYPE.TYPE_BLAST; }
}

public class CEventSpawnHero : CEventVAMPIRE {
	public Vector3 vPosHero;
	public CHeroManager.HERO_COLORS heroColor;
	public CHeroManager.HERO_TYPES heroType;
	public CEventSpawnHero() { type=CEventManager.EVENT_TYPE.TYPE_SPAWN_HERO; }
}

public class CEventStatusEffect : CEventVAMPIRE {
	public GameObject goOriginator;
	public GameObject goTarget;
	public CStatusEfectManager.STATUS_EFFECT statusEffect;
	/// <summary>
	/// fDuration is 0 until the sender assigns it after construction.
	/// </summary>
	public float fDuration;

	public CEventStatusEffect() { type=CEventManager.EVENT_TYPE.TYPE_STATUS_EFFECT; }
}
