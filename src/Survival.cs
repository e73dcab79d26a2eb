/*
 * Runs the end-of-run score screen for survival play. When the component is enabled it reads the
 * enemy kill count from the HUD and the elapsed time from the level manager, and lays out the
 * score rows by how many digits they have. A coroutine then counts each row up, adds them into a
 * total and checks that total against the personal and global records kept in the profile, showing
 * a record banner when one is beaten. Awake must run first, because it caches every widget by
 * scene name or by child index under "PanelScore". Update keeps the lives readout current and
 * watches for Escape, and the remaining public methods open the shop, the exit prompt, the menu
 * scene or quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Parse;

public class Survival : MonoBehaviour
{

    //Paneles
    public GameObject panelShop;
    public GameObject panelLoad;
    public GameObject panelInfo;
    public GameObject panelNewRecord;
    /// <summary>
    /// Child 29 of "PanelScore". It stays hidden until AnimationScore turns it on behind the
    /// counting rows.
    /// </summary>
    GameObject fadeBack;
    public GameObject PanelExitToMenu;
    public GameObject NewRecordLeft;
    public GameObject NewRecordRight;
    public GameObject LabelScore;
    public GameObject LabelTime;
    public GameObject LabelDeaths;
    public GameObject LabelTotal;
    public GameObject LabelRecord;
    public GameObject LabelGlobalRecord;

    //Labels
    UILabel spriteTime;
    UILabel spriteDeath;
    UILabel spriteTotal;
    UILabel xTime;
    UILabel xDeath;
    UILabel xCrystals;
    UILabel iTime;
    UILabel iDeath;
    UILabel iCrystals;
    UISprite _spriteHearth;
    UILabel _playerLives;
    UILabel _playerLivesBar;
    UILabel _playerLivesTotal;
    UILabel _enemiesScore;
    UILabel _timeScore;
    UILabel _totalTime;
    UILabel _totalDeath;
    UILabel _scoreTotal;
    UILabel labelYourRecordSign;
    UILabel labelGlobalRecordSign;
    UILabel _multiTime;
    UILabel _multiDeath;
    UISprite _spriteInfinite;

    //Botones
    UIButton buttonRestart;
    UIButton buttonExit;

    //TotalScore
    int totalScore;
    /// <summary>
    /// Kept as the HUD's text and parsed with int.Parse in controlPosition and AnimationScore, so
    /// any non-numeric value from the HUD throws a FormatException there.
    /// </summary>
    string countDeath;
    /// <summary>
    /// Seconds from the level manager. Every use truncates it to an int before scoring, so 25.7
    /// counts as 25.
    /// </summary>
    float countTime;
    /// <summary>
    /// Both totals give 10 points per second or per kill. controlPosition and AnimationScore each
    /// compute them again, so the two stay in step only while both use the same formula.
    /// </summary>
    float totalScoreTime;
    float totalScoreDeath;

    //Profile
    CProfile goProfile;

    //Sonidos
    CSoundManager _soundManager;

    //Panel Shop in game
    public UILabel _titleInfo;
    public UILabel _labelInfo;
    public GameObject _buttonShopRestart;
    public GameObject _buttonShopReanude;

    //Managers
    CHud _cHud;
    CLevelManager _LevelManager;

    bool _buying;
    protected CDataManager _dataManager;

    //particles
    public GameObject goParticlesFinish;

    void Awake()
    {
        // GameObject.Find returns null when no object has that name, so every lookup in Awake ends
        // in a NullReferenceException if the scene lacks the named object or its component.
        goProfile = GameObject.Find("Profile").GetComponent<CProfile>();
        _dataManager = CDataManager.instance();
        _LevelManager = CGameManager.instanceLevelManager();
        _soundManager = CGameManager.instanceSoundManager();

        _spriteHearth = GameObject.Find("spriteHearth").GetComponent<UISprite>();
        _playerLivesBar = GameObject.Find("numberLivesBar").GetComponent<UILabel>();
        _playerLivesTotal = GameObject.Find("numberLivesTotal").GetComponent<UILabel>();
        _playerLives = GameObject.Find("numberLives").GetComponent<UILabel>();
        _enemiesScore = GameObject.Find("scoreDeath").GetComponent<UILabel>();
        _timeScore = GameObject.Find("scoreTime").GetComponent<UILabel>();
        _totalTime = GameObject.Find("totalTime").GetComponent<UILabel>();
        _totalDeath = GameObject.Find("totalDeath").GetComponent<UILabel>();
        _scoreTotal = GameObject.Find("scoreTotal").GetComponent<UILabel>();
        // These lookups depend on sibling order under "PanelScore" (children 1, 6, 7, 12, 13, 20,
        // 22 and 29). Reordering that panel's children in the scene silently binds the wrong
        // widgets.
        xTime = GameObject.Find("PanelScore").transform.GetChild(6).GetComponent<UILabel>();
        xDeath = GameObject.Find("PanelScore").transform.GetChild(7).GetComponent<UILabel>();
        iTime = GameObject.Find("PanelScore").transform.GetChild(12).GetComponent<UILabel>();
        iDeath = GameObject.Find("PanelScore").transform.GetChild(13).GetComponent<UILabel>();
        _multiTime = GameObject.Find("multTime").GetComponent<UILabel>();
        _multiDeath = GameObject.Find("multDeath").GetComponent<UILabel>();
        _spriteInfinite = GameObject.Find("PanelScore").transform.GetChild(20).GetComponent<UISprite>();

        spriteTime = LabelTime.GetComponent<UILabel>();
        spriteDeath = LabelDeaths.GetComponent<UILabel>();
        spriteTotal = LabelTotal.GetComponent<UILabel>();

        // Hidden by default. OnEnable and refreshLabels turn it on only when the lives count is
        // -1.
        _spriteInfinite.enabled = false;

        fadeBack = GameObject.Find("PanelScore").transform.GetChild(29).gameObject;
        fadeBack.SetActive(false);

        buttonExit = GameObject.Find("PanelScore").transform.GetChild(1).GetComponent<UIButton>();
        buttonRestart = GameObject.Find("PanelScore").transform.GetChild(22).GetComponent<UIButton>();

        labelYourRecordSign = GameObject.Find("labelYourRecord").GetComponent<UILabel>();
        labelGlobalRecordSign = GameObject.Find("labelGlobalRecord").GetComponent<UILabel>();

        LabelScore.GetComponent<UILabel>().text = CLocalization.GetText("score.score"); ;
        LabelTime.GetComponent<UILabel>().text = CLocalization.GetText("score.time");
        LabelDeaths.GetComponent<UILabel>().text = CLocalization.GetText("score.deaths");
        LabelTotal.GetComponent<UILabel>().text = CLocalization.GetText("score.total");
        LabelRecord.GetComponent<UILabel>().text = CLocalization.GetText("score.record");
        LabelGlobalRecord.GetComponent<UILabel>().text = CLocalization.GetText("score.global_record");

        panelNewRecord.SetActive(false);
        _cHud = GameObject.Find("Hud").GetComponent<CHud>();

        // Replaces the prefab reference with one scene instance, which both playParticles calls in
        // AnimationScore then reuse at different positions.
        goParticlesFinish = (GameObject)Instantiate(goParticlesFinish);
        goParticlesFinish.SetActive(false);

    }

    void OnEnable()
    {
        // Order matters here. The record labels must hold numbers before AnimationScore parses
        // them, and countTime and countDeath must be set before controlPosition reads them.
        refreshLanguage();
        refreshLabels();
        labelYourRecordSign.text = goProfile.getMaxPoints(goProfile.getCurrentWorld()).ToString();

        // The leaderboard value can only raise the profile's stored global record, never lower it.
        // For example, leaderboard 800 against a stored 600 stores 800, while leaderboard 500
        // keeps 600.
        int gRecord = LeaderboardsVampire.getHighestScore(goProfile.getCurrentWorld());
        if (gRecord > goProfile.getMaxGlobalPoints(goProfile.getCurrentWorld()))
            goProfile.setMaxGlobalPoints(gRecord,goProfile.getCurrentWorld());

        labelGlobalRecordSign.text = goProfile.getMaxGlobalPoints(goProfile.getCurrentWorld()).ToString();

        // A lives value of -1 is treated as unlimited: the numeric label is hidden and the
        // infinite sprite is shown instead.
        if (CProfile.getLives() != -1)
        {
            _playerLives.text = CProfile.getLives().ToString();
            _spriteInfinite.enabled = false;
        }
        else
        {
            _playerLives.enabled = false;
            _spriteInfinite.enabled = true;

        }
        // The "10" shown for both multipliers is display text only. The actual factor is
        // hard-coded separately in controlPosition and AnimationScore.
        _multiTime.text = "10";
        _multiDeath.text = "10";

        countDeath = _cHud._EnemiesDeath;
        _enemiesScore.text = countDeath;

        countTime = _LevelManager.getCurrentTime();
        _timeScore.text = ((int)countTime).ToString();

        controlPosition();

        StartCoroutine(AnimationScore());
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, so the Escape check and the lives layout are re-evaluated
        // continuously. The shop and info panels are forced closed whenever lives are not exactly
        // zero, so they stay open only at zero lives. Only panelShop is null-checked.
        exitGame();
        refreshLabels();
        if (CProfile.getLives() != 0)
        {
            if(panelShop!=null)
            panelShop.SetActive(false);
            panelInfo.SetActive(false);
        }

    }

    void refreshLabels()
    {
        _playerLives.text = CProfile.getLives().ToString();
        _playerLivesTotal.text = CProfile.getMaxLives().ToString();

        // Two-digit counts such as 12 shift the heart and the lives numbers left so the wider text
        // fits beside the bar and the maximum.
        if (CProfile.getLives() > 9)
        {
            _spriteHearth.transform.localPosition = new Vector3(227,245,0);
            _playerLives.transform.localPosition=new Vector3(262,247,0);
            _playerLivesBar.transform.localPosition=new Vector3(313,247,0);
            _playerLivesTotal.transform.localPosition=new Vector3(338,247,0);
        }
        else
        {
            _spriteHearth.transform.localPosition = new Vector3(246, 245, 0);
            _playerLives.transform.localPosition = new Vector3(280, 247, 0);
            _playerLivesBar.transform.localPosition = new Vector3(313.2f, 247, 0);
            _playerLivesTotal.transform.localPosition = new Vector3(340.1f, 247, 0);
        }

        // The value -1 first takes the single-digit branch above, because -1 is not greater than
        // 9. This block then overrides the heart position and replaces the numbers with the
        // infinite sprite.
        if (CProfile.getLives() == -1)
        {
            _spriteHearth.transform.localPosition = new Vector3(298.7f, 245, 0);
            _spriteInfinite.transform.localPosition = new Vector3(361, 245, 0);
            _playerLives.enabled = false;
            _playerLivesBar.enabled = false;
            _playerLivesTotal.enabled = false;
            _spriteInfinite.enabled = true;
        }

    }


    /// <summary>
    /// Disables both buttons for the whole animation. They come back either at the end of this
    /// coroutine, when no record is beaten, or at the end of cartelNewRecord.
    /// </summary>
    public IEnumerator AnimationScore()
    {
        buttonExit.enabled = false;
        buttonRestart.enabled = false;

        fadeBack.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        // The count-up loop adds 91, shows the value, then adds 1, so displayed values run 91,
        // 183, 275 and so on, one step per frame at most. For 25 seconds the target is 250, so 275
        // is shown, then the loop exits and the next line sets the exact 250.
        totalScoreTime = (int)countTime * 10;
        int _fTime=0;
        while (_fTime <= totalScoreTime)
        {
            yield return new WaitForSeconds(0.0000000001f);
            _fTime = _fTime + 91;
            _totalTime.text = _fTime.ToString();
            _fTime++;
        }
        _totalTime.text = ((int)totalScoreTime).ToString();
        _totalTime.transform.GetComponent<TweenScale>().enabled = true;
        yield return new WaitForSeconds(0.3f);
        _totalTime.transform.GetComponent<TweenScale>().PlayReverse();

        CUtil.playParticles(goParticlesFinish, _totalTime.transform.position);

        yield return new WaitForSeconds(0.2f);

        // The death row uses the same stepping as the time row. With 3 kills the target is 30, so
        // 91 flashes once before the exact 30 is written.
        totalScoreDeath = int.Parse(countDeath) * 10;
        int _fDeath=0;
        while (_fDeath <= totalScoreDeath)
        {
            yield return new WaitForSeconds(0.0000000001f);
            _fDeath = _fDeath + 91;
            _totalDeath.text = _fDeath.ToString();
            _fDeath++;
        }
        _totalDeath.text = totalScoreDeath.ToString();
        _totalDeath.transform.GetComponent<TweenScale>().PlayForward();
        yield return new WaitForSeconds(0.3f);
        _totalDeath.transform.GetComponent<TweenScale>().PlayReverse();

        CUtil.playParticles(goParticlesFinish,_totalDeath.transform.position);

        yield return new WaitForSeconds(0.2f);
        // The total is read back from the two labels, which at this point hold exactly
        // totalScoreTime and totalScoreDeath.
        totalScore = int.Parse(_totalTime.text) + int.Parse(_totalDeath.text);
        Debug.Log("SCORE " + totalScore);

        // A global record of 0 is treated as "no global record yet", and only the personal record
        // is compared. Otherwise, with personal 300 and global 900, a score of 500 sets a new
        // personal record, 950 sets both records, and 200 simply re-enables the buttons.
        if (int.Parse(labelGlobalRecordSign.text) != 0 )
        {
            if (totalScore > int.Parse(labelYourRecordSign.text) && totalScore < int.Parse(labelGlobalRecordSign.text))
            {
                buttonExit.enabled = false;
                buttonRestart.enabled = false;

                panelNewRecord.SetActive(true);

                // Looked up only after panelNewRecord is activated, because GameObject.Find does
                // not return inactive objects.
                UILabel labelRecord = GameObject.Find("labelNewRecord").GetComponent<UILabel>();
                NewRecordLeft.GetComponent<UILabel>().text = CLocalization.GetText("score.new_record");
                NewRecordRight.GetComponent<UILabel>().text = CLocalization.GetText("score.new_record");

                StartCoroutine(cartelNewRecord());

                _soundManager.playSound(CSoundManager.SOUND.SND_RECORD_SURVIVAL, transform.position, goProfile.getSoundVol());

                labelRecord.text = totalScore.ToString();
                labelYourRecordSign.text = totalScore.ToString();
                // The profile's personal record and the on-screen label are updated together, so a
                // later run compares against the new value.
                goProfile.setMaxPoints(totalScore,goProfile.getCurrentWorld());
            }
            else if (totalScore > int.Parse(labelGlobalRecordSign.text))
            {
                panelNewRecord.SetActive(true);

                UILabel labelRecord = GameObject.Find("labelNewRecord").GetComponent<UILabel>();
                NewRecordLeft.GetComponent<UILabel>().text = CLocalization.GetText("score.new_global_record"); ;
                NewRecordRight.GetComponent<UILabel>().text = CLocalization.GetText("score.new_global_record");

                StartCoroutine(cartelNewRecord());

                _soundManager.playSound(CSoundManager.SOUND.SND_RECORD_SURVIVAL, transform.position, goProfile.getSoundVol());

                labelRecord.text = totalScore.ToString();
                labelYourRecordSign.text = totalScore.ToString();
                goProfile.setMaxPoints(totalScore, goProfile.getCurrentWorld());
                goProfile.setMaxGlobalPoints(totalScore, goProfile.getCurrentWorld());
            }
            else
            {
                buttonExit.enabled = true;
                buttonRestart.enabled = true;
            }

            // In this branch the save runs after every run, whether or not a record was set. It is
            // skipped when ParseManager has no instance.
            if (ParseManager.Instance != null)
                ParseManager.Instance.saveGame();

            // The score goes to the leaderboard after every run, whether or not it beat a record.
            LeaderboardsVampire.gestionMarcadores(totalScore, CProfile.Instance.getCurrentWorld());
            _scoreTotal.text = totalScore.ToString();
            _scoreTotal.transform.GetComponent<TweenScale>().enabled = true;
        }
        else
        {
            if (totalScore > int.Parse(labelYourRecordSign.text))
            {
                buttonExit.enabled = false;
                buttonRestart.enabled = false;

                panelNewRecord.SetActive(true);

                UILabel labelRecord = GameObject.Find("labelNewRecord").GetComponent<UILabel>();
                NewRecordLeft.GetComponent<UILabel>().text = CLocalization.GetText("score.new_record");
                NewRecordRight.GetComponent<UILabel>().text = CLocalization.GetText("score.new_record");

                StartCoroutine(cartelNewRecord());

                _soundManager.playSound(CSoundManager.SOUND.SND_RECORD_SURVIVAL, transform.position, goProfile.getSoundVol());

                labelRecord.text = totalScore.ToString();
                labelYourRecordSign.text = totalScore.ToString();
                goProfile.setMaxPoints(totalScore, goProfile.getCurrentWorld());

                // When no global record exists, saving happens only on a new personal record.
                if (ParseManager.Instance != null)
                    ParseManager.Instance.saveGame();
            }
            else
            {
                buttonExit.enabled = true;
                buttonRestart.enabled = true;
            }
            LeaderboardsVampire.gestionMarcadores(totalScore, CProfile.Instance.getCurrentWorld());
            _scoreTotal.text = totalScore.ToString();
            _scoreTotal.transform.GetComponent<TweenScale>().enabled = true;
        }



    }

    /// <summary>
    /// The banner slides in, starts pulsing after 0.5 s, slides back after another 3 s and fades,
    /// then hides after 1 s. Buttons come back about 4.5 s after the start.
    /// </summary>
    public IEnumerator cartelNewRecord()
    {
        NewRecordLeft.GetComponent<TweenPosition>().enabled = true;
        NewRecordRight.GetComponent<TweenPosition>().enabled = true;
        NewRecordLeft.GetComponent<TweenPosition>().PlayForward();
        NewRecordRight.GetComponent<TweenPosition>().PlayForward();

        yield return new WaitForSeconds(0.5f);
        NewRecordLeft.GetComponent<TweenScale>().enabled=true;
        NewRecordRight.GetComponent<TweenScale>().enabled = true;
        yield return new WaitForSeconds(3);
        NewRecordLeft.GetComponent<TweenPosition>().PlayReverse();
        NewRecordRight.GetComponent<TweenPosition>().PlayReverse();
        panelNewRecord.GetComponent<TweenAlpha>().Play();
        yield return new WaitForSeconds(1);
        panelNewRecord.SetActive(false);

        buttonExit.enabled = true;
        buttonRestart.enabled = true;
    }


    /// <summary>
    /// Only English and Spanish set the text. Any other language leaves _titleInfo with whatever
    /// text it already had.
    /// </summary>
    void refreshLanguage()
    {
        switch (goProfile.getLanguage())
        {
            case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                _titleInfo.text = "YOU DON'T HAVE ANY LIVES LEFT.";
                break;

            case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                _titleInfo.text = "NO TE QUEDAN MÁS VIDAS.";
                break;
        }
    }

    /// <summary>
    /// Recomputes the totals from countTime and countDeath, then picks anchor offsets by digit
    /// width. The rows differ only in the x offset of the time and death captions: -0.15, -0.175 or
    /// -0.215.
    /// </summary>
    private void controlPosition()
    {
        totalScoreTime = (int)countTime * 10;
        totalScoreDeath = int.Parse(countDeath) * 10;
        totalScore = (int)totalScoreTime + (int)totalScoreDeath;


        // The first case needs two-digit time and a kill count of 1 to 99, for example 45 s and 12
        // kills. Time of 150 s, or 150 kills, takes the second case. Zero kills with 45 s falls to
        // the last case.
        if ((countTime > 9 && countTime < 100) && (int.Parse(countDeath) > 0 && int.Parse(countDeath) < 100))
        {
            _timeScore.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.07f, 0.16f);
            xTime.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.055f, 0.16f);
            _multiTime.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.013f, 0.16f);
            iTime.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(0.085f, 0.16f);
            _totalTime.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(0.13f, 0.16f);
            spriteTime.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.15f, 0.149f);

            _enemiesScore.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.07f, 0.038f);
            xDeath.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.055f, 0.038f);
            _multiDeath.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.013f, 0.038f);
            iDeath.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(0.085f, 0.038f);
            _totalDeath.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(0.13f, 0.038f);
            spriteDeath.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.15f, 0.027f);
        }
        else if ((countTime > 99 && countTime < 999) || (int.Parse(countDeath) > 99 && int.Parse(countDeath) < 999))
        {
            _timeScore.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.07f, 0.16f);
            xTime.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.055f, 0.16f);
            _multiTime.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.013f, 0.16f);
            iTime.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(0.085f, 0.16f);
            _totalTime.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(0.13f,0.16f);
            spriteTime.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.175f, 0.149f);

            _enemiesScore.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.07f, 0.038f);
            xDeath.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.055f, 0.038f);
            _multiDeath.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.013f, 0.038f);
            iDeath.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(0.085f, 0.038f);
            _totalDeath.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(0.13f, 0.038f);
            spriteDeath.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.175f, 0.027f);
        }
        else
        {
            _timeScore.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.07f, 0.16f);
            xTime.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.055f, 0.16f);
            _multiTime.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.013f, 0.16f);
            iTime.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(0.085f, 0.16f);
            _totalTime.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(0.13f, 0.16f);
            spriteTime.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.215f, 0.149f);

            _enemiesScore.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.07f, 0.038f);
            xDeath.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.055f, 0.038f);
            _multiDeath.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.013f, 0.038f);
            iDeath.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(0.085f, 0.038f);
            _totalDeath.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(0.13f, 0.038f);
            spriteDeath.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.215f, 0.027f);
        }

        // The total's offset shifts left as the number gains digits. For example, 500 uses 0.01
        // and 5000 uses -0.02. Totals below 100, or exactly 999, 9999 or 99999, match no branch
        // and keep their existing offsets.
        if (totalScore > 99 && totalScore < 999)
        {
            _scoreTotal.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(0.01f,-0.3f);
            spriteTotal.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(0.00f, -0.32f);
        }
        else if (totalScore > 999 && totalScore < 9999)
        {
            _scoreTotal.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.02f, -0.3f);
            spriteTotal.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.04f, -0.32f);
        }
        else if (totalScore > 9999 && totalScore < 99999)
        {
            _scoreTotal.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.04f, -0.3f);
            spriteTotal.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.05f, -0.32f);
        }
        else if (totalScore > 99999 && totalScore < 999999)
        {
            _scoreTotal.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.06f, -0.3f);
            spriteTotal.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.07f, -0.32f);
        }
        else if (totalScore > 999999)
        {
            _scoreTotal.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.09f, -0.3f);
            spriteTotal.transform.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.1f, -0.32f);
        }
    }

    /// <summary>
    /// Hides the resume and restart buttons inside the shop, so this path opens it without those
    /// two options.
    /// </summary>
    public void goShop()
    {
        _buying = true;
        panelShop.SetActive(true);
        _buttonShopReanude.SetActive(false);
        _buttonShopRestart.SetActive(false);
    }

    public void showPanelLoad()
    {
        // Moves the loading panel to the world origin before showing it, presumably so it sits on
        // screen.
        panelLoad.transform.position = Vector3.zero;
        panelLoad.SetActive(true);
    }

    public void loadMenu()
    {
        showPanelLoad();
        // Application.LoadLevel switches to the named scene. The loading panel is activated first
        // so it is visible during the switch.
        Application.LoadLevel("menu2");
    }

    /// <summary>
    /// Sets the HUD's click-once flag and asks the "exit to menu" question. The same
    /// PanelExitToMenu is reused by exitGame with a "quit game" question, so the label text decides
    /// which confirm handler makes sense.
    /// </summary>
    public void activatePanelExitToMenu()
    {
        _cHud.setClickOnce(true);
        PanelExitToMenu.SetActive(true);
        UILabel labelPregunta = GameObject.Find("CartelExitToMenu").transform.GetChild(1).GetComponent<UILabel>();
        switch (goProfile.getLanguage())
        {
            case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                labelPregunta.text = "EXIT TO MENU?";
                break;

            case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                labelPregunta.text = "¿SALIR AL MENÚ?";
                break;
        }

    }
    public void panelExitToMenuYes()
    {
        // Starts the delayed menu load before hiding the prompt. The coroutine keeps running
        // because this component stays active.
        StartCoroutine(animationExit());
        PanelExitToMenu.SetActive(false);
    }

    public void panelExitToMenuNO()
    {
        PanelExitToMenu.SetActive(false);
    }
    public void exitToMenu()
    {
        StartCoroutine(animationExit());
    }

    IEnumerator animationExit()
    {
        panelLoad.SetActive(true);
        // Children 2 and 3 of "PanelLoading" are hidden so the loading screen shows no world or
        // level art while returning to the menu.
        UISprite world = GameObject.Find("PanelLoading").transform.GetChild(2).GetComponent<UISprite>();
        UISprite level = GameObject.Find("PanelLoading").transform.GetChild(3).GetComponent<UISprite>();
        world.enabled = false;
        level.enabled = false;
        // The one-second wait keeps the loading panel on screen before the scene change.
        yield return new WaitForSeconds(1);
        Application.LoadLevel("menu2");
    }

    /// <summary>
    /// Polled from Update every frame. Each Escape press reopens the shared prompt with the
    /// quit-game wording, so exitGameYes and exitGameNo are its matching answers.
    /// </summary>
    public void exitGame()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PanelExitToMenu.SetActive(true);
            UILabel labelPregunta = GameObject.Find("CartelExitToMenu").transform.GetChild(1).GetComponent<UILabel>();
            switch (goProfile.getLanguage())
            {
                case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                    labelPregunta.text = "EXIT THE GAME?";
                    break;

                case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                    labelPregunta.text = "¿SALIR DEL JUEGO?";
                    break;
            }
        }

    }
    public void exitGameYes()
    {
        // Application.Quit closes the built application.
        Application.Quit();
    }

    public void exitGameNo()
    {
        PanelExitToMenu.SetActive(false);
    }
}
