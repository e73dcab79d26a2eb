using UnityEngine;
using System.Collections;
using System.Xml;

// The three attacks of the big enemies, with the values that CBehaviorBig copies onto the enemy from the
// behavior node: 1 swings the mace, whose collider hurts the hero it touches; 2 strikes the ground and hurts
// everyone within its range; 3 hits the target from afar. Each waits its own time before the next.
public class CAttackBig : CAttack
{
	private const float STRIKE_DELAY = 0.5f;

	private CEnemyGenericBig _hEnemyBig;

	public CAttackBig(CEnemyGenericBig hEnemy, XmlNode behavior)
	{
		_hEnemyBig = hEnemy;
	}

	public override void makeAttack(GameObject target)
	{
		_hEnemyBig.setState(CEnemyManager.ENEMY_STATE.ST_ATTACK1);
		_hEnemyBig.colliderMace.enabled = true;
		_hEnemyBig.fNextAttackTime = _hEnemyBig.fBetweenAttackTime;
	}

	public override IEnumerator makeAttack2(GameObject target)
	{
		_hEnemyBig.fNextAttackTime2 = Random.Range(_hEnemyBig._fTimeMinBetweenAttack2, _hEnemyBig._fTimeMaxBetweenAttack2);
		_hEnemyBig.setState(CEnemyManager.ENEMY_STATE.ST_ATTACK2);
		yield return new WaitForSeconds(STRIKE_DELAY);
		if (!_hEnemyBig.isAlive()) yield break;
		CUtil.playParticles(_hEnemyBig.goParticlesAttack2, _hEnemyBig.transform.position);
		_hEnemyBig.heroManager.addDamageAllHeroesInArea(_hEnemyBig.transform.position, _hEnemyBig.fRangeAttack2, (int)_hEnemyBig.fDamageAttack2, _hEnemyBig.gameObject, Vector3.zero);
	}

	public override void makeAttack3(GameObject target)
	{
		_hEnemyBig.fNextAttackTime3 = Random.Range(_hEnemyBig._fTimeMinBetweenAttack3, _hEnemyBig._fTimeMaxBetweenAttack3);
		_hEnemyBig.setState(CEnemyManager.ENEMY_STATE.ST_ATTACK3);
		CUtil.playParticles(_hEnemyBig.goParticlesAttack3, target.transform.position);
		CHero hero = target.GetComponent<CHero>();
		if (hero != null) hero.onDamage(-(int)_hEnemyBig.fDamageAttack3, _hEnemyBig.gameObject);
	}

	public override void makeSpecialAttack(GameObject target)
	{
		makeAttack(target);
	}
}
