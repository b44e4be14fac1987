/*
 * Runs the map scene without a player. It points the save folder at the first argument, starts a
 * game server and aims Settings.ServerUrl at it, and builds the map when its scene loads. After
 * four seconds of frames it prints each interactable level with its star count, then the coins,
 * the highest level and the open popups.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Opens the map scene on the engine stand-in, runs a few seconds of frames and prints the map.
/// Usage: dotnet run --project example -- DATA_FOLDER
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Application.persistentDataPath = args.Length > 0 ? args[0] : "data";
        using (GameServer server = new GameServer())
        {
            Settings.ServerUrl = server.Url;
            MapSelectionController map = null;
            // The handler is subscribed before LoadScene so that it runs for this load.
            SceneManager.sceneLoaded += (scene, mode) => {
                if (scene.name == Settings.MapSelectScene) map = MapScene.Build();
            };
            SceneManager.LoadScene(Settings.MapSelectScene);
            Engine.Run(4f);

            // Reads back the private level array that MapScene set, where index i holds level i +
            // 1.
            GameObject[] levels = (GameObject[])typeof(MapSelectionController).GetField("_mapsBtnList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(map);
            foreach (GameObject level in levels)
            {
                GameObject button = GameObjectHelper.FindInChildren(level, Settings.MapButton);
                // Levels whose button is not interactable are skipped and covered by the single
                // locked line below.
                if (!button.GetComponent<NonCanvasButton>().Interactable) continue;
                int stars = 0;
                foreach (string star in new[] { Settings.MapStar1, Settings.MapStar2, Settings.MapStar3 })
                {
                    if (GameObjectHelper.FindInChildren(button, star).GetComponent<SpriteRenderer>().sprite == map.starUI) stars++;
                }
                Console.WriteLine("{0}: open, {1} stars", level.name, stars);
            }
            Console.WriteLine("Other levels: locked");
            // The cast truncates the float balance, so for example 12.9 prints as 12.
            Console.WriteLine("Coins: {0}", (int)UserData.Instance.Scoin);
            Console.WriteLine("Highest level: {0}", UserData.Instance.HightestLevel);
            // Closing a popup deactivates it, and Unity's FindObjectsOfType skips inactive
            // objects, so only open popups are printed.
            foreach (Popup popup in UnityEngine.Object.FindObjectsOfType<Popup>())
            {
                Console.WriteLine("Open popup: {0} {1}", popup.name, popup.level > 0 ? "(level " + popup.level + ")" : "");
            }
        }
    }
}
