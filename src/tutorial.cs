/*
 * Runs a multi-page tutorial inside the main menu and returns the player to the menu panel that
 * opened it. Each activateTutorial method hides its calling panel and sets one _from flag, and the
 * next and previous buttons switch between the part panels. refreshLanguage rewrites all texts
 * every frame from CLocalization and the profile's mode and language. checkFirst, buttonSkip and
 * the autoshoot buttons end the tutorial by reopening the recorded panel or by handing control to
 * MenuLevel2, which setActivatePlay must supply first.
 */
using UnityEngine;

public class tutorial : MonoBehaviour {

    //panel partes del tuto
    public GameObject _panelTutorial;
    public GameObject _panelOptions;
    public GameObject _panelLevel;
    public GameObject _panelLevelSurvive;
    public GameObject _panelCharacters;
    public GameObject _panelPart1;
    public GameObject _panelPart2;
    public GameObject _panelPart3;
    public GameObject _panelPart4;
    public GameObject PanelLoad;

    //sprite
    public UISprite screenObjetives;

    //Referencia al profile
    private CProfile goProfile;

    //Referencia los scripts
    private MainMenu2 menuScript;
    private CDataManager _hDataManager;

    //variables buttons
    public UIButton _spriteSkip1;
    public UIButton _spriteSkip2;
    public UIButton _spriteSkip3;
    public UIButton _spritePlay;

    //referencias
    private MenuOptions2 _menuOptions;

    //variables booleanas
    private bool _buttonPlay;
    private bool _fromCharacter;
    private bool _fromLevel;
    private bool _fromLevelSurvive;

    //referencias 2
    private MenuLevel2 menulevel2;

    //Labels
    public UILabel _title1;
    public UILabel _title2;
    public UILabel _title3;
    public UILabel _title4;
    public UILabel _labelPart1Left;
    public UILabel _labelPart1Right;
    public UILabel _labelPart2;
    public UILabel _labelPart3;
    public UILabel _labelPart4;

    //variables
    private bool _autoShootTutorial = true;

    /// <summary>
    /// MainMenu2 is looked up on the object named "UI Root", so that object must exist when this
    /// component wakes. The texts are filled here so they are set before the first frame.
    /// </summary>
    void Awake() {
        goProfile = CProfile.Instance;

        menuScript = GameObject.Find("UI Root").GetComponent<MainMenu2>();
        _hDataManager = CDataManager.instance();

        refreshLanguage();
    }

    /// <summary>
    /// Texts are rebuilt every frame, so a change of language or mode in the profile appears right
    /// away.
    /// </summary>
    void Update() {
        refreshLanguage();
    }

    /// <summary>
    /// Each time the tutorial is shown it restarts at part 1, and part 4 is left as it was.
    /// </summary>
    void OnEnable() {
        _panelPart1.SetActive(true);
        _panelPart2.SetActive(false);
        _panelPart3.SetActive(false);
    }

    private void refreshLanguage()
    {
        _title1.text = CLocalization.GetText("tutorial.title_01");
        _labelPart1Left.text = CLocalization.GetText("tutorial.label_01_left");
        _labelPart1Right.text = CLocalization.GetText("tutorial.label_01_right");

        _title2.text = CLocalization.GetText("tutorial.title_02");
        // Arcade mode gets its own part 2 text, and every other mode gets the survival text.
        if (goProfile.getMode() == CProfile.MODE.MODE_ARCADE)
        {
            _labelPart2.text = CLocalization.GetText("tutorial.label_02_arcade_mode");
        }
        else
        {
            _labelPart2.text = CLocalization.GetText("tutorial.label_02_survival_mode");
        }

        _title3.text = CLocalization.GetText("tutorial.title_03");
        _labelPart3.text = CLocalization.GetText("tutorial.label_03");

        // The skip buttons use the Spanish sprite for Spanish and the default sprite for every
        // other language.
        if (goProfile.getLanguage() == CProfile.LANGUAGE.LANGUAGE_SPANISH)
        {
            _spriteSkip1.normalSprite = "skip_es";
            _spriteSkip2.normalSprite = "skip_es";
            _spriteSkip3.normalSprite = "skip_es";
        }
        else
        {
            _spriteSkip1.normalSprite = "skip";
            _spriteSkip2.normalSprite = "skip";
            _spriteSkip3.normalSprite = "skip";
        }
    }

    /// <summary>
    /// Clearing _autoShootTutorial marks a manual opening, so checkFirst later returns to the
    /// calling panel instead of showing the autoshoot page.
    /// </summary>
    public void activateTutorialCharacter() {
        _autoShootTutorial = false;
        _panelCharacters.SetActive(false);
        _panelTutorial.SetActive(true);
        _fromCharacter = true;
        _panelPart1.SetActive(true);
    }

    public void activateTutorialLevel() {
        _autoShootTutorial = false;
        _panelLevel.SetActive(false);
        _panelTutorial.SetActive(true);
        _fromLevel = true;
        _panelPart1.SetActive(true);
    }

    public void activateTutorialLevelSurvive()
    {
        _autoShootTutorial = false;
        _panelLevelSurvive.SetActive(false);
        _panelTutorial.SetActive(true);
        _fromLevelSurvive = true;
        _panelPart1.SetActive(true);
    }

    public void buttonNext1() {
        _panelPart2.SetActive(true);
        _panelPart1.SetActive(false);

        // Only arcade (554 by 232) and survival (480 by 232) change the picture. In any other mode
        // the previous sprite and size stay.
        switch (goProfile.getMode())
        {
            case CProfile.MODE.MODE_ARCADE:
                screenObjetives.spriteName = "arcade_tutorial_objetivos";
                screenObjetives.width = 554;
                screenObjetives.height = 232;
                break;
            case CProfile.MODE.MODE_SURVIVAL:
                screenObjetives.spriteName = "tutorial_surv_img";
                screenObjetives.width = 480;
                screenObjetives.height = 232;
                break;
        }
    }

    public void buttonNext2() {
        _panelPart3.SetActive(true);
        _panelPart2.SetActive(false);

        // When a menu panel opened the tutorial, the last page shows skip instead of play.
        // Otherwise play is shown with a language-specific sprite, and for languages other than
        // English and Spanish the play button keeps its previous sprite name.
        if ( _fromLevel || _fromLevelSurvive || _fromCharacter ) {
            _spritePlay.transform.GetComponent<UISprite>().enabled = false;
            _spriteSkip3.transform.GetComponent<UISprite>().enabled = true;
        }
        else {
            _spritePlay.transform.GetComponent<UISprite>().enabled = true;
            switch (goProfile.getLanguage()) {
                case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                    _spritePlay.normalSprite = "play_en";
                    break;
                case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                    _spritePlay.normalSprite = "play_es";
                    break;
            }
            _spriteSkip3.transform.GetComponent<UISprite>().enabled = false;
        }
    }

    public void buttonPrevius1() {
        _panelPart2.SetActive(false);
        _panelPart1.SetActive(true);
    }

    public void buttonPrevius2() {
        _panelPart2.SetActive(true);
        _panelPart3.SetActive(false);
    }

    /// <summary>
    /// This must run before the tutorial can finish into a level, because loadLevel uses
    /// menulevel2.
    /// </summary>
    public void setActivatePlay(bool b, MenuLevel2 menu) {
        _buttonPlay = b;
        menulevel2 = menu;
    }

    /// <summary>
    /// In arcade mode, if the tutorial was not opened manually, it moves to the autoshoot page,
    /// part 4. In every other case the tutorial closes, and the first _from flag that is set picks
    /// the panel to reopen; that flag is cleared and _autoShootTutorial is set again. Only outside
    /// arcade mode does having no flag set lead to loadLevel.
    /// </summary>
    public void checkFirst() {
        if (goProfile.getMode() == CProfile.MODE.MODE_ARCADE ) {

            if (_autoShootTutorial) { 
                _panelPart1.SetActive(false);
                _panelPart2.SetActive(false);
                _panelPart3.SetActive(false);
                _panelPart4.SetActive(true);

                _title4.text = CLocalization.GetText("tutorial.title_04");
                _labelPart4.text = CLocalization.GetText("tutorial.label_04");
            }
            else {
                _panelTutorial.SetActive(false);
                if ( _fromCharacter ) {
                    _fromCharacter = false;
                    _autoShootTutorial = true;
                    _panelCharacters.SetActive(true);
                }
                else if ( _fromLevel ) {
                    _fromLevel = false;
                    _autoShootTutorial = true;
                    _panelLevel.SetActive(true);
                }
                else if ( _fromLevelSurvive ) {
                    _fromLevelSurvive = false;
                    _autoShootTutorial = true;
                    _panelLevelSurvive.SetActive(true);
                }
            }
        }
        else {
            _panelTutorial.SetActive(false);
            if ( _fromCharacter ) {
                _fromCharacter = false;
                _autoShootTutorial = true;
                _panelCharacters.SetActive(true);
            } else if ( _fromLevel ) {
                _fromLevel = false;
                _autoShootTutorial = true;
                _panelLevel.SetActive(true);
            } else if ( _fromLevelSurvive ) {
                _fromLevelSurvive = false;
                _autoShootTutorial = true;
                _panelLevelSurvive.SetActive(true);
            } else {
                loadLevel();
            }
        }
    }

    /// <summary>
    /// Reactivates the MenuLevel2 object and lets it continue after the tutorial, which needs
    /// menulevel2 to be set already.
    /// </summary>
    private void loadLevel() {
        menulevel2.gameObject.SetActive(true);
        menulevel2.tutorialFinish();
    }

    public void buttonSkip() {
        // Reads fromLevel from the MenuLevel2 on _panelLevel. When it is false, the tutorial
        // closes and reopens the calling panel. When it is true, control goes on through loadLevel
        // and the _from flags are left unchanged.
        if (!_panelLevel.GetComponent<MenuLevel2>().fromLevel) {
            _panelTutorial.SetActive(false);
            _autoShootTutorial = true;
            if (_fromCharacter) {
                _fromCharacter = false;
                _panelCharacters.SetActive(true);
            }
            else if (_fromLevel) {
                _fromLevel = false;
                _panelLevel.SetActive(true);
            }
            else if (_fromLevelSurvive) {
                _fromLevelSurvive = false;
                _panelLevelSurvive.SetActive(true);
            }
        }
        else {
            loadLevel();
        }
    }

    /// <summary>
    /// Stores the choice in the profile and saves it through CDataManager before leaving, so the
    /// setting persists. The two autoshoot buttons differ only in the value they store.
    /// </summary>
    public void buttonAutoshootNO() {
        goProfile.setAutoShoot(false);
        _hDataManager.saveProfile(CDataManager.profileSave);
        buttonSkip();
    }

    public void buttonAutoshootYES() {
        goProfile.setAutoShoot(true);
        _hDataManager.saveProfile(CDataManager.profileSave);
        buttonSkip();
    }
}
