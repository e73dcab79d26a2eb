/*
 * Deals damage through Unity trigger contacts, only while the attack flag set through setActtack
 * is on. For an enemy it may add a random critical bonus, passes the damage as a negative value,
 * credits the hero when the hit kills, and broadcasts one reused damage event; rocks take plain
 * base damage.
 */
using UnityEngine;

public class CWeaponOdin : MonoBehaviour {

	public int iDamage;
	public float fCriticalDamageMin;
	public float fCriticalDamageMax;
	public float fCriticalChance;
	
	/// <summary>
	/// Gates only enemy damage; rocks are still hit whenever attacking is on.
	/// </summary>
	private bool _bCauseDamage;

	private CHero _hHero;
	private bool _bAttack;
	private CEventEnemyReceiveDamage _hEventEnemyReceiveDamage;
	private CEventManager _hEventManager;
	
	// Use this for initialization
	void Awake ()
	{
		_hEventManager = CGameManager.instanceEventManager();
		// One event instance serves every hit, its fields overwritten before each broadcast.
		_hEventEnemyReceiveDamage = new CEventEnemyReceiveDamage();
	}
	
	// Update is called once per frame
	void Update () {
	}
		
	void OnTriggerEnter(Collider collider1)
	{
		if(!_bAttack)
		{
			return;
		}
		CEnemy enemy = collider1.GetComponent<CEnemy>();
		
		COdinRock odinRock = collider1.GetComponent<COdinRock>();

		if(enemy != null)
		{
			_hEventEnemyReceiveDamage.goEnemy = collider1.gameObject;

			if(_bCauseDamage)
			{
				int iBasicDamage = iDamage;
				
				if(Random.Range(0f, 1f) < fCriticalChance)
				{
					// The bonus scales base damage and is truncated: iDamage 10 with a roll of
					// 0.55 adds 5, giving 15.
					iBasicDamage += (int)(iDamage * Random.Range(fCriticalDamageMin, fCriticalDamageMax));
					
					_hEventEnemyReceiveDamage.bCriticalDamage = true;
				}
				else
				{
					_hEventEnemyReceiveDamage.bCriticalDamage = false;
				}
				

				// A true return from onDamage counts the hit as a kill.
				if(enemy.onDamage(-iBasicDamage, _hHero.gameObject))
				{
					if(_hHero)
					{
						_hHero.addEnemyKilled (1, enemy.transform, enemy.iMaxLife);
					}
				}

				_hEventEnemyReceiveDamage.iDamage = iBasicDamage;

				_hEventManager.newEvent(_hEventEnemyReceiveDamage, true);
			}			
		}		
		
		if(odinRock != null)
			odinRock.onDamage (-iDamage, _hHero.gameObject);
	}
	
	public void setHero(CHero hHero)
	{
		_hHero = hHero;
	}

	public void setActtack(bool bAttack)
	{
		_bAttack = bAttack;
	}
	
	public void setCauseDamage(bool bCauseDamage)
	{
		_bCauseDamage = bCauseDamage;
	}
}
