/*
 * Runs each game scenario against the Engine class, one xUnit fact per behaviour. The tests share
 * the engine's static lists, PlayerPrefs, AdsManager.Instance and static fields of the scripts. So
 * parallel runs are turned off for the assembly, and a test that changes such a static, like
 * StoreManager.currentItem or ConstantSdk.listMoreApp, sets it back. Load starts clean, clearing
 * objects, clocks, prefs and the ad log, and steps one frame so Awake and Start have run. Reload
 * keeps prefs across a scene change, and Play also chooses button steering and dismisses the
 * description. Every duration is a multiple of the 0.125 s frame, so Run(t) takes 8t frames.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static void Load(string scene)
    {
        Scenes.Start();
        PlayerPrefs.DeleteAll();
        AdsManager.Instance.placements.Clear();
        Application.LoadLevel(scene);
        // Without this frame, the new scene's behaviours would not yet have run Awake or Start.
        Engine.Step();
    }

    static void Reload(string scene)
    {
        Application.LoadLevel(scene);
        Engine.Step();
    }

    /// <summary>
    /// A pressed key lasts one frame, because Step clears the keys after Update has seen them.
    /// </summary>
    static void Escape()
    {
        Input.Press(KeyCode.Escape);
        Engine.Step();
    }

    static GameObject Obj(string name) => GameObject.Find(name);
    static menuManager Menu() => Scenes.Find<menuManager>("Menu");
    static game_Manager Manager() => Scenes.Find<game_Manager>("GameManager");

    static game_Manager Play(string level)
    {
        Load(level);
        Manager().Btns();
        Manager().levelDescriptionOK();
        // One frame with the timer and gameplay objects active, so their Start has run before the
        // test goes on.
        Engine.Step();
        return Manager();
    }

    [Fact]
    public void PlayOpensTheStore()
    {
        Load("MainMenu");
        Menu().Play();
        Assert.Equal("Store", Application.loadedLevelName);
    }

    [Fact]
    public void SettingsStopTimeAndSaveSoundAndMusic()
    {
        Load("MainMenu");
        menuManager menu = Menu();
        menu.Setting();
        Assert.True(menu.settingDialog.activeSelf);
        // Opening settings stops time, and Escape both closes the dialog and restores a time scale
        // of 1.
        Assert.Equal(0, Time.timeScale);
        Escape();
        Assert.False(menu.settingDialog.activeSelf);
        Assert.False(menu.closeDialog.activeSelf);
        Assert.Equal(1, Time.timeScale);
        menu.ButtonSound("OFF");
        menu.ButtonMusic("ON");
        Assert.Equal("OFF", PlayerPrefs.GetString("SoundStatus"));
        Assert.Equal("ON", PlayerPrefs.GetString("MusicStatus"));
    }

    [Fact]
    public void EscapeOpensAndClosesTheQuitDialog()
    {
        Load("MainMenu");
        menuManager menu = Menu();
        Escape();
        Assert.True(menu.closeDialog.activeSelf);
        Assert.False(menu.mainmenu.activeSelf);
        Escape();
        Assert.False(menu.closeDialog.activeSelf);
        Assert.True(menu.mainmenu.activeSelf);
        // The quit dialog is opened a third time so that No can be checked to close it.
        Escape();
        menu.No();
        Assert.False(menu.closeDialog.activeSelf);
        menu.Yes();
        Assert.True(Application.quit);
        // The flag is cleared so the next check shows ButtonQuit quitting on its own. It asks for
        // the "click_button" ad at once and has quit within 2 s (16 frames).
        Application.quit = false;
        menu.ButtonQuit();
        Assert.Equal(new[] { "click_button" }, AdsManager.Instance.placements);
        Engine.Run(2);
        Assert.True(Application.quit);
    }

    [Fact]
    public void RatingOpensTheStorePageOnlyForFiveStars()
    {
        Load("MainMenu");
        menuManager menu = Menu();
        menu.ButtonRateUs();
        menu.ButtonRateClick();
        // Both the plain rate click and the close click leave the rate dialog hidden, so Find
        // gives null.
        Assert.Null(Obj("RateDialog"));
        menu.ButtonRateUs();
        menu.CloseRated();
        menu.ButtonRateUs();
        menu.ButtonCloseClick();
        Assert.Null(Obj("RateDialog"));

        // Time is stopped, so what follows shows the five-star path waiting on real time. One URL
        // is opened within 0.875 s, while the dialog is still up. A second URL is opened and the
        // dialog closes on the frame that reaches 1 s.
        Time.timeScale = 0;
        menu.ButtonRateUs();
        menu.ButtonStar(5);
        menu.ButtonStar(4);
        // After ButtonStar(5) then ButtonStar(4), only the first four stars stay gold.
        Assert.Equal("gold gold gold gold grey", string.Join(" ", Enumerable.Range(0, 5).Select(i => Scenes.Find<Image>("Star" + i).sprite.name)));
        Engine.Run(0.875f);
        Assert.Single(Application.openedURLs);
        Assert.NotNull(Obj("RateDialog"));
        Engine.Step();
        Assert.Equal(2, Application.openedURLs.Count);
        Assert.Null(Obj("RateDialog"));
    }

    [Fact]
    public void MoreGamesUseTheSdkEntriesOrTheFixedLinks()
    {
        string icon = Path.Combine(Path.GetTempPath(), "moregame.png");
        byte[] png = new byte[24];
        // The width and height are read as big-endian ints from bytes 16 to 19 and 20 to 23, so
        // these two bytes make a 64 by 32 icon.
        png[19] = 64;
        png[23] = 32;
        File.WriteAllBytes(icon, png);
        ConstantSdk.listMoreApp = Enumerable.Range(1, 3).Select(i => new MoreApp { icon = "file://" + icon, url = "market://details?id=sdk" + i }).ToList();
        Load("MainMenu");
        // The extra frame lets the icon load finish, since WWW's data is ready by the next frame.
        Engine.Step();
        Texture2D texture = Scenes.Find<Image>("MoreGame2").sprite.texture;
        Assert.Equal((64, 32), (texture.width, texture.height));
        Scenes.Find<Button>("MoreGame3").onClick.Invoke();
        Assert.Equal("market://details?id=sdk3", Application.openedURLs.Last());

        // With only two entries left from the SDK, the buttons fall back to fixed links. MoreGame1
        // then opens com.example.moregame1.
        ConstantSdk.listMoreApp.RemoveAt(2);
        Load("MainMenu");
        Scenes.Find<Button>("MoreGame1").onClick.Invoke();
        Assert.Equal("market://details?id=com.example.moregame1", Application.openedURLs.Last());
        // Set back to null so later tests see no SDK list.
        ConstantSdk.listMoreApp = null;
    }

    [Fact]
    public void SoundFollowsTheSavedSettings()
    {
        Load("MainMenu");
        Menu().ButtonSound("OFF");
        Reload("MainMenu");
        Assert.True(Scenes.Find<AudioSource>("Music").mute);
        foreach (string status in new[] { "ON", "other" })
        {
            PlayerPrefs.SetString("SoundStatus", status);
            Application.LoadLevel("MainMenu");
            // The scene is loaded without a frame, and Music is muted before its scripts first
            // run. So the mute state after the Step is the script's choice: unmuted only for "ON",
            // so "other" counts as off.
            Scenes.Find<AudioSource>("Music").mute = true;
            Engine.Step();
            Assert.Equal(status != "ON", Scenes.Find<AudioSource>("Music").mute);
        }

        PlayerPrefs.SetString("SoundStatus", "OFF");
        PlayerPrefs.SetString("MusicStatus", "ON");
        Reload("level1");
        // MusicStatus sets AudioListener.volume: 1 for "ON" and 0 for "OFF", both in a level and
        // on the level selection.
        Assert.Equal(1, AudioListener.volume);
        PlayerPrefs.SetString("MusicStatus", "OFF");
        Reload("level1");
        Assert.Equal(0, AudioListener.volume);
        PlayerPrefs.SetString("MusicStatus", "ON");
        Reload("LevelSelection");
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void StorePicksSpinsAndColoursTheTractor()
    {
        Load("Store");
        StoreManager store = Scenes.Find<StoreManager>("Store");
        store.SelectItem(1);
        // Choosing item 1 deactivates Model0, so Find gives null.
        Assert.Null(Obj("Model0"));
        Engine.Step();
        Transform model = Obj("Model1").transform;
        Input.mousePosition = Vector3.zero;
        Engine.Send(model.gameObject, "OnMouseDown");
        // A drag of 100 pixels to the right after OnMouseDown at x = 0 turns the model so its
        // forward points mostly to negative x. After the button is released, a further move of 200
        // pixels leaves it unchanged.
        Input.mousePosition = new Vector3(100, 0, 0);
        Engine.Step();
        Assert.True(model.forward.x < -0.5f);
        Input.ReleaseMouse();
        Engine.Step();
        Vector3 spun = model.forward;
        Input.mousePosition = new Vector3(300, 0, 0);
        Engine.Step();
        Assert.Equal(spun, model.forward);
        store.Next();
        Assert.Equal("LevelSelection", Application.loadedLevelName);
        Reload("level1");
        Assert.Equal("Red", Obj("Tractor").GetComponent<MeshRenderer>().materials[0].mainTexture.name);
        // The static choice survives scene loads, so it is reset to the default tractor for other
        // tests.
        StoreManager.currentItem = 0;
    }

    [Fact]
    public void LevelSelectionOpensUnlockedLevels()
    {
        Load("LevelSelection");
        levelSelection selection = Scenes.Find<levelSelection>("LevelSelection");
        // The Next button starts not interactable, and selecting a locked level2 leaves it hidden.
        Assert.False(selection.Next.interactable);
        selection.SelectScene("level2");
        Assert.False(selection.NextButton.activeSelf);
        PlayerPrefs.SetInt("level2", 1);
        // One frame after level2 is unlocked in PlayerPrefs, its lock is gone and its button
        // shows, while level3 stays locked.
        Engine.Step();
        Assert.Null(Obj("Lock2"));
        Assert.NotNull(Obj("LevelButton2"));
        Assert.NotNull(Obj("Lock3"));
        selection.SelectScene("level2");
        Assert.True(selection.NextButton.activeSelf);
        selection.SelectScene("level3");
        Assert.False(selection.NextButton.activeSelf);
        selection.SelectScene("level1");
        Assert.True(selection.NextButton.activeSelf);
        Engine.Step();
        // Next becomes interactable only one frame after a selectable level is chosen.
        Assert.True(selection.Next.interactable);

        selection.DisplayLoading();
        Assert.NotNull(Obj("Loading"));
        // Timeline from DisplayLoading: no ad through 1.875 s, one ad at 2 s, still on
        // LevelSelection at 3.875 s, and level1 loaded at 4 s.
        Engine.Run(1.875f);
        Assert.Empty(AdsManager.Instance.placements);
        Engine.Step();
        Assert.Single(AdsManager.Instance.placements);
        Engine.Run(1.875f);
        Assert.Equal("LevelSelection", Application.loadedLevelName);
        Engine.Step();
        Assert.Equal("level1", Application.loadedLevelName);

        Reload("LevelSelection");
        // On the level selection, Escape goes back to MainMenu and Back goes to the Store.
        Escape();
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Reload("LevelSelection");
        Scenes.Find<levelSelection>("LevelSelection").Back();
        Assert.Equal("Store", Application.loadedLevelName);
    }

    [Fact]
    public void SteeringChoiceShowsTheDescriptionThenPlayStarts()
    {
        Load("level1");
        game_Manager manager = Manager();
        // Escape before a steering choice does not open the pause dialog.
        Escape();
        Assert.False(manager.pauseDialog.activeSelf);
        manager.Tilt();
        Assert.True(RCCCarControllerV2.instance.useAccelerometerForSteer);
        // Btns turns accelerometer steering back off after Tilt, hides the control panel and shows
        // the level description. Its OK then shows the gameplay panel and starts the timer.
        manager.Btns();
        Assert.False(RCCCarControllerV2.instance.useAccelerometerForSteer);
        Assert.False(manager.ContolPanel.activeSelf);
        Assert.True(manager.levelDescriptionPanel.activeSelf);
        manager.levelDescriptionOK();
        Assert.False(manager.levelDescriptionPanel.activeSelf);
        Assert.True(manager.GamePlayPanel.activeSelf);
        Assert.True(manager.timer.activeSelf);
    }

    [Fact]
    public void PauseShowsAnAdEverySecondPauseAndEscapeClosesTheCameraFirst()
    {
        game_Manager manager = Play("level1");
        Escape();
        Assert.True(manager.pauseDialog.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // The ad log stays empty through the Escape pause and this first Pause call, and gets its
        // one entry on the second Pause call below.
        manager.Pause();
        Escape();
        Assert.False(manager.pauseDialog.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(AdsManager.Instance.placements);
        manager.Pause();
        Assert.Single(AdsManager.Instance.placements);

        manager.ChangeCamera();
        // Escape with the camera dialog open closes that dialog and opens the pause dialog. A
        // second Escape then closes the pause dialog.
        Escape();
        Assert.False(manager.changeCam.activeSelf);
        Assert.True(manager.pauseDialog.activeSelf);
        Escape();
        Assert.False(manager.pauseDialog.activeSelf);
        manager.ChangeCamera();
        // The camera dialog stops time, and changecamOK hides it and restores a time scale of 1.
        Assert.Equal(0, Time.timeScale);
        manager.changecamOK();
        Assert.False(manager.changeCam.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void DeliveryMovesTheTractorAndTurnsTheArrowToTheNextPoint()
    {
        Play("level1");
        GameObject tractor = Obj("Tractor");
        Transform arrow = Obj("Arrow").transform;
        FadeOutCamera fade = Scenes.Find<FadeOutCamera>("FadeCamera");
        // The arrow at the origin faces Point1 at (0, 0, 100), so its forward is close to (0, 0,
        // 1).
        Assert.True(arrow.forward.z > 0.99f);
        Assert.True(fade.alpha < 1);
        // Turned toward black so the fade's return to clear can be seen after the delivery.
        fade.fadeDir = 1;
        Engine.Send(Obj("Point1"), "OnTriggerEnter", tractor.GetComponent<Collider>());
        // Entering the trigger stops time, yet BlackOut appears on the frame that reaches 1 s, so
        // the delivery's waits run on real time.
        Assert.Equal(0, Time.timeScale);
        Engine.Run(0.875f);
        Assert.Null(Obj("BlackOut"));
        Engine.Step();
        Assert.NotNull(Obj("BlackOut"));
        // By 4 s the delivery is done: Point2 is shown, Point1 and its load are gone, the unloaded
        // set is shown and the tractor is at z = 100. Time runs again and BlackOut is hidden.
        Engine.Run(3);
        Assert.NotNull(Obj("Point2"));
        Assert.Null(Obj("Point1"));
        Assert.Null(Obj("Point1Load"));
        Assert.NotNull(Obj("Point1Unloaded"));
        Assert.Equal(100, tractor.transform.position.z);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Obj("BlackOut"));
        Engine.Step();
        // Aimed now at Point2 at (100, 0, 100) from the origin, the forward's x is about 0.707.
        Assert.True(arrow.forward.x > 0.7f);
        Engine.Run(2.75f);
        // After 2.75 s more the fade has reached black. One frame later it is reset to clear with
        // fadeDir -1, and FadeCamera is gone.
        Assert.Equal(1, fade.alpha);
        Engine.Step();
        Assert.Equal((0f, -1), (fade.alpha, fade.fadeDir));
        Assert.Null(Obj("FadeCamera"));
    }

    [Fact]
    public void CargoFallsAndOnlyTheTerrainDropsIt()
    {
        Load("level1");
        Engine.Run(0.375f);
        // Cargo stays kinematic for the first 0.375 s and is dropped onto gravity on the fourth
        // frame, at 0.5 s.
        Assert.True(Scenes.Find<Rigidbody>("Cargo0").isKinematic);
        Engine.Step();
        Assert.False(Scenes.Find<Rigidbody>("Cargo0").isKinematic);
        Assert.True(Scenes.Find<Rigidbody>("Cargo0").useGravity);
        // A hit from the tractor leaves the item in place, while a hit on the terrain destroys it.
        // The counter goes from 4 to 3 and goodsGravity.itemsDropped reads 1.
        Engine.Send(Obj("Cargo1"), "OnCollisionEnter", new Collision(Obj("Tractor")));
        Assert.NotNull(Obj("Cargo1"));
        Engine.Send(Obj("Cargo0"), "OnCollisionEnter", new Collision(Obj("Terrain")));
        Assert.Null(Obj("Cargo0"));
        Assert.Equal("3", Scenes.Find<Text>("Point1Contained").text);
        Assert.Equal(1, goodsGravity.itemsDropped);
    }

    [Fact]
    public void TimerStopsWithTimeAndFailsTheLevelAtZero()
    {
        Load("level1");
        game_Manager manager = Manager();
        Timer timer = manager.timer.GetComponent<Timer>();
        timer.RemainingTime = 2;
        manager.Btns();
        manager.levelDescriptionOK();
        Engine.Step();
        // After one frame, 2 − 0.125 = 1.875 s is left, shown as the whole-second "1".
        Assert.Equal("1", timer.timeText.text);
        manager.Pause();
        Engine.Run(1);
        // While paused, time is stopped, so 8 frames take nothing off the clock.
        Assert.Equal(1.875f, timer.RemainingTime);
        manager.Resume();
        Engine.Run(1.75f);
        // After resuming, 14 frames leave 0.125 s, so the level has not failed. The next frame
        // reaches 0 and shows the failed panel.
        Assert.False(manager.levelFailedPanel.activeSelf);
        Engine.Step();
        Assert.True(manager.levelFailedPanel.activeSelf);
    }

    [Fact]
    public void LevelCompletePaysOnce()
    {
        game_Manager manager = Play("level2");
        manager.LevelComplete();
        manager.LevelComplete();
        Assert.True(manager.levelCompletePanel.activeSelf);
        // A second LevelComplete changes nothing. Level 2 pays 400 + 100 × 2 = 600, unlocks
        // level3, and asks for one "game_over" ad.
        Assert.Equal(600, PlayerPrefs.GetInt("UserEarnedCash"));
        Assert.Equal(1, PlayerPrefs.GetInt("level3"));
        Assert.Equal(new[] { "game_over" }, AdsManager.Instance.placements);
    }

    [Fact]
    public void ScoreCashAndUnlocks()
    {
        Load("level1");
        Manager().timer.GetComponent<Timer>().RemainingTime = 12.9f;
        Engine.Send(Obj("Cargo0"), "OnCollisionEnter", new Collision(Obj("Terrain")));
        Engine.Send(Obj("Cargo1"), "OnCollisionEnter", new Collision(Obj("Terrain")));
        Manager().LevelComplete();
        // With 12.9 s left and two items dropped, the high score the test expects is 12 × 50 − 100
        // + 500 = 1000. A run with 1 s left then leaves it at 1000.
        Assert.Equal(12 * 50 - 100 + 500, PlayerPrefs.GetInt("highestScore"));
        Reload("level1");
        Manager().timer.GetComponent<Timer>().RemainingTime = 1;
        Manager().LevelComplete();
        Assert.Equal(1000, PlayerPrefs.GetInt("highestScore"));
        for (int level = 1; level <= 8; level++)
        {
            int cash = PlayerPrefs.GetInt("UserEarnedCash");
            Reload("level" + level);
            Manager().LevelComplete();
            Assert.Equal(cash + 400 + 100 * level, PlayerPrefs.GetInt("UserEarnedCash"));
            // Each level pays 400 + 100 × level and unlocks the next. Level 8 only sets level8
            // again, so level9 stays 0.
            Assert.Equal(1, PlayerPrefs.GetInt("level" + System.Math.Min(level + 1, 8)));
        }
        Assert.Equal(0, PlayerPrefs.GetInt("level9"));
    }

    [Fact]
    public void LevelFailedShowsThePanelOnce()
    {
        game_Manager manager = Play("level1");
        manager.LevelFailed();
        manager.LevelFailed();
        Assert.True(manager.levelFailedPanel.activeSelf);
        // A second LevelFailed changes nothing. The failed panel shows, the main canvas hides, and
        // one "game_over" ad is asked for.
        Assert.False(manager.mainCanvas.activeSelf);
        Assert.Equal(new[] { "game_over" }, AdsManager.Instance.placements);
    }

    [Fact]
    public void AfterALevelHomeReloadAndNext()
    {
        Load("level3");
        Manager().Reload();
        // Reload loads the same level again, at build index 6 for level3.
        Assert.Equal(("level3", 6), (Application.loadedLevelName, Application.loadedLevel));
        Engine.Step();
        Manager().PlayNextLevel();
        // PlayNextLevel goes to the level selection and Home goes to MainMenu.
        Assert.Equal("LevelSelection", Application.loadedLevelName);
        Reload("level3");
        Manager().Home();
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
