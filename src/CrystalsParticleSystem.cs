/*
 * Exposes a public scale value and private manager, particle and hero references; Start does
 * nothing.
 */
using UnityEngine;

public class CrystalsParticleSystem : MonoBehaviour {
	
	public float escala = 1f;
	
	CItemManager itemManager;
	CLevelManager levelManager;
	ParticleSystem.Particle[] particles;
	bool bPointsUpdated;
	CHeroManager hero;
	
	void Start() {
	}
	
}
