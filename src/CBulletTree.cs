/*
 * Runs a tree projectile raised one unit above its spawn point, which hurts the hero, decorations
 * or any CEnemy except the big bat. On a hit, or after fDuration seconds, it disables itself and
 * snaps back to that raised point. Like the bone, it watches the shared static bPause and saves
 * and zeroes its rigidbody velocity while paused.
 */
using UnityEngine;

public class CBulletTree : MonoBehaviour {

	public static bool bPause = false;
	private bool _bPause = false;
	private Vector3 vDirPause;

	public int iDamageShootAttack;

	private CHero goHero;
	private bool bFirst = false;
	private Vector3 vInitPosition;
	public float fDuration;
	private float fLapsedTime;

	private void Start () {
		fLapsedTime = 0.0f;
		// Captured once in Start, so every later reactivation starts from this same spot rather
		// than from wherever the object last stopped.
		vInitPosition = new Vector3(this.transform.position.x, this.transform.position.y + 1.0f, this.transform.position.z);
		this.transform.position = vInitPosition;
		bFirst = true;
		_bPause = false;
	}

	private void Update () {
		if (bPause != _bPause)	{
			if (bPause)	_pause();
			else	_resume();
		}
		
		if (_bPause)	return;

		fLapsedTime += Time.deltaTime;
	
		if (bFirst) {
			goHero = GameObject.FindGameObjectWithTag("hero").GetComponent<CHero>();
			bFirst = false;
		}
		
		if (fLapsedTime >= fDuration) {
			this.gameObject.SetActive(false);
			this.transform.position = vInitPosition;
			fLapsedTime = 0.0f;
		}
	}

	private void OnTriggerEnter(Collider c) {
		if (c.tag == "hero") {
			goHero.onDamage(-iDamageShootAttack,this.gameObject);
			this.gameObject.SetActive(false);
			this.transform.position = vInitPosition;
			fLapsedTime = 0.0f;
		}
		else if (c.GetComponent<CEnemy>()){
			// Big bats are skipped entirely, so the bullet passes through them and keeps flying.
			if ( c.GetComponent<CEnemy>().getType() != CEnemyManager.ENEMY_TYPE.TYPE_BIG_BAT ) {
				c.GetComponent<CEnemy>().addLife(-iDamageShootAttack);
				this.gameObject.SetActive(false);
				this.transform.position = vInitPosition;
				fLapsedTime = 0.0f;
			}
		}
		else if (c.tag == "decoration"){
			c.GetComponent<CDecoration>().addLife(-iDamageShootAttack);
			this.gameObject.SetActive(false);
			this.transform.position = vInitPosition;
			fLapsedTime = 0.0f;
		}
	}

	private void _pause() {
		vDirPause = this.rigidbody.velocity;
		this.rigidbody.velocity = Vector3.zero;
		_bPause = true;
	}
	private void _resume() {
		this.rigidbody.velocity = vDirPause;
		_bPause = false;
	}
}
