using UnityEngine;
using System.Xml;
using System.Globalization;

// The fat zombie blows itself up: its attack starts the Inmolation, after which the enemy hurts everything
// within the damage radius read from its behavior node.
public class CAttackFatZombie : CAttack
{
	public CAttackFatZombie(CEnemyGeneric hEnemy, XmlNode behavior) : base(hEnemy)
	{
		hEnemy._fDamageRadiusFat = float.Parse(behavior.SelectSingleNode("damageRadius").InnerText, CultureInfo.InvariantCulture);
		hEnemy._fDamageDurationFat = float.Parse(behavior.SelectSingleNode("damageDuration").InnerText, CultureInfo.InvariantCulture);
	}

	public override void makeAttack(GameObject target)
	{
		_hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_ATTACK1);
		_hEnemy.fNextAttackTime = _hEnemy.fBetweenAttackTime;
	}

	public override void makeSpecialAttack(GameObject target)
	{
		makeAttack(target);
	}
}
