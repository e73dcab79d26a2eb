/*
 * Runs a one-player survival level in which level 9 behaves differently: the bat is not shown and
 * the hero stays blocked in the spawn state. On other levels the intro waits for the bat animation
 * to finish, plays particles at the bat, and then swaps the bat for the active hero. When the
 * five-second countdown ends it enables input and loads the world's high scores into static
 * fields. During play it shows the elapsed time on the HUD and raises the difficulty factor every
 * ten seconds, and when the hero dies it moves to game over and then to the survival end state.
 */
using UnityEngine;
using System.Collections;

public class CSurvivalSPLevelManager : CLevelManager
{
    //---------- Members ----------
    public const float TIME_INTRO = 5f;

    protected CHero _hHero;

    protected bool _bScoreComplete;
    protected bool _bEnemyComplete;

    /// <summary>
    /// Static so other code can read the current world's best scores; filled when gameplay starts.
    /// </summary>
    public static int _iHighScore = 0;
    public static int _iPlayerHightScore;

    private CProfile _hProfile;

    private bool bEnterGame = true;
    private float _fTimeIntro = 5f;
    private bool bDoOnce = true;
    private float _fFactorTime = 10f;

    private bool _bGetLeaderboard = true;

    //---------- Functions ----------

    #region Territory States
    //  _updateSpawnHero:
    //----------------------------------
    protected override void _updateSpawnHero()
    {
        // Looked up on every spawn-state frame, so a GameObject named "Profile" must exist.
        _hProfile = GameObject.Find("Profile").GetComponent<CProfile>();

        // Spawn Hero
        if (!_hHero)
        {
            _hHero = _heroManager.spawnHeroSinglePlayer();
            ((CSinglePlayerCamera)_goCamera.GetComponent("CSinglePlayerCamera")).setTarget(_heroManager.getHero(0));
            _hHero.setHeroRender(false);

            //if our level is dracula room we don't need the Bat to animate the hero
            if (iLevel != 9)
            {
                // The bat starts at the hero's position; level 9 skips the bat.
                _goBat.transform.position = _hHero.gameObject.transform.position;
                _goBat.SetActive(true);
            }
        }
        else
        {
            if (_hHero.isSpawned())
            {
                _hHero.setBlocked(true);

                //in the dracula room the hero stays in this state
                if (iLevel != 9)
                {
                    // Outside level 9 the hero stays inactive but visible until the bat hands
                    // over; in level 9 no state change happens here.
                    _hHero.setActiveHero(false);
                    _hHero.setHeroRender(true);
                    // Set next state
                    setState(STATES.STATE_INTRO);
                }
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

        // Runs the leaderboard refresh on the first intro frame; the flag in updateLeaderboards
        // makes every later call do nothing.
        updateLeaderboards();
        if (_fTimeIntro > 0f)
        {
            // Waits until the bat's _sAnimToPlay clip has stopped, then starts the handover once;
            // bDoOnce stops it from repeating.
            if (iLevel != 9 && bDoOnce && !_animBat.IsPlaying(_sAnimToPlay))
            {
                // The particles sit half a unit along negative z from the bat.
                Vector3 posParticle = new Vector3(_goBat.transform.position.x, _goBat.transform.position.y, _goBat.transform.position.z - 0.5f);
                CUtil.playParticles(_goBatparticles, posParticle);
                StartCoroutine(WaitALittle());
                bDoOnce = false;
            }
        }
        else
        {
            if (bEnterGame)
            {
                // Repeats the bat hiding and hero activation from WaitALittle, so the hero is
                // active here even when that coroutine never ran, as in level 9.
                _goBat.SetActive(false);

                _hHero.setActiveHero(true);

                // Enable input
                _inputManager.setActiveLeftJoystick(true);
                _inputManager.setActiveRightJoystick(true);

                _hHud.buttonPause.enabled = true;

                // Reads the global best score and the player's best score for the current world
                // before play starts.
                _iHighScore = _hProfile.getMaxGlobalPoints(_hProfile.getCurrentWorld());
                Debug.LogError("_iHighScore " + _hProfile.getMaxGlobalPoints(_hProfile.getCurrentWorld()));
                _iPlayerHightScore = _hProfile.getMaxPoints(_hProfile.getCurrentWorld());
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
        // The HUD receives whole seconds; the cast truncates, so 12.9 shows as 12.
        _hHud.showTime((int)_fCurrentTime);

        _fFactorTime -= Time.deltaTime;
        if (_fFactorTime <= 0f)
        {
            // Raises the factor by 0.1 every ten seconds; for example, it is 0.3 higher after
            // thirty seconds.
            _fFactorTime = 10f;
            _hProfile.setFactor(_hProfile.getFactor() + 0.1f);
        }

        if (!_hHero.isAlive())
        {
            updateLeaderboards();
            // Set next state
            setState(STATES.STATE_GAMEOVER);
        }
        else
        {
            // Waiting
        }
    }

    //  _updateGameOver:
    //----------------------------------
    protected override void _updateGameOver()
    {
        // Game over moves straight to the survival end state on its first frame.
        setState(STATES.STATE_END_SURVIVAL);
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

    IEnumerator WaitALittle()
    {
        // Gives the particles 0.25 seconds before the hero replaces the bat.
        yield return new WaitForSeconds(0.25f);
        _goBat.SetActive(false);
        _hHero.setActiveHero(true);
    }

    private void updateLeaderboards()
    {
        // Guards the refresh so it runs at most once per manager instance.
        if (_bGetLeaderboard)
        {
            LeaderboardsVampire.updateLeaderboards();
            _bGetLeaderboard = false;
        }
    }
}
