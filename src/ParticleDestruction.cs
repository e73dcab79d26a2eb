/*
 * For a non-looping particle system, destroys the parent (or the object itself when there is no
 * parent or the flag is off) after the system's duration plus the extra delay.
 */
using UnityEngine;

public class ParticleDestruction : MonoBehaviour {

    private ParticleSystem ps;
    public float DestructionExtraDelay;

	public bool DestroyParentGameObject = true;

	// Use this for initialization
	void Start () {
        ps = GetComponent<ParticleSystem>();
        if (!ps.loop)
        {
            float destructorTime = ps.duration + DestructionExtraDelay;
			if (DestroyParentGameObject && transform.parent != null) {
				Destroy (transform.parent.gameObject, destructorTime);
			} else {
				Destroy (gameObject, destructorTime);
			}
        }
	}
}
