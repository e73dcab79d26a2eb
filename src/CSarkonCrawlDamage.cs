/*
 * Deals Sarkon's contact damage to a hero entering this trigger, using the CEnemySarkon found on a
 * parent. The amount comes from the melee table while Sarkon is in STATE_MELEE_ATTACK and from the
 * angry table otherwise, indexed by its current anger level. A zero entry deals nothing and sends
 * no event.
 */
using UnityEngine;

public class CSarkonCrawlDamage : MonoBehaviour 
{
	private CHero _hHero;
	private CEnemySarkon _hSarkon;
	private CEventHeroReceiveDamage _hHeroReceiveDamage;
	private CEventManager _hEventManager;

	private void Awake()
	{
		_hHeroReceiveDamage = new CEventHeroReceiveDamage();
		_hEventManager = CGameManager.instanceEventManager();
	}
	
	private void Start() 
	{
		_hSarkon = transform.GetComponentInParent<CEnemySarkon>();
	}

	private void OnTriggerEnter(Collider c)
	{
		if(c.CompareTag("hero"))
		{
			_hHero = c.gameObject.GetComponent<CHero>();

			if(_hHero)
			{
				int iDamage = 0;
				if(_hSarkon.getState() == CEnemySarkon.SARKON_STATE.STATE_MELEE_ATTACK)
				{
					iDamage = _hSarkon.viDamageMeleeAttack[_hSarkon.getCurrentAngry()];
				}else{
					iDamage = _hSarkon.viDamageAngryAttack[_hSarkon.getCurrentAngry()];
				}

				if(iDamage != 0)
				{
					_hHero.onDamage(-iDamage, gameObject);

					_hHeroReceiveDamage.fTime = Time.time;
					_hHeroReceiveDamage.goOwner = gameObject;
					_hHeroReceiveDamage.goHero = _hHero.gameObject;
					_hHeroReceiveDamage.iDamage = iDamage;
					_hEventManager.newEvent(_hHeroReceiveDamage, true);
				}
			}
		}
	}
}
