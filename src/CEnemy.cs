/*
 * Abstract base for enemies: declares the lifecycle, state and config methods every enemy
 * implements, and holds burn and lightning effect settings. It also updates a separate life-bar
 * object and destroys that object alongside the enemy. The static pause flags are shared by all
 * enemies.
 */
using UnityEngine;

public abstract class CEnemy : CCharacter 
{
	public static bool bPause;
	public static bool bPauseWave;
	public float ratioSecsBurn = 1;
	public int damageBurned = 1;
	protected float timeBurn;
	protected int damageBurn;
	public GameObject fireEffect;
	public GameObject lightningEffect = null;
	protected Vector3 ScreenToWorldPosition;
	protected bool _binFlames;
	protected bool _bLightened;

	// Lifebar
	public LifeBarManager lifeBarManagerPrefab;
	protected LifeBarManager lifeBarManager;
	public int iMaxLife;

	// COMMON INTERFACE	
	public abstract void reset();
	public abstract void setState(CEnemyManager.ENEMY_STATE state);
    public abstract override bool onDamage(int iDamage, GameObject goOther = null);
	public abstract bool addLife(int iLife);
	public abstract bool isAlive();
	public abstract void die();
	public abstract CEnemyManager.ENEMY_STATE getState();
	public abstract CEnemyManager.ENEMY_TYPE getType();
	public abstract void setType(CEnemyManager.ENEMY_TYPE type);
	public abstract void setConfig(CLevelManager.STRENEMYCONFIG strConf);
	public abstract void pause();
	public abstract void resume();
	public abstract void setZone(CSpawnZone hZone);
	public abstract void changeTarget();

	public bool isCollisionable()
	{
		return collider.enabled;
	}
	// Life bar	
	protected void CalculateLife(int maxLife, int currentLife)
	{
        // Computes the remaining life fraction and expects a positive maxLife. For example, max
        // 100 and current 25 give lifeOne 0.75, so 0.25 is sent to the bar.
        if(lifeBarManager != null)
        {
            float lifeOne = ((float)maxLife - currentLife) / maxLife;
            float current = 1 - lifeOne;
            lifeBarManager.Damage(current);
        }
	}
	public void DestroyMe()
	{
		// The life bar is its own GameObject, so it is destroyed explicitly before the enemy.
		if(lifeBarManager != null)
			Destroy(lifeBarManager.gameObject);
		Destroy(gameObject);
	}

}
