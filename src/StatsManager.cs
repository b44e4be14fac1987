using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Changes the player's coins and energy, saves them and refreshes the scene's labels.
/// </summary>
public class StatsManager : Singleton<StatsManager>
{
    public void IncreaseScoin(int amount)
    {
        SetEarnScoin((int)UserData.Instance.EarnScoin + amount);
    }

    public void DecreaseScoin(int amount)
    {
        SetEarnScoin((int)UserData.Instance.EarnScoin - amount);
    }

    /// <summary>
    /// The shown count and the balance move together, so counted-up coins can be spent.
    /// </summary>
    public void SetEarnScoin(int value)
    {
        UserData.Instance.Scoin += value - UserData.Instance.EarnScoin;
        UserData.Instance.EarnScoin = value;
        UpdateStats();
    }

    public void IncreaseEnergy(int amount)
    {
        UserData.Instance.Energy += amount;
        UpdateStats();
    }

    public void UpdateStats()
    {
        UserData.Instance.Save();
        SetLabels(Settings.ScoinTextTag, ((int)UserData.Instance.EarnScoin).ToString());
        SetLabels(Settings.EnergyTextTag, UserData.Instance.Energy.ToString());
    }

    private void SetLabels(string tag, string value)
    {
        foreach (GameObject label in GameObject.FindGameObjectsWithTag(tag))
        {
            label.GetComponent<Text>().text = value;
        }
    }
}
