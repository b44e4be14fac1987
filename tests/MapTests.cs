/*
 * Drives the map-selection scene from start to end. Saved progress is seeded through UserData,
 * saved and then dropped with Restart, so the scene has to read it back from disk. The scene is
 * loaded through SceneManager, and a sceneLoaded handler builds the controller. The checks cover
 * button locks, star sprites, chapter locks, scroll and camera offsets, the win and replay
 * animations, popups, coin spending, and a login against a local GameServer. Helpers reach the
 * private button list by reflection and find button parts by child name.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MapTests : GameTest
{
    private MapSelectionController map;

    private MapSelectionController Load()
    {
        // The controller only exists after the load step below runs this handler, so map stays
        // null until then.
        SceneManager.sceneLoaded += (scene, mode) => {
            if (scene.name == Settings.MapSelectScene) map = MapScene.Build();
        };
        SceneManager.LoadScene(Settings.MapSelectScene);
        Engine.Step(1f / 60f);
        return map;
    }

    private static void Progress(int hightestLevel, params int[] stars)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            // Level i+1 gets stars[i]; for example, Progress(2, 3, 1) stores level 1 with 3 stars
            // and level 2 with 1 star, with highest level 2.
            UserData.Instance.MapsData.Add(new Hashtable { { Settings.MapLevelKey, (i + 1).ToString() }, { Settings.MapStarKey, stars[i].ToString() } });
        }
        UserData.Instance.HightestLevel = hightestLevel;
        UserData.Instance.Save();
        // Dropping the in-memory state after saving means the scene later sees only what was
        // written to the file.
        Restart();
    }

    private GameObject Btn(int level)
    {
        // The list is zero-based, so level n sits at index n−1.
        return GameObjectHelper.FindInChildren(Get<GameObject[]>(map, "_mapsBtnList")[level - 1], Settings.MapButton);
    }

    private bool Open(int level)
    {
        return Btn(level).GetComponent<NonCanvasButton>().Interactable;
    }

    private int Stars(int level)
    {
        // Counts the star slots that show the filled starUI sprite, which gives 0 to 3.
        return new[] { Settings.MapStar1, Settings.MapStar2, Settings.MapStar3 }
            .Count(s => GameObjectHelper.FindInChildren(Btn(level), s).GetComponent<SpriteRenderer>().sprite == map.starUI);
    }

    private static Popup Popup(string name)
    {
        Popup popup = Singleton<PopupManager>.Instance.GetPopup(name);
        // An inactive popup counts as not shown and comes back as null.
        return popup.gameObject.activeSelf ? popup : null;
    }

    private static void RunUntil(Func<bool> done, bool settle = true)
    {
        // Steps frames until done is true or five seconds of wall-clock time pass; the short
        // sleeps give the server replies real time to arrive.
        DateTime end = DateTime.Now.AddSeconds(5);
        while (!done() && DateTime.Now < end)
        {
            Engine.Step(1f / 60f);
            Thread.Sleep(settle ? 5 : 0);
        }
        // With settle false there is no sleep and no extra 0.2 s, so the tests that count
        // animation time exactly are not thrown off.
        if (settle)
        {
            Engine.Run(0.2f);
        }
    }

    [Fact]
    public void OpenMapShowsSavedProgress()
    {
        Load();
        // A fresh player has only level 1 open.
        Assert.Equal(new[] { true, false }, new[] { Open(1), Open(2) });

        // The first scene is cleared before the second load starts with saved progress.
        Engine.Reset();
        Progress(2, 3, 1);
        Load();
        Engine.Run(1.5f);
        // Highest level 2 opens levels up to 3, one past the highest.
        Assert.Equal(new[] { true, true, true, false }, new[] { Open(1), Open(2), Open(3), Open(4) });
        Assert.Equal(new[] { 3, 1, 0 }, new[] { Stars(1), Stars(2), Stars(3) });
        Assert.True(map.unlockChapter2.activeSelf);
        Assert.False(map.unlockChapter3.activeSelf);
        Assert.False(UserData.Instance.CompleteTutorialPhase1);
        Assert.Equal(4150f, map.mapContentPanel.anchoredPosition.y);
    }

    [Fact]
    public void OpenMapAboveLevel6ScrollsCameraAndSetsChapterAndTutorials()
    {
        Progress(20, Enumerable.Repeat(1, 20).ToArray());
        Load();
        Engine.Run(1.5f);
        Assert.True(Open(21));
        Assert.False(Open(22));
        Assert.True(map.unlockChapter2.activeSelf);
        Assert.True(map.unlockChapter3.activeSelf);
        UserData user = UserData.Instance;
        Assert.Equal(new[] { true, true, true, true, false }, new[] { user.CompleteTutorialPhase1, user.CompleteTutorialPhase2, user.CompleteToolkitTutorial, user.CompleteTutorialPhase3, user.CompleteTutorialPhase4 });
        // The expected offset grows by 1.5 per level of highest level, here 4150 + 20·1.5 = 4180,
        // before scaling and shifting.
        float y = -(4150f + 20 * 1.5f) / 0.0099753095f + 4050f;
        Assert.Equal(y, map.mapContentPanel.anchoredPosition.y, 1);
        Assert.Equal(-(y - 4150f) * 9.676647E-03f, UnityEngine.Object.FindObjectOfType<CameraMovement>().transform.position.y, 1);
    }

    [Fact]
    public void WinningNextLevelAnimatesStarsCoinsAndOpensNextLevel()
    {
        Progress(2, 3, 1);
        // Records level 3 as won with 2 stars before the map loads, so the map plays the win
        // sequence when it opens.
        Singleton<MapManager>.Instance.FinishLevel(100, 2, 3);
        Load();
        // The stars appear one at a time: none at load, one after 0.6 s, and both by the time
        // level 4 opens.
        Assert.Equal(0, Stars(3));
        Assert.False(Open(4));
        Engine.Run(0.6f);
        Assert.Equal(1, Stars(3));
        RunUntil(() => Open(4), false);
        Assert.Equal(2, Stars(3));
        Assert.Equal("20", map.coinText.text);
        Assert.Equal(20f, UserData.Instance.Scoin);
        Assert.NotNull(GameObject.Find("Chapter1Unlock(Clone)"));
        // The play popup for the newly opened level appears between 1.4 and 1.6 s after this
        // point.
        Engine.Run(1.4f);
        Assert.Null(Popup(PopupManager.PlayLevel));
        Engine.Run(0.2f);
        Assert.Equal(4, Popup(PopupManager.PlayLevel).level);
    }

    [Fact]
    public void ReplayWithMoreStarsAnimatesOnlyGainedStars()
    {
        Progress(2, 1, 1);
        // A replay of level 1 that goes from 1 to 3 stars animates only the two new stars, at
        // about 1.6 s and 2.6 s, and opens no play popup.
        Singleton<MapManager>.Instance.FinishLevel(100, 3, 1);
        Load();
        Engine.Run(1.1f);
        Assert.Equal(1, Stars(1));
        Engine.Run(0.5f);
        Assert.Equal(2, Stars(1));
        Engine.Run(1f);
        Assert.Equal(3, Stars(1));
        Assert.Equal(20f, UserData.Instance.Scoin);
        Assert.Equal("20", map.coinText.text);
        Assert.Null(Popup(PopupManager.PlayLevel));
    }

    [Fact]
    public void PressingLevelOpensPlayPopupWhosePlayLoadsLevel()
    {
        Progress(1, 2);
        Load();
        // Level 3 is locked because highest level 1 opens only up to 2, so pressing it shows
        // nothing.
        Btn(3).GetComponent<NonCanvasButton>().OnTouchRelease();
        Assert.Null(Popup(PopupManager.PlayLevel));
        Btn(2).GetComponent<NonCanvasButton>().OnTouchRelease();
        Popup popup = Popup(PopupManager.PlayLevel);
        Assert.Equal(2, popup.level);
        popup.Confirm();
        Engine.Step(1f / 60f);
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void UnlockChapter2AsksForMissingCoinsOrSpendsPrice()
    {
        // 300 coins against a 700 shortfall puts the price at 1000; after adding 1200, paying
        // leaves 1500 − 1000 = 500.
        UserData.Instance.Scoin = 300;
        Load();
        map.UnlockChapter2();
        Assert.Equal(700, Popup(PopupManager.SuggestScoin).amount);
        Assert.Null(Popup(PopupManager.NotificationConfirm));

        Singleton<StatsManager>.Instance.IncreaseScoin(1200);
        map.UnlockChapter2();
        Popup(PopupManager.NotificationConfirm).Confirm();
        Assert.Equal(500f, UserData.Instance.Scoin);
        Assert.True(Singleton<MapManager>.Instance.CheckLevel(Settings.Chapter2Level));
        Assert.Equal(Settings.Chapter2Level, UserData.Instance.HightestLevel);
        // Buying chapter 2 hides its lock and reveals the chapter 3 lock.
        Assert.False(map.unlockChapter2.activeSelf);
        Assert.True(map.unlockChapter3.activeSelf);
        Engine.Run(1.2f);
        // The level after the chapter start opens once the unlock animation has run.
        Assert.True(Open(Settings.Chapter2Level + 1));
    }

    [Fact]
    public void LoginSyncsProgressAndShowsFriends()
    {
        using (GameServer server = new GameServer())
        {
            // Points the game's requests at the in-process server.
            Settings.ServerUrl = server.Url;
            Progress(1, 3);
            string id = UserData.Instance.UserId;
            // The server has this player at level 3, above the local highest of 1, and the login
            // raises the local value to match.
            server.AddUser(id, "Ann", 3);
            server.AddUser("f2", "Bob", 2);
            server.AddUser("f4", "Cid", 4);
            server.AddUser("f4b", "Dan", 4);
            server.AddFriend(id, "f2");
            server.AddFriend(id, "f4");
            server.AddFriend(id, "f4b");
            Load();
            map.LoginFB();
            Assert.NotNull(Popup(PopupManager.ActivityIndicator));
            RunUntil(() => UserData.Instance.IsFBLogin && Popup(PopupManager.ActivityIndicator) == null);
            // Waits for the second friend slot on level 4, which appears once the friend list has
            // been applied.
            RunUntil(() => GameObjectHelper.FindInChildren(Btn(4), Settings.MapFriend2).activeSelf);
            Assert.Equal("Ann", map.username.GetComponent<UnityEngine.UI.Text>().text);
            Assert.True(map.username.gameObject.activeSelf);
            Assert.False(map.loginFBBtn.gameObject.activeSelf);
            Assert.Equal(3, UserData.Instance.HightestLevel);
            Assert.True(Open(4));
            Assert.Equal(3, Stars(1));
            // Reading slot by slot: Bob fills only slot 1 on level 2, while Cid and Dan fill slots
            // 1 and 2 on level 4; slot 3 stays empty on both.
            Assert.Equal(new[] { true, true, false, true, false, false }, new[] { 1, 2, 3 }.SelectMany(f => new[] { 2, 4 }.Select(l => GameObjectHelper.FindInChildren(Btn(l), "MapFriend" + f).activeSelf)).ToArray());
        }
    }

    [Fact]
    public void FriendsWithNoLevelAreLeftOutAndBigGroupsShowThree()
    {
        using (GameServer server = new GameServer())
        {
            Settings.ServerUrl = server.Url;
            string id = UserData.Instance.UserId;
            server.AddUser(id, "Ann");
            // Each entry is id:level. The friend at level 0 gets no slot, and four friends share
            // level 9.
            foreach (var friend in new[] { "f0:0", "f4:4", "f9a:9", "f9b:9", "f9c:9", "f9d:9" })
            {
                string[] f = friend.Split(':');
                server.AddUser(f[0], f[0], int.Parse(f[1]));
                server.AddFriend(id, f[0]);
            }
            Load();
            map.LoginFB();
            RunUntil(() => GameObjectHelper.FindInChildren(Btn(9), Settings.MapFriend3).activeSelf);
            // Level 4 shows one friend, and level 9 shows three although four friends are there.
            Assert.Equal(new[] { true, false, false, true, true, true }, new[] { 4, 9 }.SelectMany(l => new[] { 1, 2, 3 }.Select(f => GameObjectHelper.FindInChildren(Btn(l), "MapFriend" + f).activeSelf)).ToArray());
        }
    }

    [Fact]
    public void LoginRefusedOrUnansweredChangesNothing()
    {
        // The server is disposed partway through, so it is not wrapped in using.
        GameServer server = new GameServer();
        Settings.ServerUrl = server.Url;
        Progress(1, 2);
        Load();
        // The first login finds no user for this id on the server; the second, after disposal,
        // gets no answer at all.
        map.LoginFB();
        RunUntil(() => Popup(PopupManager.ActivityIndicator) == null);
        server.Dispose();
        map.LoginFB();
        RunUntil(() => Popup(PopupManager.ActivityIndicator) == null);
        Assert.Null(Popup(PopupManager.ActivityIndicator));
        Assert.False(UserData.Instance.IsFBLogin);
        Assert.Equal(1, UserData.Instance.HightestLevel);
        Assert.True(map.loginFBBtn.gameObject.activeSelf);
        Assert.False(map.username.gameObject.activeSelf);
    }

    [Fact]
    public void MapButtonsAddEnergyAndOpenTheirPopups()
    {
        Load();
        map.AddEnergy();
        // Energy survives the restart only because AddEnergy saved it.
        Restart();
        Assert.Equal(1, UserData.Instance.Energy);
        // The two arrays are parallel: button i must open popup i.
        Action[] buttons = { map.ShowScoresLeaderboard, map.ShowStarsLeaderboard, map.OpenPopupShowSkin, map.OpenPopupStats, map.OpenPopupSuggestCoin, map.OpenPopupSuggestEnergy, map.OpenSetting };
        string[] popups = { PopupManager.ScoreLeaderboard, PopupManager.StarLeaderboard, PopupManager.ChangeSkin, PopupManager.UserStats, PopupManager.SuggestScoin, PopupManager.SuggestEnergy, PopupManager.MapSetting };
        for (int i = 0; i < buttons.Length; i++)
        {
            Assert.Null(Popup(popups[i]));
            buttons[i]();
            Assert.NotNull(Popup(popups[i]));
        }
    }
}
