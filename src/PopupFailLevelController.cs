using UnityEngine.SceneManagement;

public class PopupFailLevelController : Singleton<PopupFailLevelController>
{
    /// <summary>
    /// After the skip ad, the failed level counts as passed with no stars and the map opens.
    /// </summary>
    public void OnSkipBtnClickCallback()
    {
        Singleton<MapManager>.Instance.FinishLevel(0, 0, Singleton<MapManager>.Instance.levelPlaying);
        SceneManager.LoadScene(Settings.MapSelectScene);
    }
}
