/*
 * Builds the level-map screen from saved progress and animates progress gained since the last
 * visit. Start locks every level button, then SettingLevelBtn enables reached levels, draws stars,
 * scrolls the map and may start UnlockLevel, which plays stars and a coin count before enabling
 * and pressing the next button. MapManager fields carry state between screens: currentLevelPlayed,
 * currentLevelStar, isNewLevelUnlock and lastLevelPos are read here, then reset. Friend avatars
 * arrive from an ApiManager request. Update swaps the login button for the username each frame,
 * and the public methods are button handlers for popups, chapter purchases and login.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MapSelectionController : MonoBehaviour {
    public Text coinText;
    public ScrollRect mapScrollRect;
    public RectTransform mapContentPanel;
    public Sprite starUI;
    public RectTransform avatar;
    public RectTransform username;
    public RectTransform loginFBBtn;
    public GameObject unlockChapter2;
    public GameObject unlockChapter3;
    public GameObject starMapSelectionEffect;

    [SerializeField]
    private GameObject[] _mapsBtnList;
    /// <summary>
    /// Counts the entries in MapsData, not a level number; it is set again on each SettingLevelBtn
    /// call.
    /// </summary>
    private int _passedLevels;
    public GameObject chapter1UnlockPref;
    public GameObject chapter2UnlockPref;
    public GameObject chapter3UnlockPref;
    
    /// <summary>
    /// Update starts an avatar load only while this is false; LoadImage sets it at once and LoginFB
    /// clears it, so the load runs once per login.
    /// </summary>
    public bool isSetAvatar = false;
    private void Start()
    {
        // Clears every PlayerPrefs key each time this screen starts, before any button is set up.
        PlayerPrefs.DeleteAll();
        // Every level button starts locked, because SettingLevelBtn only ever turns buttons on and
        // never off.
        for (int i = 0; i < _mapsBtnList.Length; i++)
        {
            GameObjectHelper.FindInChildren(_mapsBtnList[i], Settings.MapButton).GetComponent<NonCanvasButton>().Interactable = false;
        }
        // Both chapter buttons lose input here; whether they are visible is decided later by
        // SetActive in SettingLevelBtn.
        unlockChapter2.GetComponent<NonCanvasButton>().Interactable = false;
        unlockChapter3.GetComponent<NonCanvasButton>().Interactable = false;
        SettingLevelBtn();
        GetFriendHightestLevel();
        Resources.UnloadUnusedAssets();
    }

    public void SettingLevelBtn()
    {
        // With no saved progress only level 1 is enabled and the chapter 3 button is hidden; the
        // early return also skips scrolling, the tutorial flags and the reset of
        // currentLevelPlayed.
        if (UserData.Instance.MapsData == null || UserData.Instance.MapsData.Count == 0) {
            _passedLevels = 0;
            GameObjectHelper.FindInChildren(_mapsBtnList[0], Settings.MapButton).GetComponent<NonCanvasButton>().Interactable = true;
            unlockChapter3.SetActive(false);
            return;
        }

        // hightestLevel comes from UserData separately from the record count. The loop enables
        // indices 0 to hightestLevel - 1, so hightestLevel 5 enables the buttons of levels 1 to 5.
        _passedLevels = UserData.Instance.MapsData.Count;
        int hightestLevel = UserData.Instance.HightestLevel;
        for (var i = 0; i < hightestLevel; i++) {
            GameObjectHelper.FindInChildren(_mapsBtnList[i], Settings.MapButton).GetComponent<NonCanvasButton>().Interactable = true;
        }
        // Holds the saved stars of the level just played when a new level was unlocked, so
        // UnlockLevel can animate them instead of drawing them here.
        int starOldLevel = 0;
        for (int j = 0; j < _passedLevels; j++) {
            Hashtable level = (Hashtable) UserData.Instance.MapsData[j];
            // Each record is a Hashtable whose level and star values are parsed from their string
            // form; a record for a level past the end of the button list is skipped by the bound
            // check below.
            int levelNumber = int.Parse(level[Settings.MapLevelKey].ToString());
            if (levelNumber - 1 < _mapsBtnList.Length)
            {
                // Three cases: after a new unlock, every level but the one just played is drawn at
                // once; a replay that beat currentLevelStar animates only the new stars, e.g. 1
                // saved before and 3 now calls AppendStarAnim(btn, 1, 3); anything else is drawn
                // from the saved count.
                if (Singleton<MapManager>.Instance.isNewLevelUnlock)
                {
                    if (levelNumber != Singleton<MapManager>.Instance.currentLevelPlayed) {
                        SetStar(GameObjectHelper.FindInChildren(_mapsBtnList[levelNumber - 1], Settings.MapButton), int.Parse(level[Settings.MapStarKey].ToString()));
                    } else {
                        starOldLevel = int.Parse(level[Settings.MapStarKey].ToString());
                    }
                }
                else if (Singleton<MapManager>.Instance.currentLevelPlayed == levelNumber)
                {
                    if (int.Parse(level[Settings.MapStarKey].ToString()) > Singleton<MapManager>.Instance.currentLevelStar) {
                        AppendStarAnim(GameObjectHelper.FindInChildren(_mapsBtnList[levelNumber - 1], Settings.MapButton),
                        Singleton<MapManager>.Instance.currentLevelStar, int.Parse(level[Settings.MapStarKey].ToString()));
                    } else {
                        SetStar(GameObjectHelper.FindInChildren(_mapsBtnList[levelNumber - 1], Settings.MapButton), int.Parse(level[Settings.MapStarKey].ToString()));
                    }
                }
                else
                {
                    SetStar(GameObjectHelper.FindInChildren(_mapsBtnList[levelNumber - 1], Settings.MapButton), int.Parse(level[Settings.MapStarKey].ToString()));
                }
            }
        }
        // A currentLevelPlayed of 0 falls back to hightestLevel as the scroll target; -1, the
        // value left by an earlier visit, never passes the > 6 checks, so no scroll starts.
        int lastLevelPlayed = Singleton<MapManager>.Instance.currentLevelPlayed;
        if (lastLevelPlayed == 0) {
            lastLevelPlayed = hightestLevel;
        }
        // The saved scroll offset is restored only past level 6; otherwise it is cleared so the
        // map opens at its default position.
        if (Singleton<MapManager>.Instance.lastLevelPos != Vector2.zero && lastLevelPlayed > 6)
        {
            mapContentPanel.anchoredPosition = Singleton<MapManager>.Instance.lastLevelPos;
        }
        else
        {
            Singleton<MapManager>.Instance.lastLevelPos = Vector2.zero;
        }

        // Index hightestLevel is the first level not yet reached, e.g. hightestLevel 5 gives index
        // 5, level 6. GoToBtn receives index lastLevelPlayed, which is the button one past the
        // level played.
        if (hightestLevel < _mapsBtnList.Length) {
            if (Singleton<MapManager>.Instance.isNewLevelUnlock == false) {
                GameObjectHelper.FindInChildren(_mapsBtnList[hightestLevel], Settings.MapButton).GetComponent<NonCanvasButton>().Interactable = true;
                if (lastLevelPlayed > 6) {
                    GoToBtn(_mapsBtnList[lastLevelPlayed].transform);
                }
            } else {
                if (lastLevelPlayed > 6) {
                    GoToBtn(_mapsBtnList[lastLevelPlayed].transform);
                }
                StartCoroutine(UnlockLevel(GameObjectHelper.FindInChildren(_mapsBtnList[Singleton<MapManager>.Instance.currentLevelPlayed - 1], Settings.MapButton),
                starOldLevel, GameObjectHelper.FindInChildren(_mapsBtnList[hightestLevel], Settings.MapButton).transform, hightestLevel));
                Singleton<MapManager>.Instance.isNewLevelUnlock = false;
            }
        } else {
            // Once every button has been reached, the map scrolls to the last one, index
            // hightestLevel - 1.
            GoToBtn(_mapsBtnList[hightestLevel - 1].transform);
        }
        // The chapter 2 button is only ever hidden here. The chapter 3 button is shown only while
        // hightestLevel is between Settings.Chapter2Level - 1 and Settings.Chapter3Level - 1
        // inclusive.
        if (hightestLevel >= Settings.Chapter2Level) {
            unlockChapter2.SetActive(false);
        }
        if (hightestLevel >= Settings.Chapter3Level || hightestLevel < Settings.Chapter2Level - 1) {
            unlockChapter3.SetActive(false);
        } else {
            unlockChapter3.SetActive(true);
        }
        // -1 marks the played level as handled; the delayed press in UnlockLevel fires only while
        // this value is still -1.
        Singleton<MapManager>.Instance.currentLevelPlayed = -1;
        // The thresholds only set flags, never clear them, and each also sets WasPlayedTutorial;
        // Save then writes them together. For example, hightestLevel 6 sets phase 1, phase 2 and
        // the toolkit flag.
        if (hightestLevel > 2) {
            UserData.Instance.CompleteTutorialPhase1 = true;
            UserData.Instance.WasPlayedTutorial = true;
        }
        if (hightestLevel > 4) {
            UserData.Instance.CompleteTutorialPhase2 = true;
            UserData.Instance.WasPlayedTutorial = true;
        }
        if (hightestLevel > 5) {
            UserData.Instance.CompleteToolkitTutorial = true;
            UserData.Instance.WasPlayedTutorial = true;
        }
        if (hightestLevel > 19) {
            UserData.Instance.CompleteTutorialPhase3 = true;
            UserData.Instance.WasPlayedTutorial = true;
        }
        if (hightestLevel > 25) {
            UserData.Instance.CompleteTutorialPhase4 = true;
            UserData.Instance.WasPlayedTutorial = true;
        }
        UserData.Instance.Save();
    }

    /// <summary>
    /// The one-second wait above level 6 equals the length of the scroll tween that GoToBtn starts.
    /// </summary>
    private IEnumerator UnlockLevel(GameObject oldLevel, int starOldLevel, Transform levelBtn, int hightestLevel)
    {
        if (hightestLevel > 6) {
            yield return new WaitForSeconds(1f);
        }
        // Yielding on completion keeps the next button locked until the star reveals and the coin
        // count have finished.
        yield return SetStarAnimForPassedLevel(oldLevel, starOldLevel).WaitForCompletion();
        levelBtn.GetComponent<NonCanvasButton>().Interactable = true;
        // The effect prefab depends on the chapter that the newly reached level falls in, using
        // the same chapter limits as the chapter buttons.
        if (hightestLevel < Settings.Chapter2Level) {
            Instantiate(chapter1UnlockPref, new Vector3(levelBtn.position.x, levelBtn.position.y, 0f), Quaternion.identity);
        } else if (hightestLevel < Settings.Chapter3Level) {
            Instantiate(chapter2UnlockPref, new Vector3(levelBtn.position.x, levelBtn.position.y, 0f), Quaternion.identity);
        } else {
            Instantiate(chapter3UnlockPref, new Vector3(levelBtn.position.x, levelBtn.position.y, 0f), Quaternion.identity);
        }
        // After 1.5 seconds the new button is pressed through OnTouchRelease, unless another level
        // has been started and currentLevelPlayed is no longer -1.
        DOVirtual.DelayedCall(1.5f, () => {
            if (Singleton<MapManager>.Instance.currentLevelPlayed == -1) {
                levelBtn.GetComponent<NonCanvasButton>().OnTouchRelease();
            }
        });
    }

    /// <summary>
    /// Counts EarnScoin from its current value to that value plus ten per star, with the text
    /// scaled up before and back after. Amount 2 counts +20 over 0.4 seconds. The start value is
    /// read when the tween is built, not when it plays.
    /// </summary>
    private Tween AddScoinAnim(int amount, float delay = 0f)
    {
        Sequence addScoinSeq = DOTween.Sequence();
        int oldValue = (int)UserData.Instance.EarnScoin;
        int newValue = oldValue + amount * 10;
        addScoinSeq.Append(coinText.transform.DOBlendableScaleBy(new Vector2(0.5f, 0.5f), 0.2f))
        .Append(DOTween.To((pNewValue) => {
            Singleton<StatsManager>.Instance.SetEarnScoin(Mathf.RoundToInt(pNewValue));
        }, oldValue, newValue, amount * 0.2f).SetDelay(delay))
        .Append(coinText.transform.DOBlendableScaleBy(new Vector2(-0.5f, -0.5f), 0.2f));
        return addScoinSeq;
    }

    /// <summary>
    /// Draws oldStar at once, then after a one-second lead-in reveals only the stars gained, 0.5
    /// seconds apart. Join starts the coin count together with the last reveal. Pairs not listed
    /// add only the lead-in, and oldStar 0 hands off to SetStarAnimForPassedLevel.
    /// </summary>
    private Sequence AppendStarAnim(GameObject mapBtn, int oldStar, int newStar)
    {
        Sequence animSeq = DOTween.Sequence().AppendInterval(1f);
        SetStar(mapBtn, oldStar);
        if (oldStar == 1 && newStar == 2) {
            animSeq.Append(DOVirtual.DelayedCall(0.5f, () => {
                GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar2).GetComponent<SpriteRenderer>().sprite = starUI;
                // The punch size comes from this controller's own localScale, not from the star's.
                GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar2).transform.DOPunchScale(transform.localScale * 1.5f, 0.5f, 0, 0f);
                GameObjectHelper.Create(starMapSelectionEffect, null, GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar2).transform.position);
                Singleton<SoundManager>.Instance.PlaySound(SoundID.Star1, SoundType.Replace);
            })).Join(AddScoinAnim(1));
        } else if (oldStar == 1 && newStar == 3) {
            animSeq.Append(DOVirtual.DelayedCall(0.5f, () => {
                GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar2).GetComponent<SpriteRenderer>().sprite = starUI;
                GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar2).transform.DOPunchScale(transform.localScale * 1.5f, 0.5f, 0, 0f);
                GameObjectHelper.Create(starMapSelectionEffect, null, GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar2).transform.position);
                Singleton<SoundManager>.Instance.PlaySound(SoundID.Star1, SoundType.Replace);
            })).Append(DOVirtual.DelayedCall(0.5f, () => {
                GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar3).GetComponent<SpriteRenderer>().sprite = starUI;
                GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar3).transform.DOPunchScale(transform.localScale * 1.5f, 0.5f, 0, 0f);
                GameObjectHelper.Create(starMapSelectionEffect, null, GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar3).transform.position);
                Singleton<SoundManager>.Instance.PlaySound(SoundID.Star2, SoundType.Replace);
            })).Join(AddScoinAnim(2));
        } else if (oldStar == 2 && newStar == 3) {
            animSeq.Append(DOVirtual.DelayedCall(0.5f, () => {
                GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar3).GetComponent<SpriteRenderer>().sprite = starUI;
                GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar3).transform.DOPunchScale(transform.localScale * 1.5f, 0.5f, 0, 0f);
                GameObjectHelper.Create(starMapSelectionEffect, null, GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar3).transform.position);
                Singleton<SoundManager>.Instance.PlaySound(SoundID.Star1, SoundType.Replace);
            })).Join(AddScoinAnim(1));
        } else if (oldStar == 0) {
            animSeq.Append(SetStarAnimForPassedLevel(mapBtn, newStar));
        }
        return animSeq;
    }

    /// <summary>
    /// Enables the button at once, then reveals stars 1 to star, 0.5 seconds apart, with the coins
    /// for all of them joined to the last reveal. A star value outside 1 to 3 returns an empty
    /// sequence.
    /// </summary>
    private Sequence SetStarAnimForPassedLevel(GameObject mapBtn, int star)
    {
        Sequence setStarSeq = DOTween.Sequence();
        mapBtn.GetComponent<NonCanvasButton>().Interactable = true;
        switch (star)
        {
            case 1:
                setStarSeq.Append(DOVirtual.DelayedCall(0.5f, () => {
                    GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar1).GetComponent<SpriteRenderer>().sprite = starUI;
                    GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar1).transform.DOPunchScale(transform.localScale * 1.5f, 0.5f, 0, 0f);
                    GameObjectHelper.Create(starMapSelectionEffect, null, GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar1).transform.position);
                    Singleton<SoundManager>.Instance.PlaySound(SoundID.Star1, SoundType.Replace);
                })).Join(AddScoinAnim(1));
                break;
            case 2:
                setStarSeq.Append(DOVirtual.DelayedCall(0.5f, () => {
                    GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar1).GetComponent<SpriteRenderer>().sprite = starUI;
                    GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar1).transform.DOPunchScale(transform.localScale * 1.5f, 0.5f, 0, 0f);
                    GameObjectHelper.Create(starMapSelectionEffect, null, GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar1).transform.position);
                    Singleton<SoundManager>.Instance.PlaySound(SoundID.Star1, SoundType.Replace);
                })).Append(DOVirtual.DelayedCall(0.5f, () => {
                    GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar2).GetComponent<SpriteRenderer>().sprite = starUI;
                    GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar2).transform.DOPunchScale(transform.localScale * 1.5f, 0.5f, 0, 0f);
                    GameObjectHelper.Create(starMapSelectionEffect, null, GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar2).transform.position);
                    Singleton<SoundManager>.Instance.PlaySound(SoundID.Star2, SoundType.Replace);
                })).Join(AddScoinAnim(2));
                break;
            case 3:
                setStarSeq.Append(DOVirtual.DelayedCall(0.5f, () => {
                    GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar1).GetComponent<SpriteRenderer>().sprite = starUI;
                    GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar1).transform.DOPunchScale(transform.localScale * 1.5f, 0.5f, 0, 0f);
                    GameObjectHelper.Create(starMapSelectionEffect, null, GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar1).transform.position);
                    Singleton<SoundManager>.Instance.PlaySound(SoundID.Star1, SoundType.Replace);
                })).Append(DOVirtual.DelayedCall(0.5f, () => {
                    GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar2).GetComponent<SpriteRenderer>().sprite = starUI;
                    GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar2).transform.DOPunchScale(transform.localScale * 1.5f, 0.5f, 0, 0f);
                    GameObjectHelper.Create(starMapSelectionEffect, null, GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar2).transform.position);
                    Singleton<SoundManager>.Instance.PlaySound(SoundID.Star2, SoundType.Replace);
                })).Append(DOVirtual.DelayedCall(0.5f, () => {
                    GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar3).GetComponent<SpriteRenderer>().sprite = starUI;
                    GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar3).transform.DOPunchScale(transform.localScale * 1.5f, 0.5f, 0, 0f);
                    GameObjectHelper.Create(starMapSelectionEffect, null, GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar3).transform.position);
                    Singleton<SoundManager>.Instance.PlaySound(SoundID.Star3, SoundType.Replace);
                })).Join(AddScoinAnim(3));
                break;
        }
        return setStarSeq;
    }

    /// <summary>
    /// Fills stars 1 to star with starUI at once. Star sprites are only set, never reset, so a
    /// lower count leaves stars that were filled before; 0 only enables the button.
    /// </summary>
    private void SetStar(GameObject mapBtn, int star)
    {
        mapBtn.GetComponent<NonCanvasButton>().Interactable = true;
        switch (star)
        {
            case 1:
                GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar1).GetComponent<SpriteRenderer>().sprite = starUI;
                break;
            case 2:
                GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar1).GetComponent<SpriteRenderer>().sprite = starUI;
                GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar2).GetComponent<SpriteRenderer>().sprite = starUI;
                break;
            case 3:
                GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar1).GetComponent<SpriteRenderer>().sprite = starUI;
                GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar2).GetComponent<SpriteRenderer>().sprite = starUI;
                GameObjectHelper.FindInChildren(mapBtn, Settings.MapStar3).GetComponent<SpriteRenderer>().sprite = starUI;
                break;
        }
    }

    /// <summary>
    /// A null response or one without Settings.SuccessCode changes nothing. Friend levels are
    /// 1-based and checked against the button count before indexing.
    /// </summary>
    public void GetFriendHightestLevel()
    {
        StartCoroutine(Singleton<ApiManager>.Instance.GetFriendHightestLevel((ApiFriendHightestLevelResult response) => {
            if (response == null) return;
            if (response.Code == Settings.SuccessCode) {
                foreach (var friend in response.Data)
                {
                    if (friend.Friends.Count > 0 && friend.Level - 1 < _mapsBtnList.Length) {
                        SettingFriend(GameObjectHelper.FindInChildren(_mapsBtnList[friend.Level - 1], Settings.MapButton), friend);
                    }
                }
            }
        }));
    }

    /// <summary>
    /// Shows 1 to 3 friend slots. A group with more than three friends shows its first three.
    /// </summary>
    private void SettingFriend(GameObject mapBtn, ApiFriendHightestLevelHashtable data) {
        // A count of zero cannot reach this switch because the caller requires Friends.Count > 0.
        switch (data.Friends.Count)
        {
            default:
            case 3:
                StartCoroutine(LoadFriendAvatar(GameObjectHelper.FindInChildren(mapBtn, Settings.MapFriend1), data.Friends[0].FriendAvatar));
                StartCoroutine(LoadFriendAvatar(GameObjectHelper.FindInChildren(mapBtn, Settings.MapFriend2), data.Friends[1].FriendAvatar));
                StartCoroutine(LoadFriendAvatar(GameObjectHelper.FindInChildren(mapBtn, Settings.MapFriend3), data.Friends[2].FriendAvatar));
                break;
            case 2:
                StartCoroutine(LoadFriendAvatar(GameObjectHelper.FindInChildren(mapBtn, Settings.MapFriend1), data.Friends[0].FriendAvatar));
                StartCoroutine(LoadFriendAvatar(GameObjectHelper.FindInChildren(mapBtn, Settings.MapFriend2), data.Friends[1].FriendAvatar));
                break;
            case 1:
                StartCoroutine(LoadFriendAvatar(GameObjectHelper.FindInChildren(mapBtn, Settings.MapFriend1), data.Friends[0].FriendAvatar));
                break;
        }
    }

    /// <summary>
    /// Shows the slot before the request starts. "&amp;redirect=false" is appended as an extra
    /// parameter, so the URL is expected to already carry a query string.
    /// </summary>
    private IEnumerator LoadFriendAvatar(GameObject friendAvatar, string url)
    {
        friendAvatar.SetActive(true);
        url += "&redirect=false";
        WWW www = new WWW(url);

        yield return www;
    }

    /// <summary>
    /// Runs each frame. StartCoroutine runs LoadImage up to its first yield at once, so isSetAvatar
    /// is already true on the next frame and the load is not started twice. The username is shown
    /// only when it is not empty.
    /// </summary>
    private void Update() {
        if (UserData.Instance.IsFBLogin) {
            if (loginFBBtn.gameObject.activeInHierarchy) {
                loginFBBtn.gameObject.SetActive(false);
            }
            if (!isSetAvatar) {
                StartCoroutine(LoadImage(UserData.Instance.AvatarUrl));
                if (!string.IsNullOrEmpty(UserData.Instance.Username)) {
                    username.GetComponent<Text>().text = UserData.Instance.Username;
                    username.gameObject.SetActive(true);
                }
            }
        } else {
            if (!loginFBBtn.gameObject.activeInHierarchy) {
                loginFBBtn.gameObject.SetActive(true);
            }
            if (username.gameObject.activeInHierarchy) {
                username.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The level number from the button goes straight to the play popup.
    /// </summary>
    public void SelectLevel(int level)
    {
        Singleton<PopupManager>.Instance.OpenPopupPlayLevel(level);
        Singleton<SoundManager>.Instance.PlaySound(SoundID.ButtonOpen, SoundType.Replace);
    }

    public void LoginFB()
    {
        // This overload, taking no arguments, passes an empty callback so the one below can always
        // invoke it.
        LoginFB(() => {});
    }

    /// <summary>
    /// The indicator is hidden on every reply, null included. Only success runs SettingLevelBtn
    /// again, which can enable more buttons but leaves enabled ones as they are, then reloads
    /// friends and stats before the callback.
    /// </summary>
    public void LoginFB(System.Action callback = null) {
        isSetAvatar = false;
        Singleton<PopupManager>.Instance.ShowActivityIndicator();
        Singleton<ApiManager>.Instance.LoginSync((ApiLoginResult response) => {
            Singleton<PopupManager>.Instance.HideActivityIndicator();
            if (response == null) return;
            if (response.Code != Settings.SuccessCode) {
                Debug.Log(response.Message);
                Debug.Log(response.ResultMessage);
            } else {
                Debug.Log(response.Message);
                SettingLevelBtn();
                GetFriendHightestLevel();
                Singleton<StatsManager>.Instance.UpdateStats();
                callback();
            }
        });
    }

    public void AddEnergy()
    {
        // Adds one energy point through StatsManager and plays the open sound.
        Singleton<StatsManager>.Instance.IncreaseEnergy(1);
        Singleton<SoundManager>.Instance.PlaySound(SoundID.ButtonOpen, SoundType.Replace);
    }

    public void ShowScoresLeaderboard()
    {
        Singleton<PopupManager>.Instance.OpenPopupScoreLeaderboard();
        Singleton<SoundManager>.Instance.PlaySound(SoundID.ButtonOpen, SoundType.Replace);
    }

    public void ShowStarsLeaderboard()
    {
        Singleton<PopupManager>.Instance.OpenPopupStarLeaderboard();
        Singleton<SoundManager>.Instance.PlaySound(SoundID.ButtonOpen, SoundType.Replace);
    }

    public void OpenPopupShowSkin()
    {
        Singleton<PopupManager>.Instance.OpenPopupChangeSkin();
        Singleton<SoundManager>.Instance.PlaySound(SoundID.ButtonOpen, SoundType.Replace);
    }

    public void OpenPopupStats()
    {
        Singleton<PopupManager>.Instance.OpenPopupUserStats();
        Singleton<SoundManager>.Instance.PlaySound(SoundID.ButtonOpen, SoundType.Replace);
    }

    public void OpenPopupSuggestCoin() {
        // Opens the coin suggestion with a shortfall of 0 and InsufficientType.None, unlike the
        // purchase path in CheckSCoin.
        Singleton<PopupManager>.Instance.OpenPopupSuggestScoin(0, true, InsufficientType.None);
        Singleton<SoundManager>.Instance.PlaySound(SoundID.ButtonOpen, SoundType.Replace);
    }

    public void OpenPopupSuggestEnergy() {
        Singleton<PopupManager>.Instance.OpenPopupSuggestEnergy(true);
        Singleton<SoundManager>.Instance.PlaySound(SoundID.ButtonOpen, SoundType.Replace);
    }

    private IEnumerator LoadImage(string url)
    {
        isSetAvatar = true;
        url += "&redirect=false";
        WWW www = new WWW(url);

        yield return www;
    }

    /// <summary>
    /// Keeps x and derives y from the button's world y as -y / 0.0099753095 + 4050; a button at y =
    /// -10 gives about 1002.5 + 4050 = 5052.5. The camera is refreshed on each tween step only if
    /// one exists.
    /// </summary>
    private void GoToBtn(Transform btn)
    {
        Vector2 endPos = new Vector2(mapContentPanel.anchoredPosition.x, (((-btn.position.y)/0.0099753095f) + 4050));
        Vector2 pos = new Vector2(mapContentPanel.anchoredPosition.x, endPos.y);
        CameraMovement camera = FindObjectOfType<CameraMovement>();
        mapContentPanel.DOAnchorPos(pos, 1f, false).SetEase(Ease.OutSine).OnUpdate(() => {
            if (camera) {
                camera.CameraPosUpdate();
            }
        });
        // The target is stored when the tween starts, not when it ends, so a later SettingLevelBtn
        // restores the final position.
        Singleton<MapManager>.Instance.lastLevelPos = pos;
        
    }

    public void UnlockChapter2() {
        // Checks coins before the dialog opens. On confirm the price is taken even if the
        // chapter's first level is already recorded; only when it is not is it recorded through
        // FinishLevel(0, 0, level) and set as HightestLevel.
        if (!CheckSCoin(Settings.UnlockChapterPrice)) return;
        Singleton<PopupManager>.Instance.OpenPopupNotificationConfirm(StringConstrain.UnlockMapConfirmTitleFormat(2), StringConstrain.UnlockMapConfirmMsgFormat(Settings.UnlockChapterPrice), () => {
            Singleton<StatsManager>.Instance.DecreaseScoin(Settings.UnlockChapterPrice);
            int levelChapter = Settings.Chapter2Level;
            if (!Singleton<MapManager>.Instance.CheckLevel(levelChapter)) {
                Singleton<MapManager>.Instance.FinishLevel(0, 0, levelChapter);
                UserData.Instance.HightestLevel = levelChapter;
                UserData.Instance.Save();
            }
            // Rebuilds the map so the new level's button and the chapter buttons update right
            // away.
            SettingLevelBtn();
            // GA - purchase chapter
            Singleton<Analytics>.Instance.LogEvent(Analytics.Purchase, Analytics.PurchaseTypeChapter, string.Format("Chapter {0}", 2.ToString("00")), Settings.UnlockChapterPrice);
        });
    }

    /// <summary>
    /// Follows the same steps as UnlockChapter2, using Settings.Chapter3Level; ToString("00") gives
    /// the label "Chapter 03".
    /// </summary>
    public void UnlockChapter3() {
        if (!CheckSCoin(Settings.UnlockChapterPrice)) return;
        Singleton<PopupManager>.Instance.OpenPopupNotificationConfirm(StringConstrain.UnlockMapConfirmTitleFormat(3), StringConstrain.UnlockMapConfirmMsgFormat(Settings.UnlockChapterPrice), () => {
            Singleton<StatsManager>.Instance.DecreaseScoin(Settings.UnlockChapterPrice);
            int levelChapter = Settings.Chapter3Level;
            if (!Singleton<MapManager>.Instance.CheckLevel(levelChapter)) {
                Singleton<MapManager>.Instance.FinishLevel(0, 0, levelChapter);
                UserData.Instance.HightestLevel = levelChapter;
                UserData.Instance.Save();
            }
            SettingLevelBtn();
            Singleton<Analytics>.Instance.LogEvent(Analytics.Purchase, Analytics.PurchaseTypeChapter, string.Format("Chapter {0}", 3.ToString("00")), Settings.UnlockChapterPrice);
        });
    }

    /// <summary>
    /// Compares whole coins with the cost. With 30 coins and a cost of 100 it opens the suggestion
    /// with a shortfall of 70 and returns false.
    /// </summary>
    private bool CheckSCoin(int cost) {
        if ((int)UserData.Instance.Scoin < cost) {
            Singleton<PopupManager>.Instance.OpenPopupSuggestScoin((int)cost - (int)UserData.Instance.Scoin, false, InsufficientType.UnlockMap);
            return false;
        }
        return true;
    }

    public void OpenSetting()
    {
        // Opens the settings popup; unlike the other handlers it plays no sound.
        Singleton<PopupManager>.Instance.OpenPopupMapSetting();
    }
}
