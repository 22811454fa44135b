/*
 * Builds each scene's objects for the Engine class. Start hands BuildList and Build to
 * Engine.Start, and on every scene load the engine destroys the old objects and calls Build with
 * the scene name. Build picks a builder by name, and for "levelN" it parses N after the
 * five-letter prefix. SdkStart matches no branch and loads empty. Obj puts each object in the
 * scene at once, while one made inactive stays hidden from GameObject.Find until a script
 * activates it. Private serialized fields are written through Set by reflection, and public ones
 * by plain assignment.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: the build list, and each scene's objects with the fields the scene sets.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// A scene's index here is what Application.loadedLevel reports: MainMenu is 1, Store is 2,
    /// LevelSelection is 3 and levelN is N + 3. So level3 gives 6, as a test checks.
    /// </summary>
    public static readonly string[] BuildList =
    {
        "SdkStart", "MainMenu", "Store", "LevelSelection",
        "level1", "level2", "level3", "level4", "level5", "level6", "level7", "level8"
    };

    public static void Start()
    {
        Engine.Start(BuildList, Build);
    }

    public static T Find<T>(string name)
    {
        // GameObject.Find gives null for a missing or inactive object, and the GetComponent call
        // then throws NullReferenceException. So Find only works for objects that are active when
        // it is called.
        return GameObject.Find(name).GetComponent<T>();
    }

    static void Build(string scene)
    {
        if (scene == "MainMenu")
        {
            MainMenu();
        }
        else if (scene == "Store")
        {
            Store();
        }
        else if (scene == "LevelSelection")
        {
            LevelSelection();
        }
        else if (scene.StartsWith("level"))
        {
            // "level3".Substring(5) is "3", so Level(3) runs. A name starting with "level" but not
            // followed by a number makes int.Parse throw.
            Level(int.Parse(scene.Substring(5)));
        }
    }

    static GameObject Obj(string name, bool active = true)
    {
        GameObject obj = new GameObject(name);
        obj.SetActive(active);
        return obj;
    }

    // Private [SerializeField] fields, set as the scene sets them.
    static void Set(object target, string field, object value)
    {
        // Only instance non-public fields are matched. A misspelt field gives null from GetField,
        // and SetValue on it then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static void MainMenu()
    {
        menuManager menu = Obj("Menu").AddComponent<menuManager>();
        menu.mainmenu = Obj("MainMenuPanel");
        // The quit, settings and rate dialogs start inactive, so the tests see them through
        // activeSelf or GameObject.Find only after a script opens them.
        menu.closeDialog = Obj("QuitDialog", false);
        menu.settingDialog = Obj("SettingDialog", false);
        Set(menu, "Rated", Obj("RateDialog", false));
        Set(menu, "buttonRate", Obj("RateButton"));
        // Five star images, Star0 to Star4. The rating test reads their sprite names, which are
        // "gold" and "grey" from the two sprites set below.
        Image[] stars = new Image[5];
        for (int i = 0; i < 5; i++)
        {
            stars[i] = Obj("Star" + i).AddComponent<Image>();
        }
        Set(menu, "star", stars);
        Set(menu, "starGold", new Sprite { name = "gold" });
        Set(menu, "starFail", new Sprite { name = "grey" });

        MoreGame moreGame = Obj("MoreGame").AddComponent<MoreGame>();
        // MoreGame1 to MoreGame3 each get a Button, which the tests click. Each also gets an
        // Image, stored in the private fields btn_mg1 to btn_mg3, where the loaded icon sprite
        // lands.
        for (int i = 1; i <= 3; i++)
        {
            GameObject button = Obj("MoreGame" + i);
            button.AddComponent<Button>();
            Set(moreGame, "btn_mg" + i, button.AddComponent<Image>());
        }

        GameObject music = Obj("Music");
        music.AddComponent<AudioSource>();
        music.AddComponent<SoundsController>();
    }

    static void Store()
    {
        GameObject camera = Obj("Main Camera");
        // The MainCamera tag is what Camera.main looks for.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        StoreManager store = Obj("Store").AddComponent<StoreManager>();
        store.models = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Only Model0 starts active, the default tractor. Each model can be turned with the
            // mouse through Roate3D.
            store.models[i] = Obj("Model" + i, i == 0);
            store.models[i].AddComponent<Roate3D>();
        }
    }

    static void LevelSelection()
    {
        levelSelection selection = Obj("LevelSelection").AddComponent<levelSelection>();
        selection.NextButton = Obj("Next", false);
        selection.Next = selection.NextButton.AddComponent<Button>();
        selection.LoadingDialogue = Obj("Loading", false).AddComponent<Image>();
        // Nine slots, 0 to 8. Locks start active for 2 to 8 and only LevelButton1 starts active,
        // so at build time only level1 is open and slot 0 shows neither.
        selection.Lock = new GameObject[9];
        selection.LevelButton = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            selection.Lock[i] = Obj("Lock" + i, i > 1);
            selection.LevelButton[i] = Obj("LevelButton" + i, i == 1);
        }
    }

    static void Level(int level)
    {
        game_Manager manager = Obj("GameManager").AddComponent<game_Manager>();
        manager.mainCanvas = Obj("MainCanvas");
        manager.pauseDialog = Obj("PauseDialog", false);
        manager.levelCompletePanel = Obj("LevelCompletePanel", false);
        manager.levelFailedPanel = Obj("LevelFailedPanel", false);
        manager.levelDescriptionPanel = Obj("LevelDescription", false);
        manager.GamePlayPanel = Obj("GamePlayPanel", false);
        manager.ContolPanel = Obj("ControlPanel");
        manager.changeCam = Obj("ChangeCamera", false);
        manager.Red = new Texture { name = "Red" };
        manager.Blue = new Texture { name = "Blue" };
        Timer timer = Obj("Timer", false).AddComponent<Timer>();
        // Level 1 gets 60 + 15 = 75 s and level 8 gets 60 + 120 = 180 s.
        timer.RemainingTime = 60 + 15 * level;
        timer.timeText = Obj("TimeText").AddComponent<Text>();
        // The timer's object starts inactive, so it does not count down until a script activates
        // it. The steering test shows levelDescriptionOK doing so.
        manager.timer = timer.gameObject;

        GameObject tractor = Obj("Tractor");
        // The "Player" tag marks the tractor, and the "Terrain" tag below is the one surface whose
        // collision drops a cargo item in the tests.
        tractor.tag = "Player";
        tractor.AddComponent<Rigidbody>();
        tractor.AddComponent<Collider>();
        // The tractor starts with the "Default" texture. After choosing store item 1, the test
        // finds "Red" here once the level loads.
        tractor.AddComponent<MeshRenderer>().materials[0].mainTexture = new Texture { name = "Default" };
        tractor.AddComponent<RCCCarControllerV2>();
        manager.Tractor = tractor;
        Obj("Terrain").tag = "Terrain";

        ArrowLookAt arrow = Obj("Arrow").AddComponent<ArrowLookAt>();
        GameObject fadeCamera = Obj("FadeCamera");
        // Alpha 1 is fully black, and with the default fadeDir of -1 the fade runs toward clear
        // from the first frame.
        fadeCamera.AddComponent<FadeOutCamera>().alpha = 1;
        GameObject blackOut = Obj("BlackOut", false);
        GameObject finish = Obj("Finish", false);
        finish.transform.position = new Vector3(100, 0, 200);
        // The points are built from the last back to the first, so each already has its next
        // object: Point1 leads to Point2, which leads to Finish.
        PickupPoint second = Point("Point2", new Vector3(100, 0, 100), finish, tractor, arrow, fadeCamera, blackOut);
        PickupPoint first = Point("Point1", new Vector3(0, 0, 100), second.gameObject, tractor, arrow, fadeCamera, blackOut);
        // Point2 is made active before this line so its Point call works like Point1's. It is then
        // hidden until Point1's delivery reveals it.
        second.gameObject.SetActive(false);
        // The order matches ArrowLookAt.updateTarget, which moves one index on per delivery:
        // Point1 at (0, 0, 100), then Point2 at (100, 0, 100), then Finish at (100, 0, 200).
        arrow.targets = new Transform[] { first.transform, second.transform, finish.transform };

        // With totalObjects of 4 this makes Cargo0 to Cargo3 under Point1Load. They start
        // kinematic and without gravity; the cargo test finds both switched on after half a
        // second.
        for (int i = 0; i < first.totalObjects; i++)
        {
            GameObject item = Obj("Cargo" + i);
            item.transform.parent = first.objectsToUnload.transform;
            item.AddComponent<Rigidbody>().isKinematic = true;
            item.GetComponent<Rigidbody>().useGravity = false;
            item.AddComponent<goodsGravity>().pickupPoint = first.gameObject;
        }
    }

    static PickupPoint Point(string name, Vector3 position, GameObject next, GameObject tractor, ArrowLookAt arrow, GameObject fadeCamera, GameObject blackOut)
    {
        PickupPoint point = Obj(name).AddComponent<PickupPoint>();
        point.transform.position = position;
        point.currentPoint = point.gameObject;
        point.nextPoint = next;
        point.firsttrector = tractor;
        // The restart marker sits on the point itself. After Point1's delivery the tractor is
        // found at z = 100, the marker's position.
        point.nextractor2 = Obj(name + "NextStart");
        point.nextractor2.transform.position = position;
        point.DirectionalArrow = arrow.gameObject;
        point.fadeCamera = fadeCamera;
        point.BlackOut = blackOut;
        point.objectsToUnload = Obj(name + "Load");
        point.loadedObjects = Obj(name + "Unloaded", false);
        point.sidewals = Obj(name + "SideWalls", false);
        // Four items per point. The Contained text is the counter the tests read, for example "3"
        // after one item falls.
        point.totalObjects = 4;
        point.total = Obj(name + "Total").AddComponent<Text>();
        point.contained = Obj(name + "Contained").AddComponent<Text>();
        return point;
    }
}
