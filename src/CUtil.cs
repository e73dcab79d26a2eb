/*
 * Static helpers that act on every ParticleSystem under a GameObject, including systems on
 * inactive children, plus helpers that return a copy of a Vector3 with one component replaced.
 */
using UnityEngine;

public class CUtil {

	public CUtil () {}

	public static void playParticles(GameObject goParticles, Vector3 position)
	{
		goParticles.transform.position = position;
		goParticles.SetActive (true);
		// Passing true also collects systems on inactive children, which the SetActive call above
		// has just enabled.
		ParticleSystem[] particles = goParticles.GetComponentsInChildren<ParticleSystem>(true);
		
		for(int i = 0; i<particles.Length; i++){
			particles[i].Stop();
			particles[i].Clear();
			// Stop, Clear and Simulate(0, true, true) rewind each system and its children to time
			// zero, so Play always starts the effect fresh instead of resuming old particles.
			particles[i].Simulate(0, true, true);
			particles[i].Play();
		}

	}

	public static void pauseParticles(GameObject goParticles)
	{
		ParticleSystem[] particles = goParticles.GetComponentsInChildren<ParticleSystem>(true);

		for(int i = 0; i<particles.Length; i++){
			particles[i].Pause();
		}
	}

	public static void resumeParticles(GameObject goParticles)
	{
		ParticleSystem[] particles = goParticles.GetComponentsInChildren<ParticleSystem>(true);
		
		for(int i = 0; i<particles.Length; i++){
			particles[i].Play();
		}
	}

	public static void stopParticles(GameObject goParticles, bool active)
	{
		ParticleSystem[] particles = goParticles.GetComponentsInChildren<ParticleSystem>(true);
		
		for(int i = 0; i<particles.Length; i++){
			particles[i].Stop();
			particles[i].Clear();
		}
		// The object is left active or inactive as the caller asks, only after its particles are
		// cleared.
		goParticles.SetActive (active);
	}
	
	public static void clearParticles(GameObject goParticles)
	{
		ParticleSystem[] particles = goParticles.GetComponentsInChildren<ParticleSystem>(true);
		
		for(int i = 0; i<particles.Length; i++){
			particles[i].Clear();
		}
	}

	public static void setColorParticles(GameObject goParticles, Color color)
	{
		ParticleSystem[] particles = goParticles.GetComponentsInChildren<ParticleSystem>(true);

		for(int i = 0; i<particles.Length; i++){
			// Affects only particles emitted from now on.
			particles[i].startColor = color;
		}
	}

	/// <summary>
	/// Vector3 is a value type, so these return a new vector and the caller must assign it back,
	/// for example to transform.position.
	/// </summary>
	public static Vector3 setVectorXValue(Vector3 vPosOrig, float fNewValue)
	{
		return new Vector3(fNewValue, vPosOrig.y, vPosOrig.z);
	}

	public static Vector3 setVectorYValue(Vector3 vPosOrig, float fNewValue)
	{
		return new Vector3(vPosOrig.x, fNewValue, vPosOrig.z);
	}

	public static Vector3 setVectorZValue(Vector3 vPosOrig, float fNewValue)
	{
		return new Vector3(vPosOrig.x, vPosOrig.y, fNewValue);
	}

}
