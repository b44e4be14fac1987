/*
 * Bridges Unity to the Android activity: Start fetches UnityPlayer's current activity, and the
 * Show and Get methods call the Java method of the same name on it. The callback methods add coins
 * and advance popups after an ad.
 */
using UnityEngine;

public class CSharpCallAndroid : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach this object without a reference.
    /// </summary>
    public static CSharpCallAndroid Instance; //单例

    private AndroidJavaClass aj; //安卓类
    private AndroidJavaObject ao;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        aj = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); //找到原生安卓项目
        // ao stays null until Start runs, so every Java call below needs Start to have run first.
        ao = aj.GetStatic<AndroidJavaObject>("currentActivity"); //找到里面当前活动
    }

    public void ShowPrivacy()
    {
        ao.Call("showPrivacy");
    }

    public int IsSkip()
    {
        return ao.Call<int>("isSkip");
    }

    public void ShowRewardedVideo()
    {
        ao.Call("showRewardedVideo");
    }

    public void ShowWinAd()
    {
        ao.Call("showWinAd");
    }

    public void ShowReplayAd()
    {
        ao.Call("showReplayAd");
    }

    public void ShowGetMoreScoinAd()
    {
        ao.Call("showGetMoreScoinAd");
    }

    public void ShowSkipAd()
    {
        ao.Call("showSkipAd");
    }

    public string GetScoin()
    {
        return ao.Call<string>("getScoin");
    }

    public void PlayerVideoCallback(string goldCoin)
    {
        // int.Parse throws FormatException on non-integer text: "12" adds 12 coins, while "12.5"
        // throws before any are added.
        int goldCoinNum = int.Parse(goldCoin);

        StatsManager.Instance.IncreaseScoin(goldCoinNum);
    }

    public void ShowSkipAdCallbak()
    {
        PopupFailLevelController.Instance.OnSkipBtnClickCallback();
    }

    public void ShowGetMoreScoinAdCallback()
    {
        int foodEaten = Common.ShareInstance().foodEat;

        // Three coins per food eaten, e.g. 4 foods eaten adds 12.
        StatsManager.Instance.IncreaseScoin(foodEaten * 3);

        PopupFinishLevelController.Instance.NextLevelBtn();
    }
}
