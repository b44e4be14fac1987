/*
 * Runs the tutorial components through a scripted engine and checks the shared game state they
 * change. Each test builds a minimal scene with Stage, attaches tutorials with Add, and fakes
 * snake-head contact with Enter. It advances time with Engine.Step and Engine.Run, then asserts on
 * the Common pause flags, Chronos clock time scales, placeholder UI visibility and alpha, and
 * UserData read back from disk. Shows, Resumes and Touched are chained in that order: a hint
 * appears and pauses, then a button or tap resumes play after a delay. Stage must run before Add,
 * because Add looks up the GameManagerTutorial that Stage creates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Chronos;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : GameTest
{
    /// <summary>
    /// One frame at 60 fps, used by every single-frame step and by Tap.
    /// </summary>
    const float Dt = 1f / 60f;
    /// <summary>
    /// Names of loaded scenes in load order; tests compare whole sequences, so a duplicate load
    /// makes them fail.
    /// </summary>
    readonly List<string> loads = new List<string>();
    MySnake snake;
    Image menu;

    public TutorialTests()
    {
        // Subscribed per test instance, so each test records only the loads it triggers.
        SceneManager.sceneLoaded += (s, m) => loads.Add(s.name);
    }

    /// <summary>
    /// Every pause assertion reads this flag on the Common singleton.
    /// </summary>
    static bool Paused => Common.ShareInstance().isGamePause;

    /// <summary>
    /// Returns the named clock's local time scale: 0 means frozen, 1 means running normally.
    /// </summary>
    static float Clock(string name) => Timekeeper.instance.Clock(name).localTimeScale;

    /// <summary>
    /// Reads the user data file back from dataPath, so assertions check what was written to disk
    /// rather than the in-memory UserData.
    /// </summary>
    UserData Saved() => UserData.FromJson<UserData>(File.ReadAllText(Path.Combine(dataPath, Settings.UserDataFile)));

    void Stage()
    {
        // The cover is a bare object; OpensEndPointOnce checks only whether it is active.
        new GameObject("GameManager").AddComponent<GameManagerTutorial>().endPointCover = new GameObject("EndPointCover");
        snake = new GameObject("MySnake").AddComponent<MySnake>();
        // The hint starts hidden, so the trigger tests can show that resuming turns it on.
        snake.directionHint = Ui("DirectionHint", true);
        // Tagged MenuButton; several hints disable this image while shown and re-enable it on
        // resume.
        menu = new GameObject("MenuButton") { tag = "MenuButton" }.AddComponent<Image>();
        // Gives EventSystem.current a value, which Touched uses to fake a pointer over UI.
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    /// <summary>
    /// Names containing "Text" or starting with "text" get a Text, others an Image. The colour is
    /// clear so alpha starts at 0 and Shows can see a fade-in. For example, "tutorialText" gets a
    /// Text and "bg" an Image.
    /// </summary>
    static GameObject Ui(string name, bool hidden)
    {
        var go = new GameObject(name);
        Graphic g = name.Contains("Text") || name.StartsWith("text") ? go.AddComponent<Text>() : go.AddComponent<Image>();
        g.color = Color.clear;
        // Only tapTut gets a CanvasGroup, whose alpha the scene 1 test reads.
        if (name == "tapTut") go.AddComponent<CanvasGroup>();
        go.SetActive(!hidden);
        return go;
    }

    // Wires the component's fields as the scene does: hints hidden, each panel with BG, Btn and Text.
    static MonoBehaviour Add(Type type)
    {
        var c = (MonoBehaviour)new GameObject(type.Name).AddComponent(type);
        // Every public instance field is filled, so any new public field on a tutorial gets a
        // placeholder too.
        foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType == typeof(GameManagerTutorial))
            {
                // Takes the manager from Stage; without it this field stays null.
                f.SetValue(c, UnityEngine.Object.FindObjectOfType<GameManagerTutorial>());
                continue;
            }
            // Bool fields keep their defaults.
            if (f.FieldType == typeof(bool)) continue;
            bool panel = f.FieldType == typeof(GameObject);
            // Hidden when the field is a GameObject panel, starts with "arrow", or starts with
            // "tutorial" without "Text". So "tutorial3" and "arrowCoin" start hidden, while
            // "tutorialText" and "bg" start visible.
            var go = Ui(f.Name, panel || (f.Name.StartsWith("tutorial") && !f.Name.Contains("Text")) || f.Name.StartsWith("arrow"));
            // EndPanel reads the BG child's alpha and the scene 2 test reads Btn's.
            if (panel) foreach (var n in new[] { "BG", "Btn", "Text" }) Ui(n, false).transform.SetParent(go.transform);
            // GameObject fields get the object, Text fields the Text component, and any other
            // field type the Transform.
            f.SetValue(c, panel ? go : f.FieldType == typeof(Text) ? go.GetComponent<Text>() : (object)go.transform);
        }
        return c;
    }

    static T Add<T>() where T : MonoBehaviour => (T)Add(typeof(T));

    /// <summary>
    /// Looks up a public field by name and returns its GameObject, whether the field holds a
    /// component or a GameObject.
    /// </summary>
    static GameObject Obj(Component c, string field)
    {
        object v = c.GetType().GetField(field).GetValue(c);
        return v is Component k ? k.gameObject : (GameObject)v;
    }

    static float Alpha(GameObject go) => go.GetComponent<Graphic>().color.a;

    static void Enter(Component c)
    {
        // Builds a new tagged head for each call and sends OnTriggerEnter2D directly, so no
        // physics step is needed.
        var head = new GameObject(Settings.SnakeHead) { tag = Settings.SnakeHead }.AddComponent<BoxCollider2D>();
        c.SendMessage("OnTriggerEnter2D", head.GetComponent<Collider2D>());
    }

    /// <summary>
    /// Expects an immediate pause and a visible hint. After 1.1 s it expects the bg and
    /// tutorialText alphas to have faded to their targets; bg 0 or text false skips those checks.
    /// </summary>
    static void Shows(Component c, string hint, float bg, bool text = true)
    {
        Enter(c);
        Assert.True(Paused);
        Assert.True(Obj(c, hint).activeSelf);
        Engine.Run(1.1f);
        if (bg > 0) Assert.Equal(bg, Alpha(Obj(c, "bg")), 2);
        if (text) Assert.Equal(1f, Alpha(Obj(c, "tutorialText")), 2);
    }

    /// <summary>
    /// Still paused 0.6 s after the press and running by 1.6 s, so resuming must land in that
    /// window. The hint must be hidden by then.
    /// </summary>
    static void Resumes(Component c, string hint, Action press)
    {
        press();
        Engine.Run(0.6f);
        Assert.True(Paused);
        Engine.Run(1f);
        Assert.False(Paused);
        Assert.False(Obj(c, hint).activeSelf);
    }

    static void Tap()
    {
        // A single Began touch followed by one frame.
        Input.SetTouches(new Touch { phase = TouchPhase.Began });
        Engine.Step(Dt);
    }

    /// <summary>
    /// A touch-dismissed hint shows without background or text checks, and isGameTutorial must be
    /// false while it is up.
    /// </summary>
    static void Touched(Component c, string hint)
    {
        Shows(c, hint, 0, false);
        Assert.False(Common.ShareInstance().isGameTutorial);
        EventSystem.current.pointerOverGameObject = true;
        // A tap over a UI element must not dismiss the hint.
        Tap();
        Assert.True(Paused);
        EventSystem.current.pointerOverGameObject = false;
        Tap();
        Assert.False(Paused);
        Assert.False(Obj(c, hint).activeSelf);
        // Restores the flag for the test's later steps.
        Common.ShareInstance().isGameTutorial = true;
    }

    /// <summary>
    /// After Restart and Engine.Reset, a rebuilt scene with a new instance of the same tutorial
    /// must neither pause on contact nor mark the map as a tutorial.
    /// </summary>
    void QuietAfterRestart(Type type)
    {
        Restart();
        Engine.Reset();
        Stage();
        var c = Add(type);
        Engine.Step(Dt);
        Enter(c);
        Assert.False(Paused);
        Assert.False(Common.ShareInstance().isCurrentMapTutorial);
    }

    static T[] Foods<T>(string tag) where T : MonoBehaviour
    {
        // Two foods with the same tag, because the end point opens only on the second.
        return new[] { new GameObject("Food") { tag = tag }.AddComponent<T>(), new GameObject("Food") { tag = tag }.AddComponent<T>() };
    }

    /// <summary>
    /// The first food leaves the cover up and the hint hidden. The second drops the cover, sets
    /// isEndPointOpening and shows the hint with its arrow. The final step proves a re-shown cover
    /// stays up, so opening happens once.
    /// </summary>
    static void OpensEndPointOnce(Component c, Component[] foods, string hint)
    {
        GameObject cover = GameManagerTutorial.Instance.endPointCover;
        Enter(foods[0]);
        Engine.Step(Dt);
        Assert.True(cover.activeSelf);
        Assert.False(Obj(c, hint).activeSelf);
        Enter(foods[1]);
        Engine.Step(Dt);
        Assert.False(cover.activeSelf);
        Assert.True(Common.ShareInstance().isEndPointOpening);
        Assert.True(Obj(c, hint).activeSelf && Obj(c, "arrow").activeSelf);
        cover.SetActive(true);
        Engine.Step(Dt);
        Assert.True(cover.activeSelf);
    }

    static void EndPanel(Component c, string panel)
    {
        // Sent by message, so the method can be non-public.
        c.SendMessage("OpenEndTutorial");
        Engine.Run(0.6f);
        Assert.True(Paused);
        // The end panel freezes the Snake clock as well as pausing.
        Assert.Equal(0f, Clock("Snake"));
        Assert.False(Obj(c, "arrow").activeSelf);
        // The panel's BG child fades to 0.85 within 0.6 s.
        Assert.Equal(0.85f, Alpha(GameObjectHelper.FindInChildren(Obj(c, panel), "BG")), 2);
    }

    // Both buttons act once per scene: NextScene then PlayAgain on the first scene, PlayAgain on the next.
    void LeavesOnce<T>(T c, string next) where T : MonoBehaviour
    {
        loads.Clear();
        c.SendMessage("NextScene");
        c.SendMessage("NextScene");
        c.SendMessage("PlayAgain");
        // Lets the delayed loads fire before the scene is rebuilt for the second instance.
        Engine.Run(1f);
        Stage();
        var again = Add<T>();
        again.SendMessage("PlayAgain");
        again.SendMessage("PlayAgain");
        Engine.Run(1f);
        // One load from each scene instance, despite the repeated button calls.
        Assert.Equal(new[] { next, next }, loads);
    }

    [Fact]
    public void Level1HintsPauseResumeAndSavePhase1()
    {
        Stage();
        var t1 = Add<Level1Tutorial>();
        var t2 = Add<Level1Tutorial2>();
        var t3 = Add<Level1Tutorial3>();
        var t4 = Add<Level1Tutorial4>();
        Engine.Step(Dt);
        Assert.True(Common.ShareInstance().isCurrentMapTutorial && Common.ShareInstance().isGameTutorial);
        Assert.False(Saved().WasPlayedTutorial);

        // Set beforehand so the test can see the hint clear sprinting.
        Common.ShareInstance().isHoldSprint = true;
        Shows(t3, "tutorial3", 0.6f);
        Assert.False(Common.ShareInstance().isHoldSprint);
        Resumes(t3, "tutorial3", t3.Next);
        Shows(t4, "tutorial4", 0.6f);
        Resumes(t4, "tutorial4", t4.Next);
        Touched(Add<Level1Tutorial31>(), "tutorial31");
        // Level1Tutorial41 uses a field named tutorial31 for its hint.
        Touched(Add<Level1Tutorial41>(), "tutorial31");
        Enter(t2);
        // The tutorial2 hint appears without pausing.
        Assert.True(Obj(t2, "tutorial2").activeSelf);
        Assert.False(Paused);

        Shows(t1, "tutorial", 0.85f);
        Assert.True(Obj(t1, "starTut").activeSelf);
        Assert.False(menu.enabled);
        Resumes(t1, "tutorial", t1.Next);
        Assert.True(menu.enabled);
        Assert.True(Saved().CompleteTutorialPhase1 && Saved().WasPlayedTutorial);
        // Once phase 1 is saved, the tutorial3 trigger no longer pauses.
        Enter(t3);
        Assert.False(Paused);
        QuietAfterRestart(typeof(Level1Tutorial));
    }

    [Fact]
    public void Level2HintsPauseAndResumeOnNextOrTouch()
    {
        Stage();
        var t = Add<Level2Tutorial>();
        var t2 = Add<Level2Tutorial2>();
        Engine.Step(Dt);
        Assert.True(Common.ShareInstance().isCurrentMapTutorial);
        Assert.False(Saved().WasPlayedTutorial);
        Touched(t, "tutorial");
        Shows(t2, "tutorial", 0.6f);
        Assert.True(Obj(t2, "reverseTutorial").activeSelf);
        Resumes(t2, "tutorial", t2.Next);
        Assert.False(Obj(t2, "reverseTutorial").activeSelf);
        Touched(Add<Level2Tutorial3>(), "tutorial3");
    }

    [Fact]
    public void Level3HintsSavePhasesAndPlayAgainReloads()
    {
        // Loading first makes "Level3" the first entry in loads, before PlayAgain reloads it.
        SceneManager.LoadScene("Level3");
        Stage();
        var t = Add<Level3Tutorial>();
        var t2 = Add<Level3Tutorial2>();
        var t3 = Add<Level3Tutorial3>();
        var died = Add<Level3TutorialDied>();
        Engine.Step(Dt);
        // WasPlayedTutorial is already saved at this point, unlike level 1.
        Assert.True(Common.ShareInstance().isCurrentMapTutorial && Saved().WasPlayedTutorial);

        Shows(t, "tutorial", 0.6f);
        Resumes(t, "tutorial", t.Next);
        Assert.True(Saved().CompleteTutorialPhase1_2);
        Enter(t);
        Assert.False(Paused);
        Shows(t2, "tutorial", 0.6f);
        Resumes(t2, "tutorial", t2.Next);
        Shows(died, "tutorial", 0.85f);
        Assert.False(menu.enabled);
        Resumes(died, "tutorial", died.Next);
        Assert.True(menu.enabled);

        Shows(t3, "tutorial", 0.6f);
        // This hint resumes through Complete rather than Next.
        Resumes(t3, "tutorial", t3.Complete);
        Assert.True(Saved().CompleteTutorialPhase1 && Saved().WasShowDied);
        Shows(t3, "tutorial", 0.6f);
        t3.PlayAgain();
        Engine.Run(1.6f);
        Assert.Equal(new[] { "Level3", "Level3" }, loads);
        // The reload destroyed the component, and Unity's equality treats destroyed objects as
        // null.
        Assert.True(t3 == null);
        Stage();
        t = Add<Level3Tutorial>();
        Engine.Step(Dt);
        Enter(t);
        Assert.False(Paused);
        QuietAfterRestart(typeof(Level3Tutorial));
    }

    [Fact]
    public void Level5FreezesOnTheMonsterAndLevel6CountsCoinsUp()
    {
        Stage();
        var t5 = Add<Level5Tutorial>();
        Engine.Step(Dt);
        Enter(t5);
        Assert.False(Paused);
        // The hint must move to this monster position.
        new GameObject("Monster") { tag = Settings.MonsterTag }.transform.position = new Vector3(3, 4, 0);
        Shows(t5, "tutorial", 0.85f);
        // This hint freezes the Root clock, and Next restores it to 1.
        Assert.Equal(0f, Clock("Root"));
        Assert.True(Obj(t5, "monsterTutorial").activeSelf);
        Assert.Equal(new Vector3(3, 4, 0), Obj(t5, "monsterTutorial").transform.position);
        Assert.False(menu.enabled);
        Resumes(t5, "tutorial", t5.Next);
        Assert.Equal(1f, Clock("Root"));
        Assert.False(Obj(t5, "monsterTutorial").activeSelf);
        Assert.True(menu.enabled);

        Engine.Reset();
        Stage();
        // Starts at 350; after 3.5 s the text and the saved value both read 550, so the count
        // rises by 200.
        UserData.Instance.EarnScoin = 350;
        new GameObject("Monster") { tag = Settings.MonsterTag };
        var t6 = Add<Level6Tutorial>();
        Obj(t6, "scoinText").tag = Settings.ScoinTextTag;
        Engine.Step(Dt);
        Shows(t6, "tutorial", 0.85f);
        Assert.Equal(0f, Clock("Root"));
        Engine.Run(3.5f);
        Assert.Equal("550", Obj(t6, "scoinText").GetComponent<Text>().text);
        Assert.Equal(550f, Saved().EarnScoin);
        Assert.True(Obj(t6, "arrow").activeSelf);
        Assert.False(Obj(t6, "arrowCoin").activeSelf);
    }

    [Fact]
    public void Level20_26_40HintsSaveTheirPhaseAndStopShowing()
    {
        // Each tutorial type is paired with the saved phase flag it must set.
        var phases = new Dictionary<Type, Func<UserData, bool>>
        {
            { typeof(Level20Tutorial), u => u.CompleteTutorialPhase3 },
            { typeof(Level26Tutorial), u => u.CompleteTutorialPhase4 },
            { typeof(Level40Tutorial), u => u.CompleteTutorialPhase5 },
        };
        foreach (var phase in phases)
        {
            // Each tutorial starts from a reset engine and a restarted save.
            Engine.Reset();
            Restart();
            Stage();
            var c = Add(phase.Key);
            Engine.Step(Dt);
            Shows(c, "tutorial", 0.85f);
            Assert.True(Obj(c, "componentTutorial").activeSelf);
            // SendMessage is used because the loop holds the component only as a Component.
            Resumes(c, "tutorial", () => c.SendMessage("Next"));
            Assert.True(phase.Value(Saved()));
            Enter(c);
            Assert.False(Paused);
            QuietAfterRestart(phase.Key);
        }
    }

    [Fact]
    public void Scene1IntroTriggersEndPointAndNextScene()
    {
        SceneManager.LoadScene("Tutorial1");
        Stage();
        var c = Add<TutorialScene1Controller>();
        var trigger1 = Add<TutorialScene1Trigger1>();
        var trigger2 = Add<TutorialScene1Trigger2>();
        var foods = Foods<FoodController>(Settings.FoodTag);
        Obj(c, "tutorial").SetActive(true);
        Engine.Step(Dt);
        Assert.True(Common.ShareInstance().isFreeStyleTutorial && UserData.Instance.WasPlayedTutorial);

        c.ShowTextAnim();
        // At 12.3 s the tap-to-play popup does not exist yet; by 12.5 s it exists and is active.
        Engine.Run(12.3f);
        Assert.Null(GameObjectHelper.FindInChildren(PopupManager.Instance.gameObject, PopupManager.TapToPlay));
        Engine.Run(0.2f);
        Assert.True(GameObjectHelper.FindInChildren(PopupManager.Instance.gameObject, PopupManager.TapToPlay).activeSelf);
        Assert.False(Obj(c, "tutorial").activeSelf);

        // Frozen beforehand so the test can see the resume set it back to 1.
        Timekeeper.instance.Clock("Root").localTimeScale = 0;
        Shows(trigger1, "tutorial", 0.85f, false);
        Resumes(trigger1, "tutorial", trigger1.Next);
        Assert.Equal(1f, Clock("Root"));
        Enter(trigger1);
        Assert.False(Paused);

        Timekeeper.instance.Clock("Root").localTimeScale = 0;
        Enter(trigger2);
        // The first Next does not resume: play stays paused after 2 s, and a second Next finishes
        // the hint.
        trigger2.Next();
        Engine.Run(2f);
        Assert.True(Paused);
        Resumes(trigger2, "tutorial", trigger2.Next);
        Assert.True(snake.directionHint.activeSelf);
        // The tap hint's group ends fully transparent.
        Assert.Equal(0f, Obj(trigger2, "tapTut").GetComponent<CanvasGroup>().alpha);
        Assert.Equal(1f, Clock("Root"));

        OpensEndPointOnce(c, foods, "tutorial2");
        EndPanel(c, "tutorial5");
        LeavesOnce(c, "Tutorial2");
    }

    [Fact]
    public void Scene1PlayedAgainOpensItsEndPointAgain()
    {
        SceneManager.LoadScene("Tutorial1");
        for (int play = 0; play < 2; play++)
        {
            Stage();
            var c = Add<TutorialScene1Controller>();
            var foods = Foods<FoodController>(Settings.FoodTag);
            Engine.Step(Dt);
            Assert.False(Paused);
            Assert.Equal(1f, Clock("Snake"));
            OpensEndPointOnce(c, foods, "tutorial2");
            EndPanel(c, "tutorial5");
            c.PlayAgain();
            Engine.Run(1.6f);
        }
        // One load from LoadScene plus one from each PlayAgain.
        Assert.Equal(new[] { "Tutorial1", "Tutorial1", "Tutorial1" }, loads);
    }

    [Fact]
    public void Scene2HintsEndPointAndNextSceneSavesBeginTutorial()
    {
        Stage();
        var c = Add<TutorialScene2Controller>();
        var trigger = Add<TutorialScene2Trigger>();
        var foods = Foods<FoodController>(Settings.FoodTag);
        // Tagged so ShowTutorial2 puts it in the manager's reverseFoodList.
        Obj(c, "reverseFood").tag = Settings.ReverseFoodTag;
        Engine.Step(Dt);

        Timekeeper.instance.Clock("Root").localTimeScale = 0;
        Shows(trigger, "tutorial", 0.85f, false);
        Resumes(trigger, "tutorial", trigger.Next);
        Assert.True(snake.directionHint.activeSelf);
        Assert.Equal(1f, Clock("Root"));

        c.OpenTooltip();
        c.ShowReverseTutorial();
        c.ShowHighlightReverse();
        Engine.Run(1.6f);
        Assert.True(Obj(c, "tutorial").activeSelf && Obj(c, "tutorialComp").activeSelf);
        // The tutorial2_1 panel's button fades fully in within 1.6 s.
        Assert.Equal(1f, Alpha(GameObjectHelper.FindInChildren(Obj(c, "tutorial2_1"), "Btn")));
        Resumes(c, "tutorial2_1", c.Next);
        Assert.False(Obj(c, "tutorialComp").activeSelf);

        c.SendMessage("ShowTutorial2");
        Assert.Equal(new[] { Obj(c, "reverseFood") }, GameManagerTutorial.Instance.reverseFoodList);
        // Next2 hides tutorial2 and brings up the tap-to-play popup.
        c.Next2();
        Engine.Run(1.6f);
        Assert.False(Obj(c, "tutorial2").activeSelf);
        Assert.True(GameObjectHelper.FindInChildren(PopupManager.Instance.gameObject, PopupManager.TapToPlay).activeSelf);

        OpensEndPointOnce(c, foods, "tutorial3");
        EndPanel(c, "tutorial4");
        LeavesOnce(c, Settings.MapSelectScene);
        Assert.True(Saved().CompleteBeginTutorial);
    }

    [Fact]
    public void Scene3OpensEndPointWhenReverseFoodIsEatenAndSaves()
    {
        Stage();
        var c = Add<TutorialScene3Controller>();
        // Here the end point opens on reverse foods rather than plain food.
        var foods = Foods<ReverseFoodController>(Settings.ReverseFoodTag);
        Engine.Step(Dt);
        OpensEndPointOnce(c, foods, "tutorial1");
        EndPanel(c, "tutorial2");
        LeavesOnce(c, Settings.MapSelectScene);
        Assert.True(Saved().CompleteBeginTutorial);
    }
}
