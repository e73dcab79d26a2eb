/*
 * Deals damage to a hero that enters this trigger, rolling for a critical hit from the grandparent
 * enemy's config and then publishing a damage event through that enemy's event manager.
 */
using UnityEngine;

public class CShovel : MonoBehaviour {

	CEnemyGenericBig _hEnemy;
	public GameObject goShovel;
	// Use this for initialization
	void Awake () {
		// Requires the enemy component on the grandparent transform.
		_hEnemy = transform.parent.parent.GetComponent<CEnemyGenericBig>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter( Collider c ){
		if( c.transform.tag == "hero" ){
			int iDamage = _hEnemy.strEnemyConfig.iDamage;
			
			if( Random.Range( 0.0f, 1.0f ) < _hEnemy.strEnemyConfig.fCriticalChance  ){
				// The critical bonus is base damage times a random multiplier, truncated: base 10
				// with multiplier 1.55 gives 10 + 15 = 25.
				iDamage += (int)( (float)_hEnemy.strEnemyConfig.iDamage  * Random.Range( _hEnemy.strEnemyConfig.fCriticalDamageMin, _hEnemy.strEnemyConfig.fCriticalDamageMax ) );

				_hEnemy.hEventHeroReceiveDamage.bCriticalDamage = true;
			}else{
				_hEnemy.hEventHeroReceiveDamage.bCriticalDamage = false;
			}
			
			
			// Damage is passed as a negative amount.
			c.transform.GetComponent<CHero>().onDamage( -iDamage, _hEnemy.gameObject  );

			// The enemy's single event object is refilled on every hit before it is posted.
			_hEnemy.hEventHeroReceiveDamage.fTime = Time.time;
			_hEnemy.hEventHeroReceiveDamage.goOwner = _hEnemy.gameObject;
			_hEnemy.hEventHeroReceiveDamage.goHero = c.gameObject;
			_hEnemy.hEventHeroReceiveDamage.iDamage = iDamage;
			_hEnemy.eventManager.newEvent( _hEnemy.hEventHeroReceiveDamage, true );	
		}
	}
}
