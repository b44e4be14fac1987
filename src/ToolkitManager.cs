/*
 * Runs the in-game toolkit bar. On Start it builds one button per configured type from
 * ToolkitSetting prefabs and parks the panel one screen height below its placed position, and
 * ShowToolkits and HideToolkits tween it between those two points. Button clicks reach
 * OnToolkitClick, which dispatches by type to a per-toolkit handler. Each handler rejects uses the
 * game state forbids, checks the Scoin balance, and applies its effect only inside the confirm
 * popup's callback: flags on the shared Common instance, Chronos clock time scales, effect objects
 * under MainGameCanvas, sounds and an analytics purchase event. Timed effects are undone by
 * coroutines started on this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using Chronos;
using UnityEngine.EventSystems;

public class ToolkitManager : SimpleSingleton<ToolkitManager> {

    /// <summary>
    /// Parent transform that every instantiated toolkit button is attached to.
    /// </summary>
    public RectTransform toolkitHolder;
	[SerializeField]
	private ToolkitType[] listToolkitType;
	/// <summary>
	/// Toolkit components of the created buttons, in the same order as listToolkitType.
	/// </summary>
	private List<Toolkit> listToolkit;
	public ToolkitSetting setting;
    /// <summary>
    /// Set before the tween starts, so it holds the requested state rather than whether the move
    /// has finished.
    /// </summary>
    public bool isShow;

    /// <summary>
    /// Position the panel had in the scene at Start, used as its shown position.
    /// </summary>
    private Vector3 rootPos;
    /// <summary>
    /// Hidden position, offset downward by Screen.height; for example, with a root y of 540 and a
    /// 1080-pixel screen, y becomes -540.
    /// </summary>
    private Vector3 targetPos;

	// Use this for initialization
	void Start () {
        
        this.rootPos = transform.position;
        this.targetPos = this.transform.position - new Vector3(0, Screen.height, 0);

        // The panel starts hidden, so it only appears once ShowToolkits is called.
        this.transform.position = this.targetPos;

        this.listToolkit = new List<Toolkit>();
        foreach(var type in this.listToolkitType){
           // The enum value picks the prefab; a type whose int value is 3 instantiates
           // toolkitList[3].
           GameObject toolkitObj = Instantiate( this.setting.toolkitList[(int) type]);
           // SetParent keeps the world transform by default, which can leave an odd local scale,
           // so the next line sets the scale to 1.0.
           toolkitObj.transform.SetParent(this.toolkitHolder.transform);
           toolkitObj.GetComponent<RectTransform>().SetScale(1.0f);
           this.listToolkit.Add( toolkitObj.GetComponent<Toolkit>());
        }
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void ShowToolkits(){
        this.isShow = true;
        // Moves back to the shown position over 0.5 seconds with sine easing in and out.
        this.transform.DOMove(this.rootPos, 0.5f)
        .SetEase(Ease.InOutSine);
    }

    public void HideToolkits(){
        this.isShow = false;
        // Same 0.5-second tween as ShowToolkits, toward the off-screen position.
        this.transform.DOMove(this.targetPos, 0.5f)
        .SetEase(Ease.InOutSine);
    }

    //--------------------------------//
    //---------- Toolkit TC ----------//
    //--------------------------------//

	public void OnToolkitClick(ToolkitType type, int cost){
		Debug.Log(String.Format("Use tookit: {0} with Cost: {1}", type, cost));
		// Each case only runs the handler, and a type with no case here is just logged.
		switch(type){
			case ToolkitType.TOOLKIT_REVERSE_FOOD : ReverseFoodTC(cost); break;
			case ToolkitType.TOOLKIT_SHIELD : ShieldTC(cost); break;
			case ToolkitType.TOOLKIT_TIME_FREEZE : TimeFreezeTC(cost); break;
            case ToolkitType.TOOLKIT_STAR_EATER: StarEaterTC(cost); break;
            case ToolkitType.TOOLKIT_TIME_SLOW: TimeSlowTC(cost); break;
            case ToolkitType.TOOLKIT_IMMORTAL_SNAKE: ImmortalSnakeTC(cost); break;
            case ToolkitType.TOOLKIT_SURVIVAL: SurvivalTC(cost); break;
            case ToolkitType.TOOLKIT_MONSTER_HUNTER: MonsterHunterTC(cost); break;
            case ToolkitType.TOOLKIT_STAR_FRAGMENT_EATER: StarFragmentEaterTC(cost); break;
        }
	}

	/// <summary>
	/// Only logs the type and position; no placement logic runs.
	/// </summary>
	public void OnToolkitDraging(ToolkitType type, Vector3 position){
		Debug.Log(String.Format("Draging tookit: {0} at {1}", type, position));
	}

	public void OnToolkitFinishDrag(ToolkitType type, Vector3 position){
		Debug.Log(String.Format("Place a tookit: {0} at {1}", type, position));
	}

    /// <summary>
    /// Puts the monster clock back to full speed at once and clears immortality. Coroutines already
    /// running are not stopped, so a pending ReturnToDefaultTime or ResetImmortal still runs when
    /// its delay ends.
    /// </summary>
    public void ResetToolkitLife(){

        Clock clockMonster = Timekeeper.instance.Clock("Monster");
        clockMonster.localTimeScale = 1.0f;
        Common.ShareInstance().isImmortal = false;
    }


	private void ReverseFoodTC( int cost){
        if (!CheckSCoin(cost))
            return;

        // Everything inside this callback runs only when the player confirms the popup.
        Singleton<PopupManager>.Instance.OpenPopupToolkitConfirm(cost, ToolkitType.TOOLKIT_REVERSE_FOOD, () =>
        {
            // The third argument makes the 0.5-second delay use unscaled time. The direction flag
            // flips whether or not a snake head exists, and only the effect needs the head.
            DOVirtual.DelayedCall(0.5f, () =>
            {
                Common.ShareInstance().isTurnRight = !Common.ShareInstance().isTurnRight;

                if (GameObject.FindGameObjectWithTag(Settings.SnakeHead))
                {
                    GameObject effect = ObjectPool.instance.GetObjectForType(Settings.ReverseFoodEffectPool, false, 3.0f);
                    effect.transform.position = GameObject.FindGameObjectWithTag(Settings.SnakeHead).transform.position;
                }

                Singleton<SoundManager>.Instance.PlaySound(SoundID.GetRevert, SoundType.Replace);

            }, true);

            Singleton<Analytics>.Instance.LogEvent(Analytics.Purchase, Analytics.PurchaseTypeToolkit, "Reverse Elixir", cost);
            // This sound plays at confirm time, and the delayed call plays it a second time.
            Singleton<SoundManager>.Instance.PlaySound(SoundID.GetRevert, SoundType.Replace);
            
        });
    }



    private void ShieldTC(int cost){
        // Refuses a second shield while the shared helmet flag is still set.
        if (Common.ShareInstance().isHaveHelmet)
        {
            ShowPopupUseFail("盾", "你已经有盾牌了.");
            return;
        }
        
        if (!CheckSCoin(cost))
            return;

        Singleton<PopupManager>.Instance.OpenPopupToolkitConfirm(cost, ToolkitType.TOOLKIT_SHIELD, () =>
        {
            DOVirtual.DelayedCall(0.5f, () =>
            {
                // The flag is set only after the 0.5-second delay, not at the moment of
                // confirmation.
                Common.ShareInstance().isHaveHelmet = true;

                //Add effect
                if (GameObject.FindGameObjectWithTag(Settings.SnakeHead))
                {
                    GameObject shieldEffect = ObjectPool.instance.GetObjectForType(Settings.ShieldParticleEffectPool, false, 3.0f);
                    shieldEffect.transform.position = GameObject.FindGameObjectWithTag(Settings.SnakeHead).transform.position;

                }
                Singleton<SoundManager>.Instance.PlaySound(SoundID.GetShield, SoundType.Replace);


            }, true);

            Singleton<Analytics>.Instance.LogEvent(Analytics.Purchase, Analytics.PurchaseTypeToolkit, "Helmet", cost);
            Singleton<SoundManager>.Instance.PlaySound(SoundID.GetShield, SoundType.Replace);
        });
        
    }

    private void TimeFreezeTC(int cost){
        if (!CheckSCoin(cost))
            return;

        Singleton<PopupManager>.Instance.OpenPopupToolkitConfirm(cost, ToolkitType.TOOLKIT_TIME_FREEZE, () =>
        {
            var clockMonster =  Timekeeper.instance.Clock("Monster");
            // Monster clock eases to a time scale of 0 over 0.5 seconds, which freezes everything
            // on that clock.
            clockMonster.LerpTimeScale(0.0f, 0.5f);

            if (GameObject.Find("MainGameCanvas"))
            {
                var freeze = GameObjectHelper.FindInChildren(GameObject.Find("MainGameCanvas"), "FreezeEffect");

                // The success sound is inside this check, so it is silent when FreezeEffect cannot
                // be found.
                if (freeze)
                {
                    GameObjectHelper.Show(freeze);
                    freeze.transform.DOScale(new Vector2(1.0f, 1.0f), 1.0f);

                    Singleton<SoundManager>.Instance.PlaySound(SoundID.Success, SoundType.Replace);
                }
            }

            // ReturnToDefaultTime scales the clock back up after Settings.TimeFreezeDuration
            // seconds.
            StartCoroutine(this.ReturnToDefaultTime(clockMonster, Settings.TimeFreezeDuration));

            Singleton<Analytics>.Instance.LogEvent(Analytics.Purchase, Analytics.PurchaseTypeToolkit, "Time freeze", cost);
        });
    }

    /// <summary>
    /// Shared end step for both time freeze and time slow. It fades out both FreezeEffect and
    /// SlowEffect whichever toolkit started it, so the first timer to end closes both effects and
    /// restores the clock.
    /// </summary>
    IEnumerator ReturnToDefaultTime(Chronos.Clock clock, float delay)
    {
        yield return new WaitForSeconds(delay);

        if (GameObject.Find("MainGameCanvas"))
        {
            if (GameObjectHelper.FindInChildren(GameObject.Find("MainGameCanvas"), "FreezeEffect"))
            {
                GameObject freeze = GameObjectHelper.FindInChildren(GameObject.Find("MainGameCanvas"), "FreezeEffect");

                if (freeze)
                {
                    // Grows the effect to double size over 1 second, then hides it when the tween
                    // completes.
                    freeze.transform.DOScale(new Vector2(2.0f, 2.0f), 1.0f)
                        .OnComplete(() => GameObjectHelper.Hide(freeze));
                }
            }


            if (GameObjectHelper.FindInChildren(GameObject.Find("MainGameCanvas"), "SlowEffect"))
            {
                GameObject slow = GameObjectHelper.FindInChildren(GameObject.Find("MainGameCanvas"), "SlowEffect");

                if (slow)
                {
                    slow.transform.DOScale(new Vector2(2.0f, 2.0f), 1.0f)
                        .OnComplete(() => GameObjectHelper.Hide(slow));
                }
            }
        }

        // Runs even when MainGameCanvas is absent, easing the clock back to 1 over 0.5 seconds.
        clock.LerpTimeScale(1.0f, 0.5f);

    }


    private void TimeSlowTC(int cost){
        if (!CheckSCoin(cost))
            return;

        Singleton<PopupManager>.Instance.OpenPopupToolkitConfirm(cost, ToolkitType.TOOLKIT_TIME_SLOW, () =>
        {
            var clockMonster =  Timekeeper.instance.Clock("Monster");
            // A time scale of 0.3 leaves monsters at 30% of normal speed.
            clockMonster.LerpTimeScale(0.3f, 0.5f);

            if (GameObject.Find("MainGameCanvas"))
            {
                var slow = GameObjectHelper.FindInChildren(GameObject.Find("MainGameCanvas"), "SlowEffect");

                if (slow)
                {
                    GameObjectHelper.Show(slow);
                    slow.transform.DOScale(new Vector2(1.0f, 1.0f), 1.0f);
                }
            }

            // Restored after Settings.TimeSlowDuration seconds by the same coroutine the freeze
            // uses.
            StartCoroutine(this.ReturnToDefaultTime(clockMonster, Settings.TimeSlowDuration));

            Singleton<Analytics>.Instance.LogEvent(Analytics.Purchase, Analytics.PurchaseTypeToolkit, "Time slow", cost);

            // Unlike the freeze, the sound here plays whether or not SlowEffect was found.
            Singleton<SoundManager>.Instance.PlaySound(SoundID.Success, SoundType.Replace);
        });

    }

    private void StarEaterTC(int cost){

        // Allowed only while no star has been collected this level and one is left to eat.
        if (Common.ShareInstance().star > 0 || GameObject.FindGameObjectsWithTag(Settings.StarTag).Length == 0)
        {
            ShowPopupUseFail("星多多", "当前关卡没有吃到星星时，使用星多多可以获得任意位置的一颗星星.");
            return;
        }

        if (!CheckSCoin(cost))
            return;

        Singleton<PopupManager>.Instance.OpenPopupToolkitConfirm(cost, ToolkitType.TOOLKIT_STAR_EATER, () =>
        {
            // Stars are looked up again at confirm time, because the set may have changed while
            // the popup was open.
            GameObject [] stars = GameObject.FindGameObjectsWithTag(Settings.StarTag);

            // The integer Random.Range excludes the upper bound, so with 4 stars the index is 0 to
            // 3.
            int rand = UnityEngine.Random.Range(0, stars.Length);

            stars[rand].GetComponent<StarController>().EatStar();

            Singleton<Analytics>.Instance.LogEvent(Analytics.Purchase, Analytics.PurchaseTypeToolkit, "Star Eater", cost);
            Singleton<SoundManager>.Instance.PlaySound(SoundID.GetStar, SoundType.Replace);
        });
    }
    private void StarFragmentEaterTC(int cost)
    {

        // Refused once more than 3 fragments are held (at 3 or fewer one more is granted) or when
        // no fragment is left to eat.
        if (Common.ShareInstance().starfragments > 3 || GameObject.FindGameObjectsWithTag(Settings.StarFragmentTag).Length == 0)
        {
            ShowPopupUseFail("星多多", "只有在你没有金星的情况下才能使用.");
            return; 
        }

        if (!CheckSCoin(cost))
            return;

        Singleton<PopupManager>.Instance.OpenPopupToolkitConfirm(cost, ToolkitType.TOOLKIT_STAR_FRAGMENT_EATER, () =>
        {
            // Fragments are looked up again at confirm time, and one is picked at random the same
            // way as in StarEaterTC.
            GameObject[] stars = GameObject.FindGameObjectsWithTag(Settings.StarFragmentTag);

            int rand = UnityEngine.Random.Range(0, stars.Length);

            stars[rand].GetComponent<StarFragmentController>().EatStar();

            Singleton<Analytics>.Instance.LogEvent(Analytics.Purchase, Analytics.PurchaseTypeToolkit, "Star Fragment Eater", cost);
            Singleton<SoundManager>.Instance.PlaySound(SoundID.GetStar, SoundType.Replace);
        });
    }

    private void ImmortalSnakeTC(int cost){

        // Refuses while an earlier immortality is still active; ResetImmortal clears the flag.
        if (Common.ShareInstance().isImmortal)
        {
            ShowPopupUseFail("不死蛇", "你已经用过了.");
            return;
        }

        if (!CheckSCoin(cost))
            return;

        Singleton<PopupManager>.Instance.OpenPopupToolkitConfirm(cost, ToolkitType.TOOLKIT_IMMORTAL_SNAKE, () =>
        {
            // Takes effect at once, with no delayed call as in the shield and reverse handlers.
            Common.ShareInstance().isImmortal = true;

            if (GameObject.Find("MainGameCanvas"))
            {
                GameObject immortal = GameObjectHelper.FindInChildren(GameObject.Find("MainGameCanvas"), "ImmortalEffect");

                if (immortal)
                {
                    GameObjectHelper.Show(immortal);
                    immortal.transform.DOScale(new Vector2(1.0f, 1.0f), 1.0f);
                }
            }

            // Ends immortality after Settings.ImmortalDuration seconds.
            StartCoroutine(this.ResetImmortal());

            Singleton<SoundManager>.Instance.PlaySound(SoundID.Success, SoundType.Replace);
            Singleton<Analytics>.Instance.LogEvent(Analytics.Purchase, Analytics.PurchaseTypeToolkit, "Immortal", cost);
        });
    }

    IEnumerator ResetImmortal()
    {
        // Effect lookups below use GameObject.Find again after the wait, because the scene may
        // have changed.
        yield return new WaitForSeconds(Settings.ImmortalDuration);

        if (GameObjectHelper.FindInChildren(GameObject.Find("MainGameCanvas"), "ImmortalEffect"))
        {
            GameObject immortal = GameObjectHelper.FindInChildren(GameObject.Find("MainGameCanvas"), "ImmortalEffect");

            if (immortal)
            {
                immortal.transform.DOScale(new Vector2(2.0f, 2.0f), 1.0f)
                    .OnComplete(() => GameObjectHelper.Hide(immortal));
            }
        }

        // Cleared after the delay whether or not the effect object was found.
        Common.ShareInstance().isImmortal = false;
    }

    private void SurvivalTC(int cost){

        // One-time flag: nothing in this class sets isSurvivalSnake back to false,
        // ResetToolkitLife included.
        if (Common.ShareInstance().isSurvivalSnake)
        {
            ShowPopupUseFail("活蛇", "你已经用过了.");
            return;
        }

        if (!CheckSCoin(cost))
            return;

        Singleton<PopupManager>.Instance.OpenPopupToolkitConfirm(cost, ToolkitType.TOOLKIT_SURVIVAL, () =>
        {
            Common.ShareInstance().isSurvivalSnake = true;
            Singleton<SoundManager>.Instance.PlaySound(SoundID.Success, SoundType.Replace);
            Singleton<Analytics>.Instance.LogEvent(Analytics.Purchase, Analytics.PurchaseTypeToolkit, "Survival", cost);
        });
    }

    private void MonsterHunterTC(int cost){

        if (!CheckSCoin(cost))
            return;

        // Targets are gathered from four tags before the popup opens. A GameObject has exactly one
        // tag, so no object is added twice.
        List<GameObject> monsters = new List<GameObject>();

        foreach (var monster in GameObject.FindGameObjectsWithTag(Settings.MonsterTag))
        {
            monsters.Add(monster);
        }

        foreach (var monster in GameObject.FindGameObjectsWithTag(Settings.MonsterCircleTag))
        {
            monsters.Add(monster);
        }

        foreach (var monster in GameObject.FindGameObjectsWithTag(Settings.MonsterPathTag))
        {
            monsters.Add(monster);
        }

		foreach (var monster in GameObject.FindGameObjectsWithTag(Settings.MonsterFishTag))
        {
            monsters.Add(monster);
        }

        // With no monsters the purchase popup is never shown, and the early return also skips
        // CheckTutorial.
        if (monsters.Count > 0)
        {
            Singleton<PopupManager>.Instance.OpenPopupToolkitConfirm(cost, ToolkitType.TOOLKIT_MONSTER_HUNTER, () =>
            {
                // The target is chosen at confirm time from the list the closure captured when the
                // popup opened.
                int rand = UnityEngine.Random.Range(0, monsters.Count);

                var clockRoot = Timekeeper.instance.Clock("Root");
                // Eases the root clock to a time scale of 0 over 0.3 seconds so the scene holds
                // still during the kill.
                clockRoot.LerpTimeScale(0.0f, 0.3f);

                // Both delays use unscaled time. The kill effect appears after 0.5 seconds, and
                // 1.0 second later the monster is deactivated and the root clock snaps back to 1,
                // about 1.5 seconds in all.
                DOVirtual.DelayedCall(0.5f, () =>
                {
                    GameObject effect = ObjectPool.instance.GetObjectForType(Settings.KillMonsterEffectPool, false, 3.0f);
                    effect.transform.position = monsters[rand].transform.position;

                    DOVirtual.DelayedCall(1.0f, () =>
                    {
                        monsters[rand].SetActive(false);
                        clockRoot.localTimeScale = 1.0f;
                    }, true);
                }, true);

                Singleton<SoundManager>.Instance.PlaySound(SoundID.MonsterDie, SoundType.Replace);
                Singleton<Analytics>.Instance.LogEvent(Analytics.Purchase, Analytics.PurchaseTypeToolkit, "Monster Hunter", cost);
            });
        }
        else
        {
            this.ShowPopupUseFail("怪物猎人", "你已经用过了.");
            return;
        }

        // Runs once the popup has been opened, before the player confirms.
        CheckTutorial();
    }

    /// <summary>
    /// Does nothing when the toolkit tutorial is already complete or no ToolkitTutorial object
    /// exists. Otherwise it hides that object and shows the confirm step of the tutorial.
    /// </summary>
    void CheckTutorial()
    {
        if (UserData.Instance.CompleteToolkitTutorial)
            return;

        if (GameObject.Find("ToolkitTutorial") == null)
            return;

        GameObjectHelper.Hide(GameObject.Find("ToolkitTutorial"));
        Singleton<PopupManager>.Instance.ShowToolkitConfirmTutorial(true);
    }

    private void ScoreMultiplerTC(int cost){
        if (!CheckSCoin(cost))
            return;
    }

    /// <summary>
    /// Only compares the balance with the cost and subtracts nothing. With a balance of 30 and a
    /// cost of 50 it asks the popup for the missing 20 and returns false. A balance equal to the
    /// cost passes.
    /// </summary>
    private bool CheckSCoin(int cost){

        // Scoin is cast to int before the comparison.
        if ((int)UserData.Instance.Scoin < cost)
        {
            //Hien bao ko du Scoin
            Singleton<PopupManager>.Instance.OpenPopupSuggestScoin(cost - (int)UserData.Instance.Scoin, false, InsufficientType.Toolkit);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Sends a synthetic pointer click to the object tagged MenuButton, as if the player had
    /// pressed it.
    /// </summary>
    void UnPauseGame()
    {
        if (GameObject.FindGameObjectWithTag("MenuButton"))
        {
            ExecuteEvents.Execute<IPointerClickHandler>(GameObject.FindGameObjectWithTag("MenuButton"), new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }
    }

    void ShowPopupUseFail(string title, string text){
        // Passes a null callback, so closing the notice triggers nothing further here.
        Singleton<PopupManager>.Instance.OpenPopupNotification(title, text, null);
    }

}
