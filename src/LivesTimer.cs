/*
 * Keeps one persistent instance that restores a life every 15 minutes while lives are below max,
 * moving the saved timestamp forward and saving the profile.
 */
using UnityEngine;
using System;

public class LivesTimer : MonoBehaviour {
	private const int _iMinutesToRecover = 15;
	private CProfile _hProfile;
	private DateTime _timeStart;
	private DateTime _timeNow;
	private TimeSpan _tsTime;
	private double _iElapsedSeconds;
	private bool _bLock;
	private int _iMaxLives;
	private CDataManager dataM;

	// Use this for initialization
	static bool _bCreated = false;
	void Awake (){
		// A static flag destroys any later copy, for example one created when a scene reloads.
		if (_bCreated == true) {
			Destroy (this.gameObject);
		} else {
			_bCreated = true;
			DontDestroyOnLoad (this.gameObject);
		}
	}
	void Start () {
		_hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
		dataM = CDataManager.instance ();
	}
	
	// Update is called once per frame
	void Update () {
		if (CProfile.getLives() != -1 && CProfile.getLives () < CProfile.getMaxLives ()) 
		{
			_timeNow = DateTime.Now;
			_iElapsedSeconds = _timeNow.Subtract (_hProfile.getTimeLives ()).TotalSeconds;
			
			if (_iElapsedSeconds > (_iMinutesToRecover * 60)) {
				// Counts whole intervals: 40 minutes gives 2, the stamp moves 30 minutes so the
				// 10-minute remainder keeps counting, and lives are capped at max.
				int iAux = (int)(_iElapsedSeconds / (_iMinutesToRecover * 60));
				CProfile.setTimeLives (_hProfile.getTimeLives ().AddSeconds (iAux * 60 * _iMinutesToRecover));
				CProfile.addLives (Mathf.Min(iAux, CProfile.getMaxLives() - CProfile.getLives()));
				dataM.saveProfile (CDataManager.profileSave);
			}
		}
	}
}
