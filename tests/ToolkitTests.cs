/*
 * Covers the in-level toolkit shop. BuildLevel puts together a hand-made level: an inactive prefab
 * holder with one button per ToolkitType, an ObjectPool of named effect prefabs, and a tagged
 * head, star, fragment and monster. It also adds a canvas of hidden effect overlays and a
 * ToolkitManager, whose private type list is set by reflection before its first step. Buy clicks a
 * button, confirms the popup and checks that both coin balances fall by the cost. Timed effects
 * are read from Chronos clock time scales.
 */
using System;
using Chronos;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ToolkitTests : GameTest
{
    private GameObject head, star, fragment, monster, canvas;

    private static int Cost(ToolkitType type)
    {
        // Ten coins per enum position, counting from one: the first type costs 10, the ninth 90.
        return 10 * ((int)type + 1);
    }

    private ToolkitManager BuildLevel(float coins, params ToolkitType[] types)
    {
        var holder = new GameObject("Prefabs");
        holder.SetActive(false);
        var setting = ScriptableObject.CreateInstance<ToolkitSetting>();
        setting.toolkitList = new GameObject[9];
        // Buttons are made in enum order, so toolkitList[i] holds type i.
        for (int i = 0; i < 9; i++)
        {
            var button = new GameObject(((ToolkitType)i).ToString(), typeof(RectTransform));
            button.transform.SetParent(holder.transform);
            var toolkit = button.AddComponent<Toolkit>();
            toolkit.type = (ToolkitType)i;
            toolkit.cost = Cost(toolkit.type);
            var price = new GameObject("Price");
            price.transform.SetParent(button.transform);
            toolkit.price = price.AddComponent<Text>();
            setting.toolkitList[i] = button;
        }
        var effects = new GameObject[3];
        // The effect prefabs carry the pool names, which the checks later look up with
        // GameObject.Find.
        string[] names = { Settings.ReverseFoodEffectPool, Settings.ShieldParticleEffectPool, Settings.KillMonsterEffectPool };
        for (int i = 0; i < 3; i++)
        {
            effects[i] = new GameObject(names[i]);
            effects[i].transform.SetParent(holder.transform);
        }
        new GameObject("ObjectPool").AddComponent<ObjectPool>().objectPrefabs = effects;

        head = new GameObject(Settings.SnakeHead) { tag = Settings.SnakeHead };
        head.transform.position = new Vector3(3, 4, 0);
        canvas = new GameObject("MainGameCanvas", typeof(RectTransform));
        foreach (var effect in new[] { "FreezeEffect", "SlowEffect", "ImmortalEffect" })
        {
            var e = new GameObject(effect, typeof(RectTransform));
            e.transform.SetParent(canvas.transform);
            e.SetActive(false);
        }
        star = new GameObject("Star") { tag = Settings.StarTag };
        star.AddComponent<StarController>();
        fragment = new GameObject("Fragment") { tag = Settings.StarFragmentTag };
        fragment.AddComponent<StarFragmentController>();
        monster = new GameObject("Monster") { tag = Settings.MonsterTag };
        monster.transform.position = new Vector3(-2, 7, 0);

        // Both balances are seeded because Buy checks that each one drops.
        UserData.Instance.Scoin = UserData.Instance.EarnScoin = coins;
        var ui = new GameObject("Toolkits", typeof(RectTransform));
        ui.transform.position = new Vector3(0, 100, 0);
        var manager = ui.AddComponent<ToolkitManager>();
        manager.setting = setting;
        manager.toolkitHolder = (RectTransform)new GameObject("Holder", typeof(RectTransform)).transform;
        // No types given means every enum value. The field is set before the first step so the
        // panel is built from it.
        Set(manager, "listToolkitType", types.Length > 0 ? types : (ToolkitType[])Enum.GetValues(typeof(ToolkitType)));
        Engine.Step(1 / 60f);
        return manager;
    }

    private Popup Buy(ToolkitManager manager, ToolkitType type)
    {
        float coins = UserData.Instance.Scoin;
        // GetChild by enum value matches only when every type was built in enum order.
        manager.toolkitHolder.GetChild((int)type).GetComponent<Toolkit>().OnClick();
        Popup popup = PopupManager.Instance.GetPopup(PopupManager.ToolkitConfirm);
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal(Cost(type), popup.amount);
        popup.Confirm();
        Assert.Equal(coins - Cost(type), UserData.Instance.Scoin);
        Assert.Equal(coins - Cost(type), UserData.Instance.EarnScoin);
        return popup;
    }

    /// <summary>
    /// The monster clock's scale reads 0 when frozen, 0.3 when slowed and 1 when normal.
    /// </summary>
    private static float Monster => Timekeeper.instance.Clock("Monster").localTimeScale;

    [Fact]
    public void PanelBuildsButtonsAndSlides()
    {
        var types = new[] { ToolkitType.TOOLKIT_TIME_SLOW, ToolkitType.TOOLKIT_REVERSE_FOOD, ToolkitType.TOOLKIT_STAR_EATER };
        var manager = BuildLevel(0, types);

        Assert.Equal(3, manager.toolkitHolder.childCount);
        for (int i = 0; i < 3; i++)
        {
            var button = manager.toolkitHolder.GetChild(i);
            Assert.Equal(types[i], button.GetComponent<Toolkit>().type);
            Assert.Equal(Cost(types[i]).ToString(), button.GetChild(0).GetComponent<Text>().text);
        }
        // The panel starts 1920 units below its resting y of 100.
        Assert.Equal(100f - 1920f, manager.transform.position.y);

        manager.ShowToolkits();
        // Showing slides the panel up over about half a second, to exactly 100.
        Engine.Run(0.25f);
        Assert.InRange(manager.transform.position.y, -1800f, -100f);
        Engine.Run(0.25f);
        Assert.Equal(100f, manager.transform.position.y, 2);

        manager.HideToolkits();
        Engine.Run(0.5f);
        // Hiding returns it to 100 − 1920 = −1820.
        Assert.Equal(-1820f, manager.transform.position.y, 2);
    }

    [Fact]
    public void TooFewCoinsAsksForTheMissingAmount()
    {
        var manager = BuildLevel(30, ToolkitType.TOOLKIT_TIME_SLOW);

        manager.toolkitHolder.GetChild(0).GetComponent<Toolkit>().OnClick();

        // Time slow costs 50 here, so 30 coins leaves 20 missing and no purchase is made.
        Assert.Equal(20, GameObject.Find(PopupManager.SuggestScoin).GetComponent<Popup>().amount);
        Assert.Null(GameObject.Find(PopupManager.ToolkitConfirm));
        Assert.Equal(30f, UserData.Instance.Scoin);
    }

    [Fact]
    public void InstantToolkitsApplyTheirEffect()
    {
        var manager = BuildLevel(1000);
        var common = Common.ShareInstance();
        common.starfragments = 3;

        Buy(manager, ToolkitType.TOOLKIT_REVERSE_FOOD);
        Buy(manager, ToolkitType.TOOLKIT_SHIELD);
        Buy(manager, ToolkitType.TOOLKIT_STAR_EATER);
        Buy(manager, ToolkitType.TOOLKIT_STAR_FRAGMENT_EATER);
        Buy(manager, ToolkitType.TOOLKIT_SURVIVAL);
        // The instant effects land after a short delay, so the turn side has flipped only after
        // 0.6 s.
        Assert.True(common.isTurnRight);
        Engine.Run(0.6f);

        Assert.False(common.isTurnRight);
        Assert.Equal(head.transform.position, GameObject.Find(Settings.ReverseFoodEffectPool).transform.position);
        Assert.True(common.isHaveHelmet);
        Assert.Equal(head.transform.position, GameObject.Find(Settings.ShieldParticleEffectPool).transform.position);
        Assert.Equal(1, common.star);
        Assert.False(star.activeSelf);
        Assert.Equal(4, common.starfragments);
        Assert.False(fragment.activeSelf);
        Assert.True(common.isSurvivalSnake);
        // Costs by enum position: 10 reverse food, 20 shield, 70 star eater, 90 fragment eater, 60
        // survival.
        Assert.Equal(1000f - 10 - 20 - 70 - 90 - 60, UserData.Instance.Scoin);
    }

    [Fact]
    public void TimedToolkitsEndAfterTheirDuration()
    {
        var manager = BuildLevel(1000);
        GameObject Effect(string name) => GameObjectHelper.FindInChildren(canvas, name);

        Buy(manager, ToolkitType.TOOLKIT_TIME_FREEZE);
        Engine.Run(0.5f);
        Assert.Equal(0f, Monster, 3);
        Assert.True(Effect("FreezeEffect").activeSelf);
        // Freeze still holds at 4.5 s and is over by 6.5 s, when its overlay hides.
        Engine.Run(4f);
        Assert.Equal(0f, Monster, 3);
        Engine.Run(2f);
        Assert.Equal(1f, Monster, 3);
        Assert.False(Effect("FreezeEffect").activeSelf);

        Buy(manager, ToolkitType.TOOLKIT_TIME_SLOW);
        Engine.Run(0.5f);
        Assert.Equal(0.3f, Monster, 3);
        Assert.True(Effect("SlowEffect").activeSelf);
        // Slow holds the monster clock at 0.3 and is back to 1 by 6.5 s.
        Engine.Run(6f);
        Assert.Equal(1f, Monster, 3);
        Assert.False(Effect("SlowEffect").activeSelf);

        Buy(manager, ToolkitType.TOOLKIT_IMMORTAL_SNAKE);
        Assert.True(Common.ShareInstance().isImmortal);
        Assert.True(Effect("ImmortalEffect").activeSelf);
        // Immortality starts at once, still holds at 4.9 s and ends by 6.1 s.
        Engine.Run(4.9f);
        Assert.True(Common.ShareInstance().isImmortal);
        Engine.Run(1.2f);
        Assert.False(Common.ShareInstance().isImmortal);
        Assert.False(Effect("ImmortalEffect").activeSelf);
    }

    [Fact]
    public void MonsterHunterKillsAMonsterAndMovesTheTutorialHint()
    {
        var manager = BuildLevel(1000);
        var tutorial = new GameObject("ToolkitTutorial");
        var root = Timekeeper.instance.Clock("Root");

        var popup = Buy(manager, ToolkitType.TOOLKIT_MONSTER_HUNTER);
        // Buying the hunter hides the level's tutorial object and shows the tutorial hint inside
        // the confirm popup.
        Assert.False(tutorial.activeSelf);
        Assert.True(GameObjectHelper.FindInChildren(popup.gameObject, PopupManager.ToolkitConfirmTutorial).activeSelf);

        // At 0.6 s the root clock is stopped and the kill effect sits on the monster; a second
        // later the monster is gone and time runs again.
        Engine.Run(0.6f);
        Assert.Equal(0f, root.localTimeScale);
        Assert.Equal(monster.transform.position, GameObject.Find(Settings.KillMonsterEffectPool).transform.position);
        Assert.True(monster.activeSelf);
        Engine.Run(1f);
        Assert.False(monster.activeSelf);
        Assert.Equal(1f, root.localTimeScale);
    }

    [Fact]
    public void RefusalsShowANoticeAndChargeNothing()
    {
        var manager = BuildLevel(1000);
        var common = Common.ShareInstance();
        // Each preset state makes one toolkit pointless: a helmet already worn, a star or
        // fragments already held, immortality or survival already on, or no active monster.
        common.isHaveHelmet = true;
        common.star = 1;
        common.starfragments = 4;
        common.isImmortal = true;
        common.isSurvivalSnake = true;
        monster.SetActive(false);
        var refused = new[] { ToolkitType.TOOLKIT_SHIELD, ToolkitType.TOOLKIT_STAR_EATER, ToolkitType.TOOLKIT_STAR_FRAGMENT_EATER,
            ToolkitType.TOOLKIT_IMMORTAL_SNAKE, ToolkitType.TOOLKIT_SURVIVAL, ToolkitType.TOOLKIT_MONSTER_HUNTER };

        // A refusal shows a notice instead of the confirm popup. The notice is closed so the next
        // click starts clean.
        void Refused(ToolkitType type)
        {
            manager.toolkitHolder.GetChild((int)type).GetComponent<Toolkit>().OnClick();
            var notice = GameObject.Find(PopupManager.Notification).GetComponent<Popup>();
            Assert.Null(GameObject.Find(PopupManager.ToolkitConfirm));
            notice.Close();
        }
        foreach (var type in refused)
            Refused(type);
        Engine.Run(1f);
        Assert.Equal(1, common.star);
        Assert.Equal(4, common.starfragments);

        // With none left on the map, the star eaters are refused before charging.
        common.star = common.starfragments = 0;
        star.SetActive(false);
        fragment.SetActive(false);
        Refused(ToolkitType.TOOLKIT_STAR_EATER);
        Refused(ToolkitType.TOOLKIT_STAR_FRAGMENT_EATER);
        // No refusal charged anything, so the 1000 coins are untouched.
        Assert.Equal(1000f, UserData.Instance.Scoin);
    }

    [Fact]
    public void ResetToolkitLifeEndsFreezeAndImmortality()
    {
        var manager = BuildLevel(1000);
        Buy(manager, ToolkitType.TOOLKIT_TIME_FREEZE);
        Buy(manager, ToolkitType.TOOLKIT_IMMORTAL_SNAKE);
        Engine.Run(1f);
        Assert.Equal(0f, Monster, 3);

        // Both effects end at once, with no step needed.
        manager.ResetToolkitLife();

        Assert.Equal(1f, Monster);
        Assert.False(Common.ShareInstance().isImmortal);
    }
}
