/*
 * Plays one path through the game against the Engine class: the main menu, Play into the store,
 * tractor 1, the level selection, level1 with a delivery at Point1, level complete and the way to
 * the next level. Show prints each stage. It first steps one frame, so the new scene's scripts
 * have had Awake and Start before their state is read.
 */
using System;
using System.Linq;
using UnityEngine;

// One played path, as a player gives it; the engine's part is Scenes and the stand-in in stubs/.
Scenes.Start();
// Build index 1 is "MainMenu" in Scenes.BuildList (index 0 is SdkStart).
Application.LoadLevel(1);
Show();

Scenes.Find<menuManager>("Menu").Play();
Show();

StoreManager store = Scenes.Find<StoreManager>("Store");
store.SelectItem(1);
Engine.Step();
store.Next();
Show();

levelSelection selection = Scenes.Find<levelSelection>("LevelSelection");
selection.SelectScene("level1");
selection.DisplayLoading();
// Run(4) is 32 frames of 0.125 s. The level-selection test shows the load started by
// DisplayLoading completing at the frame that reaches 4 s, so level1 is loaded afterwards.
Engine.Run(4);
Show();

game_Manager manager = Scenes.Find<game_Manager>("GameManager");
GameObject tractor = GameObject.Find("Tractor");
manager.Btns();
manager.levelDescriptionOK();
Engine.Run(1);
Console.WriteLine($"tractor at {tractor.transform.position}, texture {tractor.GetComponent<MeshRenderer>().materials[0].mainTexture.name}");
Engine.Send(GameObject.Find("Cargo0"), "OnCollisionEnter", new Collision(GameObject.Find("Terrain")));
Console.WriteLine("Point1 counter: " + Scenes.Find<UnityEngine.UI.Text>("Point1Contained").text);
Engine.Send(GameObject.Find("Point1"), "OnTriggerEnter", tractor.GetComponent<Collider>());
Engine.Run(7);
Console.WriteLine($"delivered: tractor at {tractor.transform.position}, time left {Scenes.Find<Timer>("Timer").RemainingTime:F1} s");
manager.LevelComplete();
Console.WriteLine($"level complete: time bonus {manager.timeBonus}, cash {PlayerPrefs.GetInt("UserEarnedCash")}, high score {PlayerPrefs.GetInt("highestScore")}");

manager.PlayNextLevel();
Show();

void Show()
{
    Engine.Step();
    Console.WriteLine("scene: " + Application.loadedLevelName);
    if (Application.loadedLevelName == "LevelSelection")
    {
        // level1 is always listed. Levels 2 to 8 are listed only once PlayerPrefs holds 1 under
        // "level2" to "level8".
        Console.WriteLine("open levels: " + string.Join(" ", Enumerable.Range(1, 8).Where(i => i == 1 || PlayerPrefs.GetInt("level" + i) == 1).Select(i => "level" + i)));
    }
}
