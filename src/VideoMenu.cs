/*
 * Plays a full-screen movie once the screen has gone fSeconds without a touch. Any touch restarts
 * the idle timer.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(GUITexture))]
[RequireComponent(typeof(AudioSource))]
public class VideoMenu : MonoBehaviour {

	public float fSeconds;
	private float _fCounter = 0.0f;
	private bool _bIsPlaying = false;

	void Start () {
		_fCounter = 0.0f;
		_bIsPlaying = false;
	}

	// Update is called once per frame
	void Update () {
		if (_bIsPlaying)
		{
			return;
		}
		if (Input.touchCount > 0)
		{
			_fCounter = 0.0f;
		}
		// For example, with fSeconds at 30, the movie starts after about 30 seconds of frames with
		// no touch.
		if (_fCounter < fSeconds)
		{
			_fCounter += Time.deltaTime;
		}
		else
		{
			_fCounter = 0.0f;
			StartCoroutine (CoroutinePlayMovie ());
		}
	}
	
	IEnumerator CoroutinePlayMovie() {
		_bIsPlaying = true;
		Handheld.PlayFullScreenMovie ("testCorto05.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
		_bIsPlaying = false;
		yield return null;
	}
}
