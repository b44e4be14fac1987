using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Records finished levels and starts level scenes; lives across scenes.
/// </summary>
public class MapManager : Singleton<MapManager>
{
    public bool isNewLevelUnlock;
    public int currentLevelPlayed;
    public int currentLevelStar;
    public Vector2 lastLevelPos;
    public int levelPlaying;

    public bool CheckLevel(int level)
    {
        return FindLevel(level) != null;
    }

    /// <summary>
    /// Keeps the best stars of the level, remembers the stars it held before, and raises
    /// HightestLevel when the level passes it.
    /// </summary>
    public void FinishLevel(int score, int star, int level)
    {
        Hashtable data = FindLevel(level);
        currentLevelStar = data == null ? 0 : int.Parse(data[Settings.MapStarKey].ToString());
        if (data == null)
        {
            data = new Hashtable();
            data[Settings.MapLevelKey] = level.ToString();
            UserData.Instance.MapsData.Add(data);
        }
        data[Settings.MapStarKey] = Mathf.Max(star, currentLevelStar).ToString();
        currentLevelPlayed = level;
        if (level > UserData.Instance.HightestLevel)
        {
            UserData.Instance.HightestLevel = level;
            isNewLevelUnlock = true;
        }
        UserData.Instance.Save();
    }

    public void StartLevel(int level)
    {
        levelPlaying = level;
        SceneManager.LoadScene(Settings.LevelScenePrefix + level);
    }

    private Hashtable FindLevel(int level)
    {
        foreach (Hashtable data in UserData.Instance.MapsData)
        {
            if (int.Parse(data[Settings.MapLevelKey].ToString()) == level)
            {
                return data;
            }
        }
        return null;
    }
}
