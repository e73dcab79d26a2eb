/*
 * Adds up frame time and, once five seconds pass, fires one of two Animator triggers picked at
 * random, then starts counting again.
 */
using UnityEngine;

public class AnimateHand : MonoBehaviour {


	// Use this for initialization
	void Start () {
		fTime = 0;
		_animator = this.gameObject.transform.GetComponent<Animator>();
	}

	private float fTime;
	private Animator _animator;
	
	// Update is called once per frame
	void Update () {
		fTime += Time.deltaTime;
		if(fTime >= 5.0f)
		{
			// The integer Range excludes 100, so even and odd each get 50 of its values, an even
			// split.
			if(Random.Range(0, 100) % 2 == 0)
			{
				_playAnimation("SearchingA");
			}
			else
			{
				_playAnimation("SearchingB");
			}
			fTime = 0;
		}

	}
	void _playAnimation(string anim, float fAnimationTime = 0)
	{
		
		_animator.SetTrigger(anim);
	}
}
