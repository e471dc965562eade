/*
 * Switches the UI between the start, choose and game panels and decides when interstitial ads
 * appear. A coroutine waits one frame, fills the popup texts from LanguageController, then shows
 * the start screen. showScreen logs each screen in a static list that the start screen clears, and
 * calls showAd on every switch except the very first. showAd shows an ad on every second call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScreenController : MonoBehaviour {

    public GameObject startScreen;
    public GameObject chooseMenu;
    public GameObject gameScreen;
    public GameObject gameMenu;
    public GameObject tutorMenu;
    public GameObject popup;
    private int countGames;
    public static ScreenController instance;
    /// <summary>
    /// Keeps the ad off the first start screen only; any showScreen call clears it.
    /// </summary>
    private bool firstStart = true;

    /// <summary>
    /// Static, so the history is shared by all instances and outlives any one of them; it is reset
    /// whenever the start screen is shown.
    /// </summary>
    public static List<Enums.ScreenState> screens = new List<Enums.ScreenState>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        StartCoroutine(waitStart());
    }

    IEnumerator waitStart()
    {
        // Waiting one frame lets other components finish Start before the texts and panels are
        // set.
        yield return null;

        setSizes();
        setText();
        showScreen(Enums.ScreenState.StartScreen);
        tutorMenu.SetActive(false);
    }

    void setSizes()
    {
    }

    void setText()
    {
        SFun.getChildGameObject(popup, "oktext").GetComponent<UnityEngine.UI.Text>().text = LanguageController.GetString("yes");
        SFun.getChildGameObject(popup, "text").GetComponent<UnityEngine.UI.Text>().text = LanguageController.GetString("video");
    }

    public void showScreen(Enums.ScreenState currentScreen)
    {
        switch(currentScreen)
        {
            case Enums.ScreenState.StartScreen:
                screens.Clear();
                startScreen.SetActive(true);
                chooseMenu.SetActive(true);
                tutorMenu.SetActive(false);
                if (!firstStart)
                {
                    showAd();
                }
                break;
            case Enums.ScreenState.ChooseScreen:
                startScreen.SetActive(false);
                UpdateLock();
                showAd();
                break;
            case Enums.ScreenState.GameScreen:
                chooseMenu.SetActive(false);
                showAd();
                break;
        }

        screens.Add(currentScreen);
        firstStart = false;
    }

    void showAd()
    {
        // With countGames 0 no ad shows and it becomes 1; the next call shows one, so ads appear
        // on the second, fourth and later even calls.
        if (countGames % 2 != 0)
        {
            MainController.adMob.Show(0f);
        }
        countGames++;
    }

    public void More()
    {
        Application.OpenURL("market://search?q=pub:SelteMex");
    }

    public void StartGame()
    {
        GetComponent<MainController>().Reset();
        showScreen(Enums.ScreenState.ChooseScreen);
    }

    public void Back()
    {
        GetComponent<MainController>().Reset();
        showScreen(Enums.ScreenState.StartScreen);
        ClosePopup();
    }

    public void ShowPopup()
    {
        popup.SetActive(true);
    }

    public void ClosePopup()
    {
        popup.SetActive(false);
    }

    public void ShowVideo()
    {
        ClosePopup();
        // The key is "choose" plus the current choice number, and a value of 0 is needed for the
        // video.
        if (PlayerPrefs.GetInt("choose" + MainController.instance.choose) == 0)
        {
            GetComponent<MainController>().ads.GetComponent<ShowUnityAd>().WatchVideo();
        }
    }

    public void UpdateLock()
    {
        // Lock overlays are hidden once a flag equals 1 and are never turned back on here.
        if (PlayerPrefs.GetInt("choose2") == 1)
        {
            SFun.getChildGameObject(chooseMenu, "choose2_lock").SetActive(false);
        }
        if (PlayerPrefs.GetInt("choose3") == 1)
        {
            SFun.getChildGameObject(chooseMenu, "choose3_lock").SetActive(false);
        }
    }
}
