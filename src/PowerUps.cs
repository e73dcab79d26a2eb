using UnityEngine;

/// <summary>
/// Closes the power-ups information panel
/// </summary>

public class PowerUps : MonoBehaviour 
{
	public GameObject PanelPowerUps; //Panel to be deactivated

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void buttonExit() //Deactivate panel
	{
		PanelPowerUps.SetActive (false);
	}



}
