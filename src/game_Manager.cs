/*
 * Runs one level's flow. Start sets the tractor texture, the level reward and the state flags, and
 * the description panel holds play back until levelDescriptionOK. Escape and UI buttons then
 * switch between play, pause and the camera dialog by toggling panels and Time.timeScale.
 * LevelComplete and LevelFailed silence the car sounds, freeze time, and show their panel and an
 * ad. Completion also computes the score and writes cash, the high score and a level unlock key to
 * PlayerPrefs, which the level selection screen reads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class game_Manager : MonoBehaviour
{
    /// <summary>
    /// Set by the first manager whose Start runs; later managers leave it as it is.
    /// </summary>
    public static game_Manager instance;

    public GameObject mainCanvas;
    public GameObject pauseDialog;
    public GameObject levelCompletePanel;
    public GameObject levelFailedPanel;
    public GameObject levelDescriptionPanel;
    public GameObject timer;
    public Text containedObjects;
    public int totalObjects;
    public int timeBonus;
    public GameObject GamePlayPanel;

    /// <summary>
    /// Base score for the loaded scene, set in Start; scenes not named level1 to level8 keep 0.
    /// </summary>
    int levelReward;

    int objectsDropped;
    bool isLevelComplete;
    bool isLevelFailed;
    bool ispause;
    bool islevelDiscription;
    bool levelFailedAd;
    public GameObject Tractor;
    public static bool isAds;
    public Texture Red;
    public Texture Blue;


    public GameObject ContolPanel;
    public GameObject changeCam;

    int cash;



    // Use this for initialization
    void Awake()
    {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Time.timeScale = 1;
    }

    void Start()
    {
        if (StoreManager.currentItem == 1)
        {
            // The texture follows the item chosen in the store; other item values keep the
            // material's own texture.
            Tractor.GetComponent<MeshRenderer>().materials[0].mainTexture = Red;
        }
        if (StoreManager.currentItem == 2)
        {
            Tractor.GetComponent<MeshRenderer>().materials[0].mainTexture = Blue;
        }

        // Volume is zeroed only when both sound and music are off.
        if (PlayerPrefs.GetString("SoundStatus") == "OFF" && PlayerPrefs.GetString("MusicStatus") == "OFF")
        {
            AudioListener.volume = 0;
        }
        isAds = false;
        if (instance == null)
        {
            instance = this;
        }
        isLevelComplete = false;
        isLevelFailed = false;
        ispause = false;
        levelFailedAd = false;
        // Play starts behind the description panel, which keeps Escape from opening the pause
        // dialog until levelDescriptionOK runs.
        islevelDiscription = true;

        if (Application.loadedLevelName == "level1")
        {
            levelReward = 500;
        }
        else if (Application.loadedLevelName == "level2")
        {
            levelReward = 800;
        }
        else if (Application.loadedLevelName == "level3")
        {
            levelReward = 1200;
        }
        else if (Application.loadedLevelName == "level4")
        {
            levelReward = 2000;
        }
        else if (Application.loadedLevelName == "level5")
        {
            levelReward = 2400;
        }
        else if (Application.loadedLevelName == "level6")
        {
            levelReward = 2900;
        }
        else if (Application.loadedLevelName == "level7")
        {
            levelReward = 3600;
        }
        else if (Application.loadedLevelName == "level8")
        {
            levelReward = 4500;
        }
    }

    void Update()
    {

        // Escape is routed by priority: close the camera dialog if it is open, else resume if
        // paused, else pause once the description is gone.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (changeCam.activeInHierarchy)
            {
                changecamOK();
            }
            else if (ispause)
            {
                Resume();
            }
            else if (!ispause && !islevelDiscription)
            {
                Pause();
            }
        }
    }

    public void Pause()
    {
        // Car sounds are silenced on every call, even when the pause below is skipped.
        RCCCarControllerV2.instance.engineSoundOn.volume = 0;
        RCCCarControllerV2.instance.engineSoundOff.volume = 0;
        RCCCarControllerV2.instance.skidSound.volume = 0;
        RCCCarControllerV2.instance.windSound.volume = 0;
        RCCCarControllerV2.instance.brakeSound.volume = 0;
        if (!islevelDiscription)
        {
            mainCanvas.SetActive(false);
            // Pausing only from normal speed stops a repeated call from reopening the dialog or
            // counting an extra ad pause.
            if (Time.timeScale == 1)
            {
                Time.timeScale = 0;
                pauseDialog.SetActive(true);
                ispause = true;
                isAds = true;
                print("level pause ads");
                // Counts pauses in PlayerPrefs and resets the count to 0 when it reaches 2, so an
                // ad is requested on every second pause, across sessions as well.
                PlayerPrefs.SetInt("PauseAdsShow", PlayerPrefs.GetInt("PauseAdsShow") + 1);
                if (PlayerPrefs.GetInt("PauseAdsShow") == 2)
                {
                    print("show video ads");
                    PlayerPrefs.SetInt("PauseAdsShow", 0);
                    AdsManager.Instance.ShowAds("click_button",0);    
                }
				
            }
        }

    }

    public void Resume()
    {
        mainCanvas.SetActive(true);
        Time.timeScale = 1;
        pauseDialog.SetActive(false);
        ispause = false;
    }

    public void LevelComplete()
    {
        RCCCarControllerV2.instance.engineSoundOn.volume = 0;
        RCCCarControllerV2.instance.engineSoundOff.volume = 0;
        RCCCarControllerV2.instance.skidSound.volume = 0;
        RCCCarControllerV2.instance.windSound.volume = 0;
        RCCCarControllerV2.instance.brakeSound.volume = 0;
        // The flag makes the panel, the stats and the ad happen once per level, even if this
        // method is called again.
        if (isLevelComplete)
        {
            return;
        }
        isLevelComplete = true;
        mainCanvas.SetActive(false);
        Time.timeScale = 0;
        levelCompletePanel.SetActive(true);
        LevelCompleteCalculateStats();
        print("Show Ads Game Over");
        AdsManager.Instance.ShowAds("game_over", 1f);
        
    }

    public void LevelFailed()
    {
        RCCCarControllerV2.instance.engineSoundOn.volume = 0;
        RCCCarControllerV2.instance.engineSoundOff.volume = 0;
        RCCCarControllerV2.instance.skidSound.volume = 0;
        RCCCarControllerV2.instance.windSound.volume = 0;
        RCCCarControllerV2.instance.brakeSound.volume = 0;
        if (isLevelFailed)
        {
            return;
        }
        isLevelFailed = true;
        mainCanvas.SetActive(false);
        levelFailedPanel.SetActive(true);
        LevelFailedCalculateStats();
        Time.timeScale = 0;
        print("Show Ads Game Over");
        AdsManager.Instance.ShowAds("game_over", 1f);
    }

    public void Home()
    {
        Application.LoadLevel("MainMenu");
    }

    public void Reload()
    {
        // Reloads the current scene by its build index.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void PlayNextLevel()
    {
        // Loads scene build index 3 rather than a named level.
        Application.LoadLevel(3);
        isAds = false;
    }

    /// <summary>
    /// Ends the description phase: shows the gameplay UI and the timer and starts time.
    /// </summary>
    public void levelDescriptionOK()
    {
        GamePlayPanel.SetActive(true);
        timer.SetActive(true);
        Time.timeScale = 1;
        mainCanvas.SetActive(true);
        levelDescriptionPanel.SetActive(false);
        islevelDiscription = false;
    }

    /// <summary>
    /// The camera choice dialog freezes time; changecamOK or Escape closes it and restarts time.
    /// </summary>
    public void ChangeCamera()
    {
        changeCam.SetActive(true);
        Time.timeScale = 0;
    }

    public void changecamOK()
    {
        Time.timeScale = 1;
        changeCam.SetActive(false);
    }

    public void LevelCompleteCalculateStats()
    {
        // The cast truncates RemainingTime before the multiply. E.g. 30 seconds left, 2 items
        // dropped, level3: 1500 - 100 + 1200 = 2600.
        timeBonus = (int)timer.GetComponent<Timer>().RemainingTime * 50;
        int itemLost = goodsGravity.itemsDropped * -50;
        int Score = timeBonus + itemLost + levelReward;

        // The stored high score is replaced when this score matches or beats it.
        if (PlayerPrefs.GetInt("highestScore") <= Score)
        {
            PlayerPrefs.SetInt("highestScore", Score);
        }
        else
        {
            print("---------");
        }
        // Each level adds a fixed cash amount to UserEarnedCash, 500 for level1 rising by 100 per
        // level, and sets a levelN key to 1 for levelSelection to check.
        if (Application.loadedLevelName == "level1")
        {
            cash = PlayerPrefs.GetInt("UserEarnedCash");
            cash = cash + 500;
            PlayerPrefs.SetInt("UserEarnedCash", cash);
            PlayerPrefs.SetInt("level2", 1);
        }
        else if (Application.loadedLevelName == "level2")
        {
            cash = PlayerPrefs.GetInt("UserEarnedCash");
            cash = cash + 600;
            PlayerPrefs.SetInt("UserEarnedCash", cash);
            PlayerPrefs.SetInt("level3", 1);
        }
        else if (Application.loadedLevelName == "level3")
        {
            cash = PlayerPrefs.GetInt("UserEarnedCash");
            cash = cash + 700;
            PlayerPrefs.SetInt("UserEarnedCash", cash);
            PlayerPrefs.SetInt("level4", 1);
        }
        else if (Application.loadedLevelName == "level4")
        {
            cash = PlayerPrefs.GetInt("UserEarnedCash");
            cash = cash + 800;
            PlayerPrefs.SetInt("UserEarnedCash", cash);
            PlayerPrefs.SetInt("level5", 1);
        }
        else if (Application.loadedLevelName == "level5")
        {
            cash = PlayerPrefs.GetInt("UserEarnedCash");
            cash = cash + 900;
            PlayerPrefs.SetInt("UserEarnedCash", cash);
            PlayerPrefs.SetInt("level6", 1);
        }
        else if (Application.loadedLevelName == "level6")
        {
            cash = PlayerPrefs.GetInt("UserEarnedCash");
            cash = cash + 1000;
            PlayerPrefs.SetInt("UserEarnedCash", cash);
            PlayerPrefs.SetInt("level7", 1);
        }
        else if (Application.loadedLevelName == "level7")
        {
            cash = PlayerPrefs.GetInt("UserEarnedCash");
            cash = cash + 1100;
            PlayerPrefs.SetInt("UserEarnedCash", cash);
            PlayerPrefs.SetInt("level8", 1);
        }
        else if (Application.loadedLevelName == "level8")
        {
            cash = PlayerPrefs.GetInt("UserEarnedCash");
            cash = cash + 1200;
            PlayerPrefs.SetInt("UserEarnedCash", cash);
            PlayerPrefs.SetInt("level8", 1);
        }
    }

    public void LevelFailedCalculateStats()
    {

    }

    /// <summary>
    /// Picks tilt steering for the car, then moves on from the control choice to the level
    /// description.
    /// </summary>
    public void Tilt()
    {
        RCCCarControllerV2.instance.useAccelerometerForSteer = true;
        ContolPanel.SetActive(false);
        levelDescriptionPanel.SetActive(true);
    }

    /// <summary>
    /// Picks on-screen button steering and otherwise does the same as Tilt.
    /// </summary>
    public void Btns()
    {
        RCCCarControllerV2.instance.useAccelerometerForSteer = false;
        ContolPanel.SetActive(false);
        levelDescriptionPanel.SetActive(true);
    }
}
