/*
 * Drives a single-player survival level through the base level manager's states. Spawning creates
 * the hero, aims the camera at it and shows a bat until the hero reports that it has spawned. The
 * intro then counts down five seconds, starts the HUD ready-go sequence once, and finally enables
 * both joysticks and the pause button. During play it counts time and raises the profile's
 * difficulty factor, and on game over it takes one life.
 */
using UnityEngine;

public class CSurvivalLevelManager : CLevelManager
{
    //---------- Members ----------

    protected CHero _hHero;
    private bool bOncePanelReadyGo = true;

    private bool bEnterGame = true;
    private float _fTimeIntro = 5f;
    private bool bDoOnce = true;
    private bool bOnceLifeLost = true;

    private CProfile _hProfile;
    private float _fFactorTime = 1f;

    //---------- Functions ----------

    #region Unity
    void Awake()
    {
        // Needs a GameObject named "Profile" in the scene.
        _hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
    }

    #endregion

    #region Territory States
    //  _updateSpawnHero:
    //----------------------------------
    protected override void _updateSpawnHero()
    {
        // Spawn Hero
        if (!_hHero)
        {
            // The first call spawns the hero; later calls only poll isSpawned, so this state spans
            // several frames.
            _hHero = _heroManager.spawnHeroSinglePlayer();
            ((CSinglePlayerCamera)_goCamera.GetComponent("CSinglePlayerCamera")).setTarget(_heroManager.getHero(0));
            // The hero stays hidden while the bat shows; when the intro begins it becomes visible
            // but stays blocked and inactive.
            _hHero.setHeroRender(false);
            _goBat.SetActive(true);
        }
        else
        {
            if (_hHero.isSpawned())
            {
                _hHero.setBlocked(true);
                _hHero.setActiveHero(false);
                _hHero.setHeroRender(true);

                // Set next state
                setState(STATES.STATE_INTRO);
            }
            else
            {
                // Waiting
            }
        }
    }

    //  _updateIntro:
    //----------------------------------
    protected override void _updateIntro()
    {
        _fTimeIntro -= Time.deltaTime;

        if (_fTimeIntro > 0f)
        {
            if (bOncePanelReadyGo)
            {
                // The flag stops the ready-go coroutine from starting again on later intro frames.
                StartCoroutine(_hHud.ReadyGo());
                bOncePanelReadyGo = false;
            }
            if (_fTimeIntro < 3.5f && bDoOnce)
            {
                bDoOnce = false;
            }
        }
        else
        {
            // bEnterGame makes the switch to gameplay happen only once, even though this method
            // may run again after the countdown.
            if (bEnterGame)
            {
                // Enable input
                _inputManager.setActiveLeftJoystick(true);
                _inputManager.setActiveRightJoystick(true);
                _hHud.buttonPause.enabled = true;
                _hHud.buttonPause.transform.GetComponent<TweenAlpha>().PlayForward();
                // Set next state
                setState(STATES.STATE_GAME);
                bEnterGame = false;
            }
        }
    }

    //  _updateGame:
    //----------------------------------
    protected override void _updateGame()
    {
        _fCurrentTime += Time.deltaTime;

        // The factor rises by 0.1 for every second of play; for example, it goes from 1.0 to 1.5
        // after five seconds.
        _fFactorTime -= Time.deltaTime;
        if (_fFactorTime <= 0f)
        {
            _fFactorTime = 1f;
            _hProfile.setFactor(_hProfile.getFactor() + 0.1f);
        }
    }

    //  _updateGameOver:
    //----------------------------------
    protected override void _updateGameOver()
    {
        // Takes one life the first time game over is processed and never lowers the count below
        // zero.
        if (bOnceLifeLost && CProfile.config.iLives > 0)
        {
            CProfile.config.iLives--;
            bOnceLifeLost = false;
        }
    }

    //  _updateCompleteMission:
    //----------------------------------
    protected override void _updateCompleteMission()
    {
    }
    #endregion

    public override void _blokedHeroes(bool bBlocked)
    {
        _hHero.setBlocked(bBlocked);
    }

    public override void setHeroesState(CHeroManager.HERO_STATE state)
    {
        _hHero.setState(state);
    }
}
