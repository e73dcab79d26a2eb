/*
 * Shows a loading screen while the next gameplay scene loads in the background. Start reads the
 * current world and level from the Profile object and maps them to a scene name. It begins an
 * async load that is held back from activating. It also places one randomly chosen flying bat and
 * a logo at the bottom corners of the view. Update then lets the scene activate and logs load
 * progress each frame.
 */
using UnityEngine;

public class CLoadScene : MonoBehaviour {
    /// <summary>
    /// Handle of the background scene load, created in Start; Update relies on Start having run
    /// first.
    /// </summary>
    AsyncOperation AO;
	Animation _animation;
	public GameObject[] Bats;
	GameObject _Bat;
    public GameObject logo;

	int iIndex;
	
	CProfile _goProfile;
	int _nextLevel;
    int _World;
	
	// Use this for initialization
	void Start () {
		// Requires a GameObject named "Profile" carrying CProfile; GameObject.Find returns null
		// when no such object exists.
		_goProfile = GameObject.Find("Profile").GetComponent<CProfile>();
		getLevel();
		// getLevel must run before getNextLevel, because getNextLevel reads the world and level
		// that getLevel stores.
		AO = Application.LoadLevelAsync(getNextLevel());
		// While activation is held back, the loaded scene cannot replace this one; Update sets the
		// flag back to true.
		AO.allowSceneActivation = false;	
		
		// Integer Random.Range excludes its upper bound, so the index is 0 or 1.
		iIndex = Random.Range(0,2);

		if(iIndex == 2) {
			_Bat = Bats[1];
		}
		else {
			_Bat = Bats[iIndex];
		}

		// Only the chosen bat stays visible; the other element of Bats is deactivated.
		if(iIndex == 0) {
			Bats[1].SetActive(false);
		}
		else {
			Bats[0].SetActive(false);
		}
		
		
		_animation = _Bat.transform.GetComponent<Animation>();
        // Looping keeps the flying clip repeating for as long as the loading screen stays up.
        _animation["Flying"].wrapMode = WrapMode.Loop;
        _playAnimation("Flying");
		
		// Viewport x 0.125 and y 0.1 is near the bottom-left of the screen, and z 2.0 is the
		// distance in world units in front of the camera; the logo uses x 0.9, the bottom-right.
		_Bat.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.125f, 0.1f, 2.0f));
		logo.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.9f, 0.1f, 2.0f));
		
	}
	
	// Update is called once per frame
	void Update () {
		// Set on the first frame, so the loading screen renders at least once before the loaded
		// scene may take over.
		AO.allowSceneActivation = true;
		if(AO !=null){
			if(!AO.isDone)
				print("%: "+AO.progress);
			else
				print("Carga realizada.");
		}
		
	}
	
	/// <summary>
	/// Plays a animation.
	/// </summary>
	/// <param name='anim'>
	/// Animation name.
	/// </param>
		void _playAnimation(string anim, float fAnimationTime = 0) {
        // Blends into the clip over 0.2 seconds, then jumps to fAnimationTime; the default 0
        // restarts the clip from its beginning.
        _animation.CrossFade(anim, 0.2f);
        _animation[anim].time = fAnimationTime;
    }
	
	
	void getLevel() {
		_nextLevel = _goProfile.getCurrentLevel();
        _World = _goProfile.getCurrentWorld();
    }

    /// <summary>
    /// World 1 maps levels 2 to 9 to Graveyard scenes and world 2 maps them to Forest scenes; for
    /// example, world 2 and level 5 give "Lvl_Forest_05". Any other world or level, including level
    /// 1, falls through to "menu2".
    /// </summary>
    string getNextLevel()
    {
        if (_World == 1)
        {
            switch(_nextLevel)
            {
                case 2:
                    return "Lvl_Graveyard_02";
                case 3:
                    return "Lvl_Graveyard_03";
                case 4:
                    return "Lvl_Graveyard_04";
                case 5:
                    return "Lvl_Graveyard_05";
                case 6:
                    return "Lvl_Graveyard_06";
                case 7:
                    return "Lvl_Graveyard_07";
                case 8:
                    return "Lvl_Graveyard_08";
                case 9:
                    return "Lvl_Graveyard_09";
            }
        }
        if (_World == 2)
        {
            switch (_nextLevel)
            {
                case 2:
                    return "Lvl_Forest_02";
                case 3:
                    return "Lvl_Forest_03";
                case 4:
                    return "Lvl_Forest_04";
                case 5:
                    return "Lvl_Forest_05";
                case 6:
                    return "Lvl_Forest_06";
                case 7:
                    return "Lvl_Forest_07";
                case 8:
                    return "Lvl_Forest_08";
                case 9:
                    return "Lvl_Forest_09";
            }
        }
        return "menu2";
    }
}
