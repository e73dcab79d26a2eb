/*
 * Handles game events by their type tag. newEvent casts each event to its concrete class and
 * applies its effect through the hero, the level manager, the enemy manager, the profile and the
 * HUD. Item pickups make up most of it: each item type maps to a status effect, a weapon, a
 * shield, a life or time change, an enemy-wide effect or a support, and bumps a pickup counter on
 * the hero. Reward pickups add a random coin or ammo amount from the level's reward configuration,
 * while bullet, blast and status-effect events are passed on. Awake must run before newEvent
 * because it fetches every collaborator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CEventManager : MonoBehaviour {
  /// <summary>
  /// newEvent chooses its case by this tag, so it must match the event's runtime class: each case
  /// casts hEvent to that class, and a mismatch throws InvalidCastException. TYPE_SHOOT and
  /// TYPE_SPAWN_HERO have no case there and pass through with no effect.
  /// </summary>
  public enum EVENT_TYPE {
    TYPE_PICKUP_ITEM, 
    TYPE_PICKUP_REWARD,
    TYPE_PICKUP_CRYSTAL,
    TYPE_HERO_RECEIVE_DAMAGE,
    TYPE_ENEMY_RECEIVE_DAMAGE, 
    TYPE_DECORATION_RECEIVE_DAMAGE,
    TYPE_SHOOT, 
    TYPE_CREATE_BULLET,
    TYPE_SPAWN_HERO,
    TYPE_STATUS_EFFECT,
    TYPE_BLAST,
    TYPE_MAX
  }

  private CLevelManager _levelManager;
  private CEnemyManager _hEnemyManager;
  private CItemManager _hItemManager;
  private CHud _goHud;
  private CProfile _goProfile;
  private CHud _hHud;
  /// <summary>
  /// Ammo added by every TYPE_SHOOT1 to TYPE_SHOOT15 pickup, unless the profile reports ammo of -1.
  /// </summary>
  private int _iAddAmmo = 15;


	// Use this for initialization
	void Awake () {
		// Every reference is looked up once, here, and newEvent assumes they all exist.
		// GameObject.Find needs objects named Hud and Profile in the scene, because it returns
		// null otherwise and calling GetComponent on that throws.
		_levelManager = CGameManager.instanceLevelManager();
    _hEnemyManager = CGameManager.instanceEnemyManager();
    _hItemManager = CGameManager.instanceItemManager();
    _goHud = GameObject.Find("Hud").GetComponent<CHud>();
    _goProfile = GameObject.Find("Profile").GetComponent<CProfile>();
    _hHud = GameObject.Find("Hud").GetComponent<CHud>();
  }
	
  /// <summary>
  /// Applies one event at once. The outer switch selects by hEvent.type, and the inner ones select
  /// by the item or reward type read from the picked-up object.
  /// </summary>
  public void newEvent(CEventVAMPIRE hEvent,bool bReplicable) {
    switch(hEvent.type) {
      case CEventManager.EVENT_TYPE.TYPE_PICKUP_ITEM:
        CEventPickupItem hPickupItem = (CEventPickupItem)hEvent;
        CItem hItem = hPickupItem.goItem.GetComponent<CItem>();
        CHero pHero;
        // The hero is fetched by component name string. The same hero GameObject is passed on
        // below as the source for supports and enemy-wide effects.
        pHero = (CHero)hPickupItem.goHero.GetComponent("CHero");
        
        // An item type with no case here breaks out with no effect and no pickup counted.
        switch(hItem.getType()) {
				  case CItemManager.ITEM_TYPE.TYPE_POTION:
            // Timed effects pass their duration to addStatusEffect: the potion lasts 8.0 and most
            // others 15.0. Potion, death, growup, growdown and speed call setHeroRender(true)
            // before adding the effect.
            pHero.setHeroRender(true);
						pHero.addStatusEffect(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DRUNK, 8.0f);
						pHero.addItemPicked(1);
						break;

          case CItemManager.ITEM_TYPE.TYPE_DEATH: 
            pHero.setHeroRender (true);
						pHero.addStatusEffect(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DEATH, 15.0f);
						pHero.addItemPicked(1);
						break;

					case CItemManager.ITEM_TYPE.TYPE_GROWUP: 
						pHero.setHeroRender (true);
						pHero.addStatusEffect(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_BIG, 15.0f);
						pHero.addItemPicked (1);
						break;

					case CItemManager.ITEM_TYPE.TYPE_GROWDOWN: 
						pHero.setHeroRender (true);
						pHero.addStatusEffect(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_SMALL, 15.0f);
						pHero.addItemPicked (1);
						break;

					case CItemManager.ITEM_TYPE.TYPE_HEART: 
						// HUD animations are started by coroutine name on the CHud component and
						// are skipped if none was found. The gameplay effect runs either way.
						if (_hHud != null) {
							_hHud.StartCoroutine ("itemHeart1");
						}
						// Restores a fifth of max life, so a max of 100 gives 20. TYPE_HEART2
						// below restores the full max.
						pHero.addLife(pHero.getMaxLife()/5);
						pHero.addItemPicked (1);
						break;

					case CItemManager.ITEM_TYPE.TYPE_HEART2: 
						if (_hHud != null) {
							_hHud.StartCoroutine ("itemHeart2");
						}
						pHero.addLife(pHero.getMaxLife());
						pHero.addItemPicked (1);
						break;

					case CItemManager.ITEM_TYPE.TYPE_SPEED: 
						if (_hHud != null) {
							_hHud.StartCoroutine ("itemSpeedUp");
						}
			
						pHero.setHeroRender (true);
						pHero.addStatusEffect(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_SPEED, 15.0f);
						pHero.addItemPicked (1);
						break;

					case CItemManager.ITEM_TYPE.TYPE_SKELETON: 
						// Negates the heart-life value for the current difficulty, so a table
						// entry of 20 removes 20 life. The same negated value is logged.
						pHero.addLife(-CItemManager.viHeartLife[CProfile.config.difficulty]);	

						Debug.Log(-CItemManager.viHeartLife[CProfile.config.difficulty]);
						pHero.addItemPicked (1);
						break;

					case CItemManager.ITEM_TYPE.TYPE_SHOOT1: 
						// Every TYPE_SHOOT case follows one pattern: set the primary weapon, set a
						// trigger or call deactivateTrigger, count a weapon pickup, add ammo, then
						// refresh the ammo label. Only SHOOT5, SHOOT12 and SHOOT13 set a trigger
						// (freezer, flamethrower and lightning wave).
						pHero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT1);
            // SHOOT1 to SHOOT7 pass their own number as the flash color. SHOOT12 and SHOOT13 reuse
            // 5, and SHOOT8 to SHOOT11, SHOOT14 and SHOOT15 set none.
            pHero.SelectWeaponFlashColor(1);
            pHero.deactivateTrigger();		
						pHero.addWeaponPicked (1);
						// An ammo value of -1 is left as is. Any other value gets _iAddAmmo added,
						// so 30 becomes 45.
						if (CProfile.getAmmo () != -1) {
							CProfile.addAmmo (_iAddAmmo); 
						}
						// Refreshes the label with false and null, unlike reward pickups, which
						// pass true and the hero's transform.
						_goHud.refreshAmmoLabel (false, null);
						break;

					case CItemManager.ITEM_TYPE.TYPE_SHOOT2: 
						pHero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT2);
            pHero.SelectWeaponFlashColor(2);
            pHero.deactivateTrigger();
						pHero.addWeaponPicked (1);
						if (CProfile.getAmmo () != -1) {
							CProfile.addAmmo (_iAddAmmo); 
						}
						_goHud.refreshAmmoLabel (false, null);
						break;

					case CItemManager.ITEM_TYPE.TYPE_SHOOT3: 
						pHero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT3);
            pHero.SelectWeaponFlashColor(3);
            pHero.deactivateTrigger();
						pHero.addWeaponPicked (1);
						if (CProfile.getAmmo () != -1) {
							CProfile.addAmmo (_iAddAmmo); 
						}
						_goHud.refreshAmmoLabel (false, null);
						break;

					case CItemManager.ITEM_TYPE.TYPE_SHOOT4: 
						pHero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT4);
            pHero.SelectWeaponFlashColor(4);
            pHero.deactivateTrigger();
						pHero.addWeaponPicked (1);
						if (CProfile.getAmmo () != -1) {
							CProfile.addAmmo (_iAddAmmo); 
						}
						_goHud.refreshAmmoLabel (false, null);
						break;

					case CItemManager.ITEM_TYPE.TYPE_SHOOT5: 
						pHero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT5);
            pHero.setTrigger(CTrigger.TRIGGER_TYPE.TYPE_FREEZER);
            pHero.SelectWeaponFlashColor(5);
            pHero.addWeaponPicked (1);
						if (CProfile.getAmmo () != -1) {
							CProfile.addAmmo (_iAddAmmo); 
						}
						_goHud.refreshAmmoLabel (false, null);
						break;

					case CItemManager.ITEM_TYPE.TYPE_SHOOT6: 
						pHero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT6);
            pHero.SelectWeaponFlashColor(6);            
            pHero.deactivateTrigger();
            pHero.addWeaponPicked (1);
						if (CProfile.getAmmo () != -1) {
							CProfile.addAmmo (_iAddAmmo); 
						}
						_goHud.refreshAmmoLabel (false, null);
						break;

					case CItemManager.ITEM_TYPE.TYPE_SHOOT7: 
						pHero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT7);
            pHero.SelectWeaponFlashColor(7);
            pHero.deactivateTrigger();
            pHero.addWeaponPicked (1);
						if (CProfile.getAmmo () != -1) {
							CProfile.addAmmo (_iAddAmmo); 
						}
						_goHud.refreshAmmoLabel (false, null);
						break;

					case CItemManager.ITEM_TYPE.TYPE_SHOOT8: 
						pHero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT8);
            pHero.deactivateTrigger();
            pHero.addWeaponPicked (1);
						if (CProfile.getAmmo () != -1) {
							CProfile.addAmmo (_iAddAmmo); 
						}					
						_goHud.refreshAmmoLabel (false, null);
						break;

					case CItemManager.ITEM_TYPE.TYPE_SHOOT9: 
						pHero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT9);
            pHero.deactivateTrigger();
            pHero.addWeaponPicked (1);
						if (CProfile.getAmmo () != -1) {
							CProfile.addAmmo (_iAddAmmo); 
						}
						_goHud.refreshAmmoLabel (false, null);
						break;

					case CItemManager.ITEM_TYPE.TYPE_SHOOT10: 
						pHero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT10);
            pHero.deactivateTrigger();
            pHero.addWeaponPicked (1);
						if (CProfile.getAmmo () != -1) {
							CProfile.addAmmo (_iAddAmmo); 
						}
						_goHud.refreshAmmoLabel (false, null);
						break;

					case CItemManager.ITEM_TYPE.TYPE_SHOOT11: 
						pHero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT11);
            pHero.deactivateTrigger();
            pHero.addWeaponPicked (1);
						if (CProfile.getAmmo () != -1) {
							CProfile.addAmmo (_iAddAmmo); 
						}
						_goHud.refreshAmmoLabel (false, null);
						break;

					case CItemManager.ITEM_TYPE.TYPE_SHOOT12: 
						pHero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT12);
                        pHero.setTrigger(CTrigger.TRIGGER_TYPE.TYPE_FLAMETHROWER);
                        pHero.SelectWeaponFlashColor(5);
            				  pHero.addWeaponPicked (1);
						if (CProfile.getAmmo () != -1) {
							CProfile.addAmmo (_iAddAmmo); 
						}
						_goHud.refreshAmmoLabel (false, null);
						break;

					case CItemManager.ITEM_TYPE.TYPE_SHOOT13: 
						pHero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT13);
                        pHero.setTrigger(CTrigger.TRIGGER_TYPE.TYPE_LIGHTNINGWAVE);
                        pHero.SelectWeaponFlashColor(5);
                        pHero.addWeaponPicked (1);
						if (CProfile.getAmmo () != -1) {
							CProfile.addAmmo (_iAddAmmo); 
						}
						_goHud.refreshAmmoLabel (false, null);
						break;

					case CItemManager.ITEM_TYPE.TYPE_SHOOT14: 
						pHero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT14);
            pHero.deactivateTrigger();
						pHero.addWeaponPicked (1);
						if (CProfile.getAmmo () != -1) {
							CProfile.addAmmo (_iAddAmmo); 
						}
						_goHud.refreshAmmoLabel (false, null);
						break;

					case CItemManager.ITEM_TYPE.TYPE_SHOOT15: 
						pHero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT15);
            pHero.deactivateTrigger();
            pHero.addWeaponPicked (1);
						if (CProfile.getAmmo () != -1) {
							CProfile.addAmmo (_iAddAmmo); 
						}
						_goHud.refreshAmmoLabel (false, null);
						break;

					case CItemManager.ITEM_TYPE.TYPE_TREE: 
						// The tree weapon only changes the primary weapon: there is no trigger
						// change, ammo or label refresh.
						pHero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_TREE);
						pHero.addWeaponPicked (1);
						break;

					case CItemManager.ITEM_TYPE.TYPE_BOMB: 
						// Secondary weapons replace the secondary slot and count as weapon
						// pickups, with no ammo change.
						pHero.setSecundaryWeapon(CBullet.BULLET_TYPE.TYPE_BOMB);
						pHero.addWeaponPicked (1);
						break;

					case CItemManager.ITEM_TYPE.TYPE_MEAT: 
						pHero.setSecundaryWeapon(CBullet.BULLET_TYPE.TYPE_MEAT);
						pHero.addWeaponPicked (1);
						break;

					case CItemManager.ITEM_TYPE.TYPE_ENERGY1:
						pHero.setSecundaryWeapon(CBullet.BULLET_TYPE.TYPE_ENERGY1);
						pHero.addWeaponPicked (1);
						break;

					case CItemManager.ITEM_TYPE.TYPE_DYNAMITE:
						pHero.setSecundaryWeapon(CBullet.BULLET_TYPE.TYPE_DYNAMITE);
						pHero.addWeaponPicked (1);
						break;

					case CItemManager.ITEM_TYPE.TYPE_DYNAMITE2:
						pHero.setSecundaryWeapon(CBullet.BULLET_TYPE.TYPE_DYNAMITE2);
						pHero.addWeaponPicked (1);
						break;

					case CItemManager.ITEM_TYPE.TYPE_DEMON: 
					// TYPE_DEMON falls through to TYPE_OPTION1, so both activate the same support
					// for this hero.
					case CItemManager.ITEM_TYPE.TYPE_OPTION1: 
                        _levelManager.activeSupport(CSupport.SUPPORT_TYPE.TYPE_OPTION1, hPickupItem.goHero);
						pHero.addItemPicked (1);
						break;

					case CItemManager.ITEM_TYPE.TYPE_TORCH: 
                        _levelManager.activeSupport(CSupport.SUPPORT_TYPE.TYPE_TORCH, hPickupItem.goHero);
						pHero.addItemPicked (1);
						break;

					case CItemManager.ITEM_TYPE.TYPE_JUMP: 
						pHero.addStatusEffect(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_JUMP, 15.0f);
						pHero.addItemPicked (1);
						break;

					case CItemManager.ITEM_TYPE.TYPE_DOUBLE_JUMP: 
						pHero.addStatusEffect(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DOUBLE_JUMP, 15.0f);
						pHero.addItemPicked (1);
						break;

					case CItemManager.ITEM_TYPE.TYPE_ODIN: 
						pHero.addStatusEffect(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_ODIN, 15.0f);
						pHero.addItemPicked (1);
						break;

					case CItemManager.ITEM_TYPE.TYPE_SHIELD1: 
						// Shields are counted by addShieldPicked instead of the item or weapon
						// counters.
						pHero.setShield(CShield.SHIELD_TYPE.TYPE_SHIELD1);
						pHero.addShieldPicked (1);
						break;
					case CItemManager.ITEM_TYPE.TYPE_SHIELD2: 
						pHero.setShield (CShield.SHIELD_TYPE.TYPE_SHIELD2);
						pHero.addShieldPicked (1);
						break;
					case CItemManager.ITEM_TYPE.TYPE_SHIELD3: 
						pHero.setShield (CShield.SHIELD_TYPE.TYPE_SHIELD3);
						pHero.addShieldPicked (1);
						break;
				
					case CItemManager.ITEM_TYPE.TYPE_FLAMETHROWER: 
						// Enemy-wide effects get the hero as their source and a duration of 8.
						_hEnemyManager.effectAllEnemies(hPickupItem.goHero, CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER, 8);
						pHero.addItemPicked (1);
						break;

					case CItemManager.ITEM_TYPE.TYPE_FREEZER: 
						_hEnemyManager.effectAllEnemies(hPickupItem.goHero, CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE, 8);
						pHero.addItemPicked (1);
						break;

					case CItemManager.ITEM_TYPE.TYPE_HOURGLASS: 
						if (_hHud != null) {
							_hHud.StartCoroutine ("itemHourglass1");
						}
						// Adds 20.0 to the match time. TYPE_HOURGLASS2 below adds or removes 20.0
						// depending on isBad.
						_levelManager.addMatchTime(20.0f);
						pHero.addItemPicked (1);
						break;
				
					case CItemManager.ITEM_TYPE.TYPE_HOURGLASS2:
						pHero.addItemPicked (1);
						// The counter is bumped before the branch, so a bad hourglass still counts
						// as a picked item.
						if (hItem.isBad ()) {
							_levelManager.addMatchTime(-20.0f);
							if (_hHud != null) {
								_hHud.StartCoroutine ("itemHourglass2");
							}						
						} 
						else {
							_levelManager.addMatchTime(20.0f);
							if (_hHud != null) {
								_hHud.StartCoroutine ("itemHourglass1");
							}							
						}
						break;
				
					case CItemManager.ITEM_TYPE.TYPE_KILLER: 
						// StartCoroutine runs waitForThunder up to its first yield right away, so
						// enemy respawn is already off when killAllEnemies runs on the next line.
						StartCoroutine(waitForThunder());
						_hEnemyManager.killAllEnemies(hPickupItem.goHero);						
						pHero.addItemPicked (1);						
						break;

					case CItemManager.ITEM_TYPE.TYPE_FLUTE: 
						// Notifies the power-up manager, then kills every enemy, passing the hero
						// and 4 for the crystal drop.
						CGameManager.instancePowerUpManager().pickUpFlute();
						_hEnemyManager.killAllEnemiesAndDropCrystals(hPickupItem.goHero, 4);						
						pHero.addItemPicked (1);						
						break;

					case CItemManager.ITEM_TYPE.TYPE_RUNE: 
						pHero.addItemPicked (1);
						// A good rune freezes all enemies for 1, and a bad one freezes the hero
						// for 15.0.
						if (!hItem.isBad ()) {
							_hEnemyManager.effectAllEnemies(hPickupItem.goHero, CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE, 1);	
						}else{
							pHero.addStatusEffect(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE, 15.0f);
						}
						break;
			  }
			break;

      case CEventManager.EVENT_TYPE.TYPE_PICKUP_REWARD:
        CEventPickupReward hdPickupReward = (CEventPickupReward)hEvent;
        CReward reward = hdPickupReward.goReward.GetComponent<CReward>();
        CHero hero = (CHero)hdPickupReward.goHero.GetComponent("CHero");
        // Index 0 of the reward configuration holds the coin range and index 1 the ammo range.
        CLevelManager.STRREWARDCONFIG[] vecRewardConf = _levelManager.getRewardConf();
        int val = 0; 
        
        switch (reward.getType()){
          case CItemManager.REWARD_TYPE.TYPE_COIN: 
            // Random.Range with int arguments excludes the maximum, so the +1 makes it inclusive:
            // min 5 and max 10 give a value from 5 to 10.
            val = Random.Range(vecRewardConf[0].fMinValue, vecRewardConf[0].fMaxValue + 1);
            CProfile.addCoins(val);
          _goHud.refreshCoinsLabel (true, hdPickupReward.goHero.transform);
            break;

          case CItemManager.REWARD_TYPE.TYPE_AMMO:           
            val = Random.Range(vecRewardConf[1].fMinValue, vecRewardConf[1].fMaxValue + 1); 
            // Ammo of -1 is left alone, and any other value gets the rolled amount added. The
            // label refresh anchored at the hero runs either way.
            if (CProfile.getAmmo() != -1) CProfile.setAmmo(CProfile.getAmmo() + val);
            _goHud.refreshAmmoLabel (true, hdPickupReward.goHero.transform);
            break;
        }
        break;
      case CEventManager.EVENT_TYPE.TYPE_PICKUP_CRYSTAL:
        CEventPickupCrystal hdPickupCrystal = (CEventPickupCrystal)hEvent;
        CCrystal crystal = hdPickupCrystal.goCrystal.GetComponent<CCrystal>();
        // Of everything on the event, only the hero's crystal counter changes.
        CHero hero1 = hdPickupCrystal.goHero.GetComponent<CHero>();
        hero1.addCrystalPicked(1);
        break;

      // The three damage event types take no action in this handler.
      case CEventManager.EVENT_TYPE.TYPE_HERO_RECEIVE_DAMAGE:
        break;
      case CEventManager.EVENT_TYPE.TYPE_ENEMY_RECEIVE_DAMAGE:
        break;
      case CEventManager.EVENT_TYPE.TYPE_DECORATION_RECEIVE_DAMAGE:
        break;
      case CEventManager.EVENT_TYPE.TYPE_CREATE_BULLET:
        CEventCreateBullet hEventCreateBullet = (CEventCreateBullet)hEvent;        		
        // Bullet and blast events pass their fields unchanged to the level manager.
        _levelManager.addBullet(hEventCreateBullet.hBullet, hEventCreateBullet.bCauseDamage, hEventCreateBullet.vDirOwner, hEventCreateBullet.vPosOwner);
        break;

      case CEventManager.EVENT_TYPE.TYPE_BLAST:
        CEventBlast hEventBlast = (CEventBlast)hEvent;
        _levelManager.addBlast(hEventBlast.blastType, hEventBlast.goOwner, hEventBlast.vPos, hEventBlast.vDir, 
          hEventBlast.iDamage, hEventBlast.fDamageRadius, hEventBlast.fDuration, hEventBlast.fCriticalDamageMin, 
          hEventBlast.fCriticalDamageMax, hEventBlast.fCriticalChance, hEventBlast.bCauseDamage);
        break;

      case CEventManager.EVENT_TYPE.TYPE_STATUS_EFFECT:
        CEventStatusEffect hEventStatusEffect = (CEventStatusEffect)hEvent;               
        CCharacter hCharacter = hEventStatusEffect.goTarget.GetComponent<CCharacter>();
        // Unity's bool conversion skips a target that has no CCharacter component or a destroyed
        // one.
        if (hCharacter) {
          hCharacter.addStatusEffect(hEventStatusEffect.statusEffect, hEventStatusEffect.fDuration);
        }
        break;
    }
  }

  /// <summary>
  /// Blocks enemy respawn for three seconds, then turns it back on only if the level is still in
  /// STATE_GAME. A level that has left that state meanwhile stays blocked.
  /// </summary>
  public IEnumerator waitForThunder() {
		_levelManager._setCanRespawnEnemies (false);

		yield return new WaitForSeconds(3);
		if (_levelManager.getState () == CLevelManager.STATES.STATE_GAME){
			_levelManager._setCanRespawnEnemies (true);
		}
		yield return new WaitForSeconds(0);
	}
}
