/*
 * Plays the "Rotation" animation on a loop from the moment the object starts.
 */
using UnityEngine;

public class CWatermillMove : MonoBehaviour 
{	
	private Animation	_animation;
	
	void	Start ()
	{
		_animation = transform.GetComponent<Animation>();
		
		_playAnimation( "Rotation", 1.0f, true );
	}
	
	private void	_playAnimation( string anim, float speed = 1.0f, bool loop = false , float fAnimationTime = 0 )
	{		
		
		if( loop )
		{
			_animation[anim].wrapMode = WrapMode.Loop;
		}
		
		// Crossfades over 0.2 s; setting time afterwards restarts the clip from fAnimationTime.
		_animation.CrossFade( anim, 0.2f );
		_animation[anim].speed = speed;
		_animation[anim].time = fAnimationTime;
	}
}
