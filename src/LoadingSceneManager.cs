/*
 * Mirrors the loading progress reported by ParseManager on a progress bar each frame. Once
 * progress reaches 0.9 the bar jumps to 0.95, and waitLight sets it to 1 after 0.2 seconds; its
 * reverse100 flag stops later frames from overwriting that. logOut plays the exit sound and hands
 * off to ParseManager, or loads menu2 when no manager exists.
 */
using UnityEngine;
using System.Collections;

public class LoadingSceneManager : MonoBehaviour {

	public AudioClip buttonExit;
	private bool reverse;
	private bool reverse100;

	public UIProgressBar progressBar;

	void Awake() {
		reverse = false;
		reverse100 = false;
	}

	public void logOut() {
		AudioSource.PlayClipAtPoint (buttonExit, transform.position);
		if (ParseManager.Instance != null) {
			ParseManager.Instance.logOut();		
		} else {
			Application.LoadLevel ("menu2");
		}
	}

	// Use this for initialization
	void Start () {
		progressBar.value = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		if( (progressBar != null)  &&  (ParseManager.Instance != null) ) {
			float progress = ParseManager.Instance.getProgress();
			if( (progress >= 0.9)  &&  (reverse == false) ) {
				reverse = true;
				if( reverse100 == false ) {
					progressBar.value = 0.95f;
					StartCoroutine( waitLight(0.2f) );
				}
			} else {
				if( reverse100 == false ) {
					progressBar.value = progress;
				}
			}
		}
	}

	private IEnumerator waitLight(float wait) {
		reverse100 = true;
		yield return new WaitForSeconds( wait );
		progressBar.value = 1f;
	}
}
