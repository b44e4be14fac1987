/// <summary>
/// Gathers the server address and success code, the save file name, scene names, and the tag,
/// object-name and key strings that scripts and built scenes must match exactly.
/// </summary>
public static class Settings
{
    // The game server's address; the host points it at its own server.
    public static string ServerUrl = "http://127.0.0.1:8080/";
    /// <summary>
    /// A login reply updates local data only when its Code equals this value.
    /// </summary>
    public const int SuccessCode = 200;
    /// <summary>
    /// The save file sits directly under Application.persistentDataPath.
    /// </summary>
    public const string UserDataFile = "userdata.json";

    /// <summary>
    /// Program builds the map when a scene with this name loads, and skipping a failed level loads
    /// it.
    /// </summary>
    public const string MapSelectScene = "MapSelection";
    /// <summary>
    /// Level n loads the scene named by this prefix plus n, for example Level12.
    /// </summary>
    public const string LevelScenePrefix = "Level";

    /// <summary>
    /// Compared with the collider's object name, not with its tag.
    /// </summary>
    public const string SnakeHead = "SnakeHead";
    public const string FoodTag = "Food";
    public const string ReverseFoodTag = "ReverseFood";
    public const string StarTag = "Star";
    public const string StarFragmentTag = "StarFragment";
    public const string MonsterTag = "Monster";
    public const string MonsterCircleTag = "MonsterCircle";
    public const string MonsterPathTag = "MonsterPath";
    public const string MonsterFishTag = "MonsterFish";
    /// <summary>
    /// StatsManager writes into every object with these tags, and MapScene tags its labels with
    /// them.
    /// </summary>
    public const string ScoinTextTag = "ScoinText";
    public const string EnergyTextTag = "EnergyText";

    /// <summary>
    /// Object names that MapScene creates under each level and that Program finds by name.
    /// </summary>
    public const string MapButton = "MapButton";
    public const string MapStar1 = "MapStar1";
    public const string MapStar2 = "MapStar2";
    public const string MapStar3 = "MapStar3";
    public const string MapFriend1 = "MapFriend1";
    public const string MapFriend2 = "MapFriend2";
    public const string MapFriend3 = "MapFriend3";
    /// <summary>
    /// The keys of each MapsData entry. Both values are stored as strings and parsed back with
    /// int.Parse.
    /// </summary>
    public const string MapLevelKey = "level";
    public const string MapStarKey = "star";

    public const int Chapter2Level = 21;
    public const int Chapter3Level = 41;
    public const int UnlockChapterPrice = 1000;

    public const string ReverseFoodEffectPool = "ReverseFoodEffect";
    public const string ShieldParticleEffectPool = "ShieldParticleEffect";
    public const string KillMonsterEffectPool = "KillMonsterEffect";

    public const float TimeFreezeDuration = 5f;
    public const float TimeSlowDuration = 5f;
    public const float ImmortalDuration = 5f;
}
