/*
 * Plays a movie when the scene starts. It then shows the loading object and, after one second,
 * loads the scene named in nextScene.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(GUITexture))]
[RequireComponent(typeof(AudioSource))]
public class VideoScene : MonoBehaviour {

	public string nextScene;
	public GameObject loadingObject;

	void Start () {
		StartCoroutine (CoroutinePlayMovie ());
	}
	
	IEnumerator CoroutinePlayMovie() {
		Handheld.PlayFullScreenMovie ("testCorto05.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);

		loadingObject.SetActive(true);
		yield return new WaitForSeconds(1f);

		Application.LoadLevel (nextScene);
	}
	// Update is called once per frame
	void Update () {
		
	}
}
