/*
 * Keeps each popup as a child of this object named by one of the constants. GetPopup finds a popup
 * anywhere below, or creates it inactive. Open stores the title, text, amount, level and confirm
 * action on the popup and then shows it. Closing only deactivates the popup, so a later open finds
 * and reuses the same object. Confirm closes the popup and then runs the stored action.
 */
using System;
using UnityEngine;

/// <summary>
/// Shows and hides the named popups; each is a child object made on first use.
/// </summary>
public class PopupManager : Singleton<PopupManager>
{
    /// <summary>
    /// These names are the lookup keys for GetPopup. ToolkitConfirmTutorial instead names a hint
    /// object under the toolkit popup.
    /// </summary>
    public const string PlayLevel = "PopupPlayLevel";
    public const string ActivityIndicator = "ActivityIndicator";
    public const string ScoreLeaderboard = "PopupScoreLeaderboard";
    public const string StarLeaderboard = "PopupStarLeaderboard";
    public const string ChangeSkin = "PopupChangeSkin";
    public const string UserStats = "PopupUserStats";
    public const string SuggestScoin = "PopupSuggestScoin";
    public const string SuggestEnergy = "PopupSuggestEnergy";
    public const string NotificationConfirm = "PopupNotificationConfirm";
    public const string Notification = "PopupNotification";
    public const string MapSetting = "PopupMapSetting";
    public const string ToolkitConfirm = "PopupToolkitConfirm";
    public const string ToolkitConfirmTutorial = "ToolkitConfirmTutorial";
    public const string TapToPlay = "TapToPlay";
    public const string TapToReturn = "TapToReturn";

    public void OpenPopupPlayLevel(int level)
    {
        // Confirming this popup starts the level through MapManager. The level is also stored on
        // the popup, and Program prints it.
        Open(PlayLevel, null, null, 0, level, () => Singleton<MapManager>.Instance.StartLevel(level));
    }

    public void ShowActivityIndicator() { Open(ActivityIndicator); }

    /// <summary>
    /// GetPopup creates the popup inactive if it is absent, so hiding before any show just leaves
    /// an inactive popup.
    /// </summary>
    public void HideActivityIndicator() { GetPopup(ActivityIndicator).Close(); }

    public void OpenPopupScoreLeaderboard() { Open(ScoreLeaderboard); }

    public void OpenPopupStarLeaderboard() { Open(StarLeaderboard); }

    public void OpenPopupChangeSkin() { Open(ChangeSkin); }

    public void OpenPopupUserStats() { Open(UserStats); }

    public void OpenPopupMapSetting() { Open(MapSetting); }

    public void OpenPopupSuggestScoin(int missingScoin, bool isFromButton, InsufficientType type)
    {
        // The name of the insufficient type is stored as the title, and the missing coin count as
        // the amount.
        Open(SuggestScoin, type.ToString(), null, missingScoin);
    }

    public void OpenPopupSuggestEnergy(bool isFromButton) { Open(SuggestEnergy); }

    public void OpenPopupNotification(string title, string text, Action callback)
    {
        Open(Notification, title, text, 0, 0, callback);
    }

    /// <summary>
    /// Confirm only runs the action; the caller charges.
    /// </summary>
    public void OpenPopupNotificationConfirm(string title, string text, Action confirmAction)
    {
        Open(NotificationConfirm, title, text, 0, 0, confirmAction);
    }

    /// <summary>
    /// Confirm charges the cost, then runs the action.
    /// </summary>
    public void OpenPopupToolkitConfirm(int cost, ToolkitType type, Action confirmAction)
    {
        // Coins are taken only when Confirm runs, so closing the popup charges nothing.
        // DecreaseScoin runs before the action, so the action sees the new balance.
        Open(ToolkitConfirm, type.ToString(), null, cost, 0, () => {
            Singleton<StatsManager>.Instance.DecreaseScoin(cost);
            confirmAction();
        });
    }

    public void ShowToolkitConfirmTutorial(bool show)
    {
        // GetPopup creates the toolkit popup if it is absent but does not show it. The hint only
        // toggles below it.
        GameObject popup = GetPopup(ToolkitConfirm).gameObject;
        GameObject hint = GameObjectHelper.FindInChildren(popup, ToolkitConfirmTutorial);
        if (hint == null)
        {
            hint = new GameObject(ToolkitConfirmTutorial);
            hint.transform.SetParent(popup.transform);
        }
        hint.SetActive(show);
    }

    public void ShowTapToPlay() { Open(TapToPlay); }

    public void HideTapToReturn() { GetPopup(TapToReturn).Close(); }

    public Popup GetPopup(string popupName)
    {
        // The search covers the whole subtree, inactive objects included, so a closed popup is
        // found again. The first object with the name matches at any depth.
        GameObject obj = GameObjectHelper.FindInChildren(gameObject, popupName);
        if (obj == null)
        {
            obj = new GameObject(popupName);
            obj.transform.SetParent(transform);
            obj.AddComponent<Popup>();
            // New popups start inactive, so GetPopup alone never shows one.
            obj.SetActive(false);
        }
        return obj.GetComponent<Popup>();
    }

    /// <summary>
    /// Every field is overwritten on each open. For example, reopening PlayLevel for level 7 after
    /// level 5 replaces both the level and the confirmAction that starts it.
    /// </summary>
    private Popup Open(string popupName, string title = null, string text = null, int amount = 0, int level = 0, Action confirmAction = null)
    {
        Popup popup = GetPopup(popupName);
        popup.title = title;
        popup.text = text;
        popup.amount = amount;
        popup.level = level;
        popup.confirmAction = confirmAction;
        // The popup is activated only after its fields are set, so scripts enabled by the
        // activation see the new values.
        popup.gameObject.SetActive(true);
        return popup;
    }
}

/// <summary>
/// A popup with what it was opened with; Confirm closes it and runs its action.
/// </summary>
public class Popup : MonoBehaviour
{
    public string title;
    public string text;
    public int amount;
    public int level;
    public Action confirmAction;

    public void Confirm()
    {
        // Closing before running the action means that an action which reopens this same popup
        // leaves it shown.
        Close();
        if (confirmAction != null)
        {
            confirmAction();
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
