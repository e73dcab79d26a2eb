/*
 * Every half second, checks whether the particle system and its children still have live
 * particles; once none do, it stops them through CUtil or destroys the object, then ends the loop.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;
	void OnEnable()
	{
		StartCoroutine("CheckIfAlive");
	}
	
	IEnumerator CheckIfAlive ()
	{
		while(true) {
			yield return new WaitForSeconds(0.5f);
			if(!this.particleSystem.IsAlive(true)){
				if(OnlyDeactivate)
					CUtil.stopParticles(this.gameObject, false);
				else
					Destroy(this.gameObject);
				break;
			}
		}
	}
}
