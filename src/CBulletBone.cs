/*
 * Drives a spinning bone projectile that damages the hero or decorations on trigger contact and
 * deactivates itself after fDuration seconds of unpaused time. Every instance polls the shared
 * static bPause each frame, freezing its rigidbody velocity and particles when the flag turns on
 * and restoring them when it clears.
 */
using UnityEngine;

public class CBulletBone : MonoBehaviour {

	public static bool bPause = false;
	private bool _bPause = false;
	private Vector3 vDirPause;

	public int iDamageShootAttack;

	private CHero goHero;
	private bool bFirst = true;
	public float fDuration;
	private float fLapsedTime;
	private Transform tMesh;

	private void Start () {
		_bPause = false;
		fLapsedTime = 0.0f;
		tMesh = this.transform.GetChild(0);
	}

	private void Update () {
		// Acts only when the shared flag changes, so velocity is saved once and not overwritten
		// with zero on later paused frames.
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
		tMesh.Rotate(0.0f, this.transform.rotation.y + Time.deltaTime * 1000.0f, 0.0f);
		if (fLapsedTime >= fDuration)
			deactivateAll();
	}

	private void OnTriggerEnter(Collider c) {
		if (c.tag == "hero") {
			goHero.onDamage(-iDamageShootAttack,this.gameObject);
			CUtil.stopParticles(this.gameObject, false);
			// Restarting the timer leaves the bone active for another full fDuration after a hit.
			fLapsedTime = 0.0f;
		}
		else if (c.tag == "decoration"){
			c.GetComponent<CDecoration>().addLife(-iDamageShootAttack);
			CUtil.stopParticles(this.gameObject, false);
			fLapsedTime = 0.0f;
		}
	}

	private void _pause() {
		CUtil.pauseParticles(this.gameObject);
		vDirPause = this.rigidbody.velocity;
		this.rigidbody.velocity = Vector3.zero;
		_bPause = true;
	}
	private void _resume() {
		CUtil.resumeParticles(this.gameObject);
		this.rigidbody.velocity = vDirPause;
		_bPause = false;
	}
	public void deactivateAll() {
		this.gameObject.SetActive(false);
		fLapsedTime = 0.0f;
	}
}
