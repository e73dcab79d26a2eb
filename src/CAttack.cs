using UnityEngine;
using System.Collections;

// The melee attack of the generic enemies: the enemy plays its attack, the hero in reach takes the
// configured damage, sometimes a critical one, and the attack waits its time before the next. The spider,
// the big enemies and the fat zombie attack in their own subclasses.
public class CAttack
{
	protected CEnemyGeneric _hEnemy;
	protected CEnemyGenericSpider _hEnemyC;

	public CAttack(CEnemyGeneric hEnemy)
	{
		_hEnemy = hEnemy;
	}

	public CAttack(CEnemyGenericSpider hEnemy)
	{
		_hEnemyC = hEnemy;
	}

	protected CAttack()
	{
	}

	public virtual void makeAttack(GameObject target)
	{
		strike(target, CEnemyManager.ENEMY_STATE.ST_ATTACK1);
	}

	public virtual IEnumerator makeAttack2(GameObject target)
	{
		strike(target, CEnemyManager.ENEMY_STATE.ST_ATTACK2);
		yield return null;
	}

	public virtual void makeAttack3(GameObject target)
	{
		strike(target, CEnemyManager.ENEMY_STATE.ST_ATTACK3);
	}

	public virtual void makeSpecialAttack(GameObject target)
	{
		strike(target, CEnemyManager.ENEMY_STATE.ST_ATTACK2);
	}

	// The state comes first: it plays the clip only while the attack time is spent.
	protected void strike(GameObject target, CEnemyManager.ENEMY_STATE state)
	{
		_hEnemy.setState(state);
		_hEnemy.fNextAttackTime = _hEnemy.fBetweenAttackTime;

		CHero hero = target.GetComponent<CHero>();
		if (hero == null) return;

		CLevelManager.STRENEMYCONFIG conf = _hEnemy.strEnemyConfig;
		int iDamage = conf.iDamage;
		if (Random.Range(0f, 1f) < conf.fCriticalChance)
		{
			iDamage += (int)(conf.iDamage * Random.Range(conf.fCriticalDamageMin, conf.fCriticalDamageMax));
			_hEnemy.hEventHeroReceiveDamage.bCriticalDamage = true;
		}
		else
		{
			_hEnemy.hEventHeroReceiveDamage.bCriticalDamage = false;
		}
		hero.onDamage(-iDamage, _hEnemy.gameObject);

		_hEnemy.hEventHeroReceiveDamage.fTime = Time.time;
		_hEnemy.hEventHeroReceiveDamage.goOwner = _hEnemy.gameObject;
		_hEnemy.hEventHeroReceiveDamage.goHero = target;
		_hEnemy.hEventHeroReceiveDamage.iDamage = iDamage;
		_hEnemy.eventManager.newEvent(_hEnemy.hEventHeroReceiveDamage, true);
	}
}
