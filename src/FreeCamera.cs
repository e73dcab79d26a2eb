/*
 * Runs a top-down camera that starts at height 20, tilted down by CameraAngle. It pans across the
 * x–z plane at CameraSpeed units per second. Touching the outer thirds of the screen pans, and so
 * do the arrow keys.
 */
using UnityEngine;

public class FreeCamera : MonoBehaviour
{	
	public float CameraSpeed = 20.0f;
	public float CameraAngle = 42.27f;
	
	/// <summary>
	/// The position is kept here and written back every frame, so any other movement of the
	/// transform is overwritten.
	/// </summary>
	private Vector3 Position;
	private Vector3 Rotation;
	
	void Start ()
	{
		Position = new Vector3(0,20, 0);
		Rotation = new Vector3(CameraAngle,0,0);
		transform.position = Position;
		transform.eulerAngles = Rotation;	
	}
	
	void Update ()
	{	
		if(Input.touches.Length>0){
		// Only the first touch counts. On a 900-pixel-wide screen, x below 300 pans left, x above
		// 600 pans right, and the centre third does nothing. A corner touch pans diagonally.
		if ( Input.touches[0].position.x < Screen.width/3 )
		{
			Position.x -= CameraSpeed * Time.deltaTime;			
		}
		
		if ( Input.touches[0].position.x > Screen.width - Screen.width/3  )	
		{
			Position.x += CameraSpeed * Time.deltaTime;
		}
		
		if ( Input.touches[0].position.y < Screen.height/3 )
		{
			Position.z -= CameraSpeed * Time.deltaTime;
		}
		
		if ( Input.touches[0].position.y > Screen.height - Screen.height/3 )	
		{
			Position.z += CameraSpeed * Time.deltaTime;
		}
		}		
		
		if ( Input.GetKey(KeyCode.LeftArrow) )
		{
			Position.x -= CameraSpeed * Time.deltaTime;
		}
		
		if ( Input.GetKey(KeyCode.RightArrow) )
		{
			Position.x += CameraSpeed * Time.deltaTime;
		}
		
		if ( Input.GetKey(KeyCode.DownArrow) )
		{
			Position.z -= CameraSpeed * Time.deltaTime;
		}
		
		if ( Input.GetKey(KeyCode.UpArrow) )	
		{
			Position.z += CameraSpeed * Time.deltaTime;
		}		
		
		transform.position = Position;
	}
}
