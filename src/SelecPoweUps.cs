/*
 * Empty MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class SelecPoweUps : MonoBehaviour {

	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
}
