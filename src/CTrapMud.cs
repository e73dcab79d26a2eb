/*
 * Slows the hero by marking it as in mud while it is inside the trigger and clearing the mark when
 * it leaves. On start it loops the "Standby" clip at 0.3 speed.
 */
using UnityEngine;

public class CTrapMud : MonoBehaviour 
{
	Animation _animation;
	string _sCurrentAnimation = "Standby";

	void Awake () 
	{
		_animation = transform.GetComponent<Animation> ();
	}

	void Start()
	{
		// Runs after Awake has cached the Animation, which _playAnimation needs.
		_playAnimation(_sCurrentAnimation,0.3f,true);
	}

	void OnTriggerEnter(Collider col)
	{
		CHero hero = col.GetComponent<CHero>();
		if(hero)
		{
			hero.setIsInMud(true);
		}
	}
	void OnTriggerExit(Collider col)
	{
		CHero hero = col.GetComponent<CHero>();
		if(hero)
		{
			hero.setIsInMud(false);
		}
	}

	void  _playAnimation(string anim,float speed = 1f, bool loop= false, float fAnimationTime = 0)
	{
		if (loop) 
		{
			// Set only when loop is requested; the clip keeps this wrap mode for later plays.
			_animation[anim].wrapMode = WrapMode.Loop;
        }
        _animation.CrossFade(anim, 0.2f);
		_animation[anim].speed = speed;
        _animation[anim].time = fAnimationTime;
        _sCurrentAnimation = anim;
        _animation.Play(anim);
    }
}
