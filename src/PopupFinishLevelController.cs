/// <summary>
/// NextLevelBtn loads the scene of the level after the one being played.
/// </summary>
public class PopupFinishLevelController : Singleton<PopupFinishLevelController>
{
    public void NextLevelBtn()
    {
        Singleton<MapManager>.Instance.StartLevel(Singleton<MapManager>.Instance.levelPlaying + 1);
    }
}
