/*
 * Drives the level select screen. Update polls PlayerPrefs every frame to reveal buttons for
 * unlocked levels and enables Next once a level is picked. SelectScene records the chosen scene
 * name and shows the start button only for playable levels. DisplayLoading shows a loading image,
 * requests an ad and then loads the chosen scene by name. The level2 to level8 keys are written by
 * game_Manager when a level is completed.
 */
using UnityEngine;
using UnityEngine.UI;


public class levelSelection : MonoBehaviour
{
    string CurrentLevel;
    public Button Next;
    public GameObject[] Lock;
    public GameObject[] LevelButton;
    public GameObject NextButton;
    public Image LoadingDialogue;
    void Awake()
    {
        // Only raises the global listener volume; music being off leaves it unchanged.
        if (PlayerPrefs.GetString("MusicStatus") == "ON")
        {
            AudioListener.volume = 1;
        }
        // timeScale is global and survives scene loads, so it is reset here; the Invoke delays in
        // DisplayLoading need it above zero.
        Time.timeScale = 1;
    }
    void Update()
    {
        // Array slot numbers equal level numbers, so Lock and LevelButton need at least nine
        // entries; slots 0 and 1 are not touched here, and level 1 needs no key.
        if (PlayerPrefs.GetInt("level2") == 1)
        {
            Lock[2].SetActive(false);
            LevelButton[2].SetActive(true);
        }
        if (PlayerPrefs.GetInt("level3") == 1)
        {
            Lock[3].SetActive(false);
            LevelButton[3].SetActive(true);
        }
        if (PlayerPrefs.GetInt("level4") == 1)
        {
            Lock[4].SetActive(false);
            LevelButton[4].SetActive(true);
        }
        if (PlayerPrefs.GetInt("level5") == 1)
        {
            Lock[5].SetActive(false);
            LevelButton[5].SetActive(true);
        }
        if (PlayerPrefs.GetInt("level6") == 1)
        {
            Lock[6].SetActive(false);
            LevelButton[6].SetActive(true);
        }
        if (PlayerPrefs.GetInt("level7") == 1)
        {
            Lock[7].SetActive(false);
            LevelButton[7].SetActive(true);
        }
        if (PlayerPrefs.GetInt("level8") == 1)
        {
            Lock[8].SetActive(false);
            LevelButton[8].SetActive(true);
        }
        // Escape acts only in the scene named LevelSelection and goes to build index 1.
        if ((Input.GetKeyDown(KeyCode.Escape)) && (Application.loadedLevelName == "LevelSelection"))
        {
            Application.LoadLevel(1);
        }
        // Next stays disabled until SelectScene has stored a level name.
        if (CurrentLevel == null)
        {
            Next.interactable = false;
        }
        else
        {
            Next.interactable = true;
        }
    }

    public void SelectScene(string levelName)
    {
        CurrentLevel = levelName;
        // level1 is always playable, while level2 to level8 need their unlock key equal to 1;
        // unknown names leave NextButton unchanged.
        if (CurrentLevel == "level1")
        {
            NextButton.SetActive(true);
        }
        else if (CurrentLevel == "level2")
        {
            if (PlayerPrefs.GetInt("level2") != 1)
            {
                NextButton.SetActive(false);
            }
            else
            {
                NextButton.SetActive(true);
            }
        }
        else if (CurrentLevel == "level3")
        {
            if (PlayerPrefs.GetInt("level3") != 1)
            {
                NextButton.SetActive(false);
            }
            else
            {
                NextButton.SetActive(true);
            }
        }
        else if (CurrentLevel == "level4")
        {
            if (PlayerPrefs.GetInt("level4") != 1)
            {
                NextButton.SetActive(false);
            }
            else
            {
                NextButton.SetActive(true);
            }
        }
        else if (CurrentLevel == "level5")
        {
            if (PlayerPrefs.GetInt("level5") != 1)
            {
                NextButton.SetActive(false);
            }
            else
            {
                NextButton.SetActive(true);
            }
        }
        else if (CurrentLevel == "level6")
        {
            if (PlayerPrefs.GetInt("level6") != 1)
            {
                NextButton.SetActive(false);
            }
            else
            {
                NextButton.SetActive(true);
            }
        }
        else if (CurrentLevel == "level7")
        {
            if (PlayerPrefs.GetInt("level7") != 1)
            {
                NextButton.SetActive(false);
            }
            else
            {
                NextButton.SetActive(true);
            }
        }
        else if (CurrentLevel == "level8")
        {
            if (PlayerPrefs.GetInt("level8") != 1)
            {
                NextButton.SetActive(false);
            }
            else
            {
                NextButton.SetActive(true);
            }
        }

    }

    /// <summary>
    /// Invoke uses scaled time, so timeScale must be nonzero: the ad is requested after 2 seconds
    /// and the scene loads after 4.
    /// </summary>
    public void DisplayLoading()
    {
        LoadingDialogue.gameObject.SetActive(true);
        Invoke("LoadLevel", 4f);
        Invoke("LoadAd", 2f);

        Time.timeScale = 1;
    }

    public void LoadLevel()
    {
        // Loads by the name given to SelectScene, so it needs a prior selection.
        Application.LoadLevel(CurrentLevel);
    }

    public void Back()
    {
        Application.LoadLevel(2);
    }
    void LoadAd()
    {
        AdsManager.Instance.ShowAds("click_button", 0);
    }
}
