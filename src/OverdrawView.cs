using UnityEngine;

public class OverdrawView : MonoBehaviour 
{	
	public OverdrawView()
	{
	
	}
	private void	Start()
	{
		// Get every object in the scene
		GameObject[] GameObjects = (GameObject[])FindObjectsOfType( typeof(GameObject) );
		Material OverdrawMaterial = new Material( Shader.Find( "Custom/Debug/Overdraw" ) );
		
		foreach(GameObject go in GameObjects)
		{
			// Check if GameObject has a renderer
			if( go.renderer != null )			
			{
				// Set overdraw shader
				go.renderer.material = OverdrawMaterial;				
			}
		}
	}

}
