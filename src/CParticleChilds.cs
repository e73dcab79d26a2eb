/*
 * Copies the parent particle system's emission flag onto every child system at start. After that
 * it copies the flag only on frames when it differs from the last value seen.
 */
using UnityEngine;

public class CParticleChilds : MonoBehaviour {
	public ParticleSystem parent;
	public ParticleSystem[] childs;
	private bool lastEmision;

	// Use this for initialization
	void Start () {
		for (int i = 0; i < childs.Length; i++) {
			childs [i].enableEmission = this.parent.enableEmission;
			lastEmision = this.parent.enableEmission;
		}
	}

	// Update is called once per frame
	void Update () {
		if (parent.enableEmission != lastEmision) {
			for (int i = 0; i < childs.Length; i++) {
				childs [i].enableEmission = this.parent.enableEmission;
			}
			lastEmision = this.parent.enableEmission;
		}
	}
}
