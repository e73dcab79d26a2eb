/*
 * Swaps the boss's mesh between a see-through and a normal decoration material. The see-through
 * one is shown only while a hero is inside this trigger and the boss is at hole position 1. Update
 * watches the boss's holePosition and reacts only when it changes, while the trigger callbacks
 * record whether something is inside, so either event can switch the material.
 */
using UnityEngine;

public class CAlphaSarkon : MonoBehaviour {
	
	//Alpha del objeto al posicionarse dentro del objeto
	private float fAlpha;
	private bool bInside;
	
	//Prefab del material con transparencia
	public Material mDecorationAlpha;
	public Material mDecoration;
	
	public GameObject sarkon;
	private Renderer sarkonMesh;
	
	private CEnemySarkon hSarkon;
	
	private int antHole;
	
	// Use this for initialization
	void Start () {
		hSarkon = sarkon.GetComponent<CEnemySarkon>();
		sarkonMesh = sarkon.transform.FindChild("CH_Sarkon_Wii").renderer;
		// Replaces the assigned material with a copy, so this component works on its own instance.
		mDecorationAlpha = (Material)Instantiate(mDecorationAlpha);
		// -1 means "not at hole 1", so the first frame with holePosition 1 still calls
		// OnBossEnter.
		antHole = -1;
	}
	
	// Update is called once per frame
	void Update () {
		// antHole makes each branch run once per change; e.g. holePosition going from 1 to 3 calls
		// OnBossExit once, then nothing until it returns to 1.
		if (hSarkon.holePosition == 1 && antHole != 1) {
			OnBossEnter();
			antHole = 1;
		} else if (hSarkon.holePosition != 1 && antHole == 1) {
			OnBossExit();
			antHole = -1;
		}
	}
	
	void OnTriggerEnter(Collider c) {
		bInside = true;
		
		if(c.CompareTag("hero")) {
			if (hSarkon.holePosition == 1) {
				// Both material slots receive the same material.
				sarkonMesh.renderer.materials = new Material[] { mDecorationAlpha, mDecorationAlpha };
			}
		}
	}
	
	void OnTriggerExit(Collider c) {
		bInside = false;
		
		if(c.CompareTag("hero")) {
			sarkonMesh.renderer.materials = new Material[] { mDecoration, mDecoration };
		}
	}
	
	void OnBossEnter () {
		if (bInside) {
			sarkonMesh.renderer.materials = new Material[] { mDecorationAlpha, mDecorationAlpha };	
		}
	}
	
	void OnBossExit () {
		sarkonMesh.renderer.materials = new Material[] { mDecoration, mDecoration };	
	}
	
}
