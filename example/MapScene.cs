/*
 * Builds the map selection scene in code: an inactive holder of effect prefabs, a
 * MapSelectionController on an inactive root whose public fields are assigned one by one, sixty
 * level objects each holding a button with three star and three friend children, and a camera that
 * follows the map content. The root is activated only at the end, after every field and the
 * private level array are set.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the map scene: builds its objects and wires their fields.
/// </summary>
public static class MapScene
{
    public const int LevelCount = 60;

    public static MapSelectionController Build()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject prefabs = new GameObject("Prefabs");
        // An inactive parent keeps the scripts on the prefab objects from running while they wait
        // to be copied.
        prefabs.SetActive(false);

        GameObject root = new GameObject("MapSelection");
        // Built inactive so that Unity runs the controller's Awake and OnEnable only when the root
        // is activated at the end, with all of its fields already set.
        root.SetActive(false);
        MapSelectionController map = root.AddComponent<MapSelectionController>();
        RectTransform content = UI("MapContent", root);
        content.anchoredPosition = new Vector2(0f, 4150f);
        map.mapContentPanel = content;
        map.mapScrollRect = UI("MapScroll", root).gameObject.AddComponent<ScrollRect>();
        map.mapScrollRect.content = content;
        map.coinText = UI("ScoinText", root).gameObject.AddComponent<Text>();
        // The tag lets StatsManager find this label by tag and write the coin count into it.
        map.coinText.tag = Settings.ScoinTextTag;
        // The energy label is not kept on the controller, so StatsManager reaches it only through
        // this tag.
        UI("EnergyText", root).gameObject.AddComponent<Text>().tag = Settings.EnergyTextTag;
        map.avatar = UI("Avatar", root);
        map.avatar.gameObject.AddComponent<Image>();
        map.username = UI("Username", root);
        map.username.gameObject.AddComponent<Text>();
        map.loginFBBtn = UI("LoginFBBtn", root);
        // Program counts a star as earned when the star's renderer holds this same sprite.
        map.starUI = Sprite.Create(new Texture2D(64, 64), new Rect(0f, 0f, 64f, 64f), new Vector2(0.5f, 0.5f));
        map.starMapSelectionEffect = Prefab("StarEffect", prefabs);
        map.chapter1UnlockPref = Prefab("Chapter1Unlock", prefabs);
        map.chapter2UnlockPref = Prefab("Chapter2Unlock", prefabs);
        map.chapter3UnlockPref = Prefab("Chapter3Unlock", prefabs);
        // These buttons get no click action, and NonCanvasButton ignores a release while onClick
        // is null.
        map.unlockChapter2 = Button("UnlockChapter2", root, null);
        map.unlockChapter3 = Button("UnlockChapter3", root, null);

        GameObject[] levels = new GameObject[LevelCount];
        for (int i = 0; i < LevelCount; i++)
        {
            int level = i + 1;
            levels[i] = new GameObject("Level" + level);
            levels[i].transform.SetParent(content);
            // The levels zigzag over three columns: level 1 sits at (-2, 0), level 2 at (0, 1.5),
            // level 3 at (2, 3), and level 4 returns to (-2, 4.5).
            levels[i].transform.localPosition = new Vector3((i % 3 - 1) * 2f, i * 1.5f, 0f);
            // The lambda captures level, which is a fresh variable on each pass. Capturing i,
            // which the for loop shares, would make every button select level 61.
            GameObject mapButton = Button(Settings.MapButton, levels[i], () => map.SelectLevel(level));
            foreach (string star in new[] { Settings.MapStar1, Settings.MapStar2, Settings.MapStar3 })
            {
                Child(star, mapButton).AddComponent<SpriteRenderer>();
            }
            foreach (string friend in new[] { Settings.MapFriend1, Settings.MapFriend2, Settings.MapFriend3 })
            {
                // The hidden friend markers can still be found by name, because
                // GameObjectHelper.FindInChildren searches inactive objects too.
                Child(friend, mapButton).SetActive(false);
            }
        }
        // The array is set by reflection, so renaming the private field fails only at run time.
        // Index i holds level i + 1.
        typeof(MapSelectionController).GetField("_mapsBtnList", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(map, levels);

        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraMovement>().container = content;
        root.SetActive(true);
        return map;
    }

    private static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        // Passing false keeps the child's local position, rotation and scale as they are, instead
        // of preserving its world placement.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    private static RectTransform UI(string name, GameObject parent)
    {
        // Listing RectTransform among the creation types makes it the object's transform, which
        // GetComponent then returns.
        RectTransform rect = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
        rect.SetParent(parent.transform, false);
        return rect;
    }

    private static GameObject Button(string name, GameObject parent, System.Action onClick)
    {
        GameObject button = Child(name, parent);
        button.AddComponent<NonCanvasButton>().onClick = onClick;
        return button;
    }

    private static GameObject Prefab(string name, GameObject prefabs)
    {
        GameObject prefab = Child(name, prefabs);
        prefab.AddComponent<DestroyParticle>();
        return prefab;
    }
}
