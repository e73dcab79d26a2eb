/*
 * Runs a spider's explosive attack. Each call triggers _hEnemyC.chargeExplosion, then checks with
 * a physics sphere around the spider whether the target's CHero lies within radiusExplosion. If it
 * does, it deals damage with a possible critical bonus and raises the hero-damage event.
 * makeSpecialAttack reuses the same path.
 */
using UnityEngine;
using System;
using System.Collections;

public class CAttackSpider : CAttack
{

	CEventBlast _hEventBlast;
	bool atRange, charge = true;

	public CAttackSpider (CEnemyGenericSpider hEnemy, System.Xml.XmlNode behavior) : base(hEnemy){
		
	}

	

	public override void makeAttack(GameObject target)
	{
			
			_hEnemyC.chargeExplosion();
			CHero goalHero = target.GetComponent<CHero>();		
			float explosionRadius = _hEnemyC.radiusExplosion;
			// Only colliders inside the sphere are returned, so a target outside radiusExplosion
			// leaves atRange false and takes no damage.
			Collider[] hitColliders = Physics.OverlapSphere(_hEnemyC.gameObject.transform.position, explosionRadius);


			foreach (Collider hit in hitColliders){

				CHero hHero = hit.GetComponent<CHero>();
				
				// Compares against the target's own CHero, so other heroes caught in the blast are
				// ignored.
				if (hHero != null && hHero == goalHero){
					atRange=true;
				}   
			}
			
			if (goalHero && atRange)
			{
				int iDmg = _hEnemyC.strEnemyConfig.iDamage;
				if(UnityEngine.Random.Range(0f,1f)<_hEnemyC.strEnemyConfig.fCriticalChance)
				{
					// The bonus is truncated to an int, for example iDamage 10 with a roll of 1.25
					// gives 10 + 12 = 22.
					iDmg += (int) (_hEnemyC.strEnemyConfig.iDamage*UnityEngine.Random.Range(_hEnemyC.strEnemyConfig.fCriticalDamageMin,_hEnemyC.strEnemyConfig.fCriticalDamageMax));
					_hEnemyC.hEventHeroReceiveDamage.bCriticalDamage = true;

				}else
				{
					_hEnemyC.hEventHeroReceiveDamage.bCriticalDamage = false;
				}
				// Damage goes in negated, and the shared event object is filled only after
				// onDamage and then published with the final damage and critical flag.
				goalHero.onDamage(-iDmg,this._hEnemyC.gameObject);
				_hEnemyC.hEventHeroReceiveDamage.fTime = Time.time;
				_hEnemyC.hEventHeroReceiveDamage.goOwner = this._hEnemyC.gameObject;
				_hEnemyC.hEventHeroReceiveDamage.goHero = target;
				_hEnemyC.hEventHeroReceiveDamage.iDamage = iDmg;
				_hEnemyC.eventManager.newEvent(_hEnemyC.hEventHeroReceiveDamage, true);
			}
		// Cleared on every call, hit or not, so a result never carries into the next attack.
		atRange=false;
	}

	public override System.Collections.IEnumerator makeAttack2(GameObject target){
		yield return new WaitForSeconds(0f);
	}

	public override void makeAttack3(GameObject target){
	}

	public override void makeSpecialAttack(GameObject target){
		makeAttack (target);
	}

}
