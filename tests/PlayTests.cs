/*
 * Checks gameplay input and nearby systems: the female snake's tap rules under pause, UI hits,
 * game flags and cooldown; timed auto-play turns; camera follow within bounds and dragging while
 * paused; and the Android bridge calls and callbacks. A touch is injected with Input.SetTouches
 * and lasts exactly one 1/60 s step. Game flags are set on the shared Common instance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayTests : GameTest
{
    const float Dt = 1f / 60f;

    static void Touch(TouchPhase phase, float dx = 0)
    {
        Input.SetTouches(new Touch { phase = phase, deltaPosition = new Vector2(dx, 0) });
        Engine.Step(Dt);
    }

    static FemaleSnake FemaleScene()
    {
        // Enabling the EventSystem sets EventSystem.current, which the over-UI check later flips.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var go = new GameObject("Snake");
        var snake = go.AddComponent<FemaleSnake>();
        go.AddComponent<FemaleInputController>();
        Engine.Step(Dt);
        return snake;
    }

    [Fact]
    public void FemaleTapsStartTurnAndReplayInsideCooldown()
    {
        var snake = FemaleScene();
        Touch(TouchPhase.Began);
        Assert.True(snake.isStart);
        Engine.Run(0.5f);
        // Half a second moving 0.45 to 0.55 units means a speed of about one unit per second.
        Assert.InRange(snake.transform.position.x, 0.45f, 0.55f);
        Assert.Equal(Vector2.right, snake.direction);

        Common.ShareInstance().isGamePause = true;
        Vector3 paused = snake.transform.position;
        // While paused, the snake keeps exactly the same position.
        Engine.Run(0.5f);
        Assert.Equal(paused, snake.transform.position);
        Common.ShareInstance().isGamePause = false;

        // With isTurnRight false, a tap turns the snake left of its heading: right becomes up.
        snake.isTurnRight = false;
        Touch(TouchPhase.Began);
        Assert.Equal(Vector2.up, snake.direction);
        Engine.Run(0.2f);
        // This tap comes about 0.2 s after the turn, inside the cooldown. It is held, not dropped,
        // and fires between about 0.33 and 0.48 s after the first turn.
        Touch(TouchPhase.Began);
        Engine.Run(0.1f);
        Assert.Equal(Vector2.up, snake.direction);
        Engine.Run(0.15f);
        Assert.Equal(Vector2.left, snake.direction);
        // One held tap gives only one turn; a second left turn never follows.
        Engine.Run(1f);
        Assert.Equal(Vector2.left, snake.direction);
    }

    [Fact]
    public void FemaleTapsRefusedOverUiGameOverCompletedCantMoveAndInTussock()
    {
        var snake = FemaleScene();
        var common = Common.ShareInstance();
        // A tap over UI neither starts nor steers the snake.
        EventSystem.current.pointerOverGameObject = true;
        Touch(TouchPhase.Began);
        Assert.False(snake.isStart);
        EventSystem.current.pointerOverGameObject = false;
        Touch(TouchPhase.Began);
        Assert.True(snake.isStart);

        // Each flag is set, a tap is made and the flag is cleared; the heading stays right, so the
        // blocked tap is not replayed afterwards.
        foreach (System.Action<bool> flag in new System.Action<bool>[]
            { v => common.isGameOver = v, v => common.isMapCompleted = v, v => common.isCantMove = v })
        {
            flag(true);
            Engine.Run(0.5f);
            Touch(TouchPhase.Began);
            Engine.Run(0.5f);
            flag(false);
            Assert.Equal(Vector2.right, snake.direction);
        }

        common.isInTussock = true;
        // A tap made in the tussock only clears that flag. The next tap turns right, from right to
        // down.
        Touch(TouchPhase.Began);
        Assert.False(common.isInTussock);
        Engine.Run(0.5f);
        Assert.Equal(Vector2.right, snake.direction);
        Touch(TouchPhase.Began);
        Assert.Equal(Vector2.down, snake.direction);
    }

    [Fact]
    public void FemaleTapKeptInsideCooldownDoesNotTurnAfterGameOver()
    {
        var snake = FemaleScene();
        Touch(TouchPhase.Began);
        Engine.Run(0.5f);
        Touch(TouchPhase.Began);
        Engine.Run(0.1f);
        // This tap is held inside the cooldown after the turn to down, but game over stops it from
        // firing later.
        Touch(TouchPhase.Began);
        Common.ShareInstance().isGameOver = true;
        Engine.Run(0.5f);
        Assert.Equal(Vector2.down, snake.direction);
    }

    [Fact]
    public void AutoPlayTurnsEveryTwoSecondsByCommonTurnRight()
    {
        var snake = new GameObject("Snake").AddComponent<MySnake>();
        new GameObject("Input").AddComponent<InputController>();
        var auto = new GameObject("AutoPlay");
        auto.AddComponent<AutoPlayGame>();
        // The first auto turn lands between 1.9 and 2.1 s and follows Common's turn side: right
        // turns to down.
        Engine.Run(1.9f);
        Assert.Equal(Vector2.right, snake.direction);
        Engine.Run(0.2f);
        Assert.Equal(Vector2.down, snake.direction);
        Common.ShareInstance().isTurnRight = false;
        // With turns to the left, down goes to right, then up after two more seconds.
        Engine.Run(2f);
        Assert.Equal(Vector2.right, snake.direction);
        Engine.Run(2f);
        Assert.Equal(Vector2.up, snake.direction);
        // After the auto-play object is destroyed, the heading stops changing.
        UnityEngine.Object.Destroy(auto);
        Engine.Run(2f);
        Assert.Equal(Vector2.up, snake.direction);
    }

    [Fact]
    public void CameraFollowsHeadInsideBoundsAndDragsWhilePaused()
    {
        var head = new GameObject(Settings.SnakeHead);
        var cam = new GameObject("Camera").AddComponent<CameraController>();
        cam.numMap = 2;
        head.transform.position = new Vector3(1, 0);
        Engine.Run(1f);
        // With numMap 2 the right bound is 8. A head at x 1 still leaves the camera at 0.
        Assert.Equal(8f, cam.rightBound);
        Assert.Equal(0f, cam.transform.position.x);

        head.transform.position = new Vector3(5, 0);
        Engine.Run(2f);
        // The camera settles at 3.5 when the head is at 5, then clamps near 8 on the right and
        // near −0.5 on the left.
        Assert.Equal(3.5f, cam.transform.position.x, 3);
        head.transform.position = new Vector3(20, 0);
        Engine.Run(2f);
        Assert.InRange(cam.transform.position.x, 7.99f, 8f);
        head.transform.position = new Vector3(-20, 0);
        Engine.Run(3f);
        Assert.InRange(cam.transform.position.x, -0.5f, -0.49f);

        // While paused the camera ignores the head and moves only by dragging: a −6 drag brings it
        // from −0.5 to 0.
        Common.ShareInstance().isGamePause = true;
        head.transform.position = new Vector3(20, 0);
        Engine.Run(1f);
        Assert.InRange(cam.transform.position.x, -0.5f, -0.49f);
        Touch(TouchPhase.Moved, -6);
        Assert.Equal(0f, cam.transform.position.x, 2);
        // With numMap 1, the same drag leaves the camera at 0.
        cam.numMap = 1;
        Touch(TouchPhase.Moved, -6);
        Assert.Equal(0f, cam.transform.position.x, 2);
    }

    [Fact]
    public void AndroidCallsReachActivityAndCallbacksCreditSkipAndGoOn()
    {
        // The callbacks below act on level 4 as the current level.
        Singleton<MapManager>.Instance.StartLevel(4);
        var bridge = new GameObject("Android").AddComponent<CSharpCallAndroid>();
        Engine.Step(Dt);
        bridge.ShowPrivacy();
        bridge.IsSkip();
        bridge.ShowRewardedVideo();
        bridge.ShowWinAd();
        bridge.ShowReplayAd();
        bridge.ShowGetMoreScoinAd();
        bridge.ShowSkipAd();
        bridge.GetScoin();
        // The activity object keeps the Java method calls it received, in order.
        var activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        Assert.Equal(new[] { "showPrivacy()", "isSkip()", "showRewardedVideo()", "showWinAd()", "showReplayAd()",
            "showGetMoreScoinAd()", "showSkipAd()", "getScoin()" }, activity.calls);

        bridge.gameObject.SendMessage("PlayerVideoCallback", "50");
        Assert.Equal(50f, UserData.Instance.Scoin);
        // A non-numeric amount credits nothing.
        bridge.gameObject.SendMessage("PlayerVideoCallback", "abc");
        Assert.Equal(50f, UserData.Instance.Scoin);

        // With foodEat at 4 this callback adds 12 coins, from 50 to 62, and loads the next level.
        Common.ShareInstance().foodEat = 4;
        bridge.gameObject.SendMessage("ShowGetMoreScoinAdCallback");
        Assert.Equal(62f, UserData.Instance.Scoin);
        Assert.Equal("Level5", SceneManager.GetActiveScene().name);

        // The callback name is sent exactly as spelled. It returns to the map, raises highest
        // level to 5 and stores the skipped level with 0 stars.
        new GameObject("Android").AddComponent<CSharpCallAndroid>().gameObject.SendMessage("ShowSkipAdCallbak");
        Assert.Equal(Settings.MapSelectScene, SceneManager.GetActiveScene().name);
        Assert.Equal(5, UserData.Instance.HightestLevel);
        Assert.Equal("0", UserData.Instance.MapsData.Single()[Settings.MapStarKey]);
    }
}
