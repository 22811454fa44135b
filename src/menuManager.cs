/*
 * Controls the main menu. Escape and buttons toggle the quit dialog and the settings dialog
 * against the menu, and settings freeze time. The sound and music buttons store the status strings
 * that other screens read. The rating panel lets the player pick stars; it stores a rated flag and
 * opens the store page only for five stars. The static isAds flag is raised while a dialog is open
 * and lowered when it closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class menuManager : MonoBehaviour
{
    public GameObject closeDialog;
    public GameObject settingDialog;
    public bool isQuit;
    public bool isSetting;
    public GameObject mainmenu;
    public static bool isAds;

	[SerializeField] private GameObject Rated;
	[SerializeField] private GameObject buttonRate;
	[SerializeField] private Image[] star;
	[SerializeField] private Sprite starGold;
	[SerializeField] private Sprite starFail;

    void Awake()
    {
        if (PlayerPrefs.GetString("MusicStatus") == "ON")
        {
            AudioListener.volume = 1;
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Time.timeScale = 1;
        print("Showing Banner on Awake");
    }

    // Use this for initialization
    void Start()
    {
        isAds = false;
        isSetting = false;
        isQuit = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Escape cases in order: close the open quit dialog; else close settings and restart time;
        // else open the quit dialog, but not while settings are open.
        if ((Input.GetKeyDown(KeyCode.Escape)) && (Application.loadedLevelName == "MainMenu") && isQuit == true)
        {
            closeDialog.SetActive(false);
            mainmenu.SetActive(true);
            isQuit = false;
            isAds = false;
        }
        else if ((Input.GetKeyDown(KeyCode.Escape)) && (isSetting) && !isQuit)
        {
            settingDialog.SetActive(false);
            mainmenu.SetActive(true);
            isSetting = false;
            Time.timeScale = 1;
            isAds = false;
        }
        else if ((Input.GetKeyDown(KeyCode.Escape)) && (Application.loadedLevelName == "MainMenu") && !isSetting)
        {
            closeDialog.SetActive(true);
            mainmenu.SetActive(false);
            isQuit = true;
            isAds = true;
        }
        
    }

    public void Play()
    {
        SceneManager.LoadScene("Store");
    }

    public void Setting()
    {
        isSetting = true;
        settingDialog.SetActive(true);
        mainmenu.SetActive(false);
        Time.timeScale = 0;
        isAds = true;
    }

    public void SettingBack()
    {
        isSetting = false;
        mainmenu.SetActive(true);
        settingDialog.SetActive(false);
        Time.timeScale = 1;
        isAds = false;
    }

    public void ButtonSound(string status)
    {
        // Stores whatever string the button passes; SoundsController acts only on ON and OFF.
        PlayerPrefs.SetString("SoundStatus", status);
    }

    public void ButtonMusic(string status)
    {
        PlayerPrefs.SetString("MusicStatus", status);
    }

    public void Yes()
    {
        Application.Quit();
    }

    public void No()
    {
        isQuit = false;
        mainmenu.SetActive(true);
        closeDialog.SetActive(false);
        print("quit add hide");
        isAds = false;
    }
	public void ButtonRateUs() {
        Rated.SetActive(true);
    }

    public void ButtonCloseClick() {
        Rated.SetActive(false);
    }

    public void ButtonRateClick() {
        Application.OpenURL("market://details?id=com.example.tractorgame");
		ButtonCloseClick ();
    }

    /// <summary>
    /// Needs at least five star images. E.g. index 3 paints stars 0 to 2 gold and stars 3 to 4 with
    /// the fail sprite.
    /// </summary>
    public void ButtonStar(int index) {
        PlayerPrefs.SetInt("rated", 1);
        for (int i = 0; i < 5; i++)
        {
            star[i].sprite = starFail;
        }
        for (int i = 0; i < index; i++)
        {
            star[i].sprite = starGold;
        }
        StartCoroutine (OpenRateGame (index));
    }

    /// <summary>
    /// The real-time wait passes even while time is frozen; then the store page opens only for five
    /// or more stars, and the panel closes either way.
    /// </summary>
    IEnumerator OpenRateGame(int index)
    {
        yield return new WaitForSecondsRealtime(1);
        if (index >= 5)
        {
            Application.OpenURL("market://details?id=com.example.tractorgame");
        }
        Rated.SetActive(false);
    }

    public void CloseRated() {
        Rated.SetActive(false);
    }


	public void ButtonQuit ()
	{
		// The app quits 2 s after the ad call, so the ad can show.
		AdsManager.Instance.ShowAds ("click_button", 0f);
		// Invoke runs on scaled time, so the quit needs Time.timeScale above zero.
		Invoke ("Yes", 2f);
	}
}
