/*
 * Runs the continue screen's countdown and, when it reaches zero, plays the game-over sequence and
 * loads the menu2 scene. While timeOn is set, Update lowers clock each frame and backTime shows
 * the whole seconds left; timeState lets other code pause or resume the count. backToMenu disables
 * both buttons and waits on timers and the hero's ContinueNo clip before it loads the scene.
 */
using UnityEngine;
using System.Collections;

public class CContinue : MonoBehaviour {
    #region variables privadas
    /************************************
     * VARIABLES PRIVADAS               *
     ***********************************/
    private GameObject _goHero;
    /// <summary>
    /// Starts just under ten so the label shows 9 on the first frame. The (int) cast truncates, so
    /// 9.49 shows 9, and any value below 1 counts as zero.
    /// </summary>
    private float clock = 9.99f;
    private UILabel _timeSpriteColor;
    private float fTime = 2.0f;
    private CHud            _hHud;
    private CProfile		_hProfile;
    private bool bOnce = true;
    private bool timeOn = true;
    #endregion

    #region serialize variables
    /************************************
     * VARIABLES SERIALIZAR EN INSPECTOR*
     ***********************************/
    public GameObject _goTimeSpriteColor;
    public GameObject _goTimeSpriteGrey;
    public GameObject _goTitleSpriteContinue;
    public GameObject _goTitleSpriteGameover;
    #endregion

    #region eventos principales
    /************************************
     * EVENTOS PRINCIPALES              *
     ***********************************/
    void Start () {
        _goHero = GameObject.FindGameObjectWithTag("hero");
        _hHud = GameObject.Find("Hud").GetComponent<CHud>();
        _hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
        _timeSpriteColor = _goTimeSpriteColor.GetComponent<UILabel>();
        _goTitleSpriteContinue.GetComponent<UILabel>().text = CLocalization.GetText("hud.continue");
        _goTitleSpriteGameover.GetComponent<UILabel>().text = CLocalization.GetText("hud.game_over");

    }

    void OnEnable()
    {
    }

    void Update()
    {
        if (timeOn)
        {
            clock -= Time.deltaTime;
            backTime();
        }
    }

   
    #endregion

    #region metodos privados
    /************************************
     * METODOS PRIVADOS                 *
     ***********************************/
     public void     timeState(bool active)
     {
        timeOn = active;
     }

     void backTime()
     {
        // Fires once clock drops below 1, for example at 0.99. Clearing timeOn first stops Update
        // from starting the coroutine again on later frames.
        if ((int)clock==0)
        {
           timeOn = false;
           StartCoroutine(backToMenu());
        }
        else
        {
            _timeSpriteColor.text =  ((int)clock).ToString();  
        }
     }

    IEnumerator     backToMenu()
    {
        GameObject continueNo = GameObject.Find("ButtonBack");
        GameObject continueYes = GameObject.Find("ButtonOk");
        continueNo.GetComponent<UIButton>().enabled = false;
        continueYes.GetComponent<UIButton>().enabled = false;
        _timeSpriteColor.text = "0";
        yield return new WaitForSeconds(.5f);
        _goTimeSpriteGrey.SetActive(true);
        _goTimeSpriteColor.GetComponent<TweenAlpha>().enabled = true;
        _goTitleSpriteGameover.SetActive(true);
        _goTitleSpriteContinue.GetComponent<TweenAlpha>().enabled = true;
        CHero hero = _goHero.GetComponent<CHero>();
        // bOnce keeps the permanent death state from being set a second time if the count is
        // resumed with timeState(true) and runs out again.
        if (bOnce)
        {
            hero.setState(CHeroManager.HERO_STATE.ST_DEATH_FOREVER);
            bOnce = false;
        }
        Animation anim = hero.getHeroAnimation();
        // Waits for the full length of the hero's ContinueNo clip plus two seconds before the
        // loading panel appears.
        yield return new WaitForSeconds(anim["ContinueNo"].length+2.0f);
        _hHud.showPanelLoad();
        // Children 2 and 3 of PanelLoading are read as sprites and hidden, so the loading panel
        // shows neither of them.
        UISprite world = GameObject.Find("PanelLoading").transform.GetChild(2).GetComponent<UISprite>();
        UISprite level = GameObject.Find("PanelLoading").transform.GetChild(3).GetComponent<UISprite>();
        world.enabled = false;
        level.enabled = false;
        yield return new WaitForSeconds(1.5f);
        Application.LoadLevel("menu2");
    }
  #endregion
}
