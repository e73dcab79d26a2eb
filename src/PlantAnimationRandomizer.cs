using UnityEngine;

/// <summary>
/// Stops the leaf animation of the shader on one of the plants.
/// </summary>

public class PlantAnimationRandomizer : MonoBehaviour {

	public GameObject[] Plants; //Plants using the animated shader
	public int StoppedTreeIndex; //Index of the plant whose shader animation is stopped

	// Use this for initialization
	void Start () {
		Plants[StoppedTreeIndex].renderer.material.SetFloat("_Speed", 0); //Sets speed variable on shader to zero
	}
}
