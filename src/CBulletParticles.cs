/*
 * Waits out the set time in frequency-sized steps after a start call, then deactivates the parent
 * object.
 */
using UnityEngine;
using System.Collections;

public class CBulletParticles : MonoBehaviour
{
	public float frequency;
	public float time;

	public void StartParticlesManager()
	{		
		StartCoroutine("countDown", time);
	}
	
   IEnumerator countDown(float t)
    {
    	// Rounds up to whole steps: time 1, frequency 0.3 waits four times, about 1.2 seconds.
    	while (t > 0)
    	{
        	yield return new WaitForSeconds(frequency);
    		t -= frequency;
    	}

        transform.parent.gameObject.SetActive(false);
    }
}
