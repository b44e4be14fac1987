/*
 * Holds the player's progress as public fields on one lazily made instance. The instance is read
 * from a JSON file on first access and written back whole by Save. ToJson and FromJson share the
 * same options, and ApiManager also uses them for request and reply bodies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The player's saved progress, kept in a file under Application.persistentDataPath.
/// </summary>
public class UserData
{
    private static UserData instance;
    /// <summary>
    /// IncludeFields is needed because the data lives in public fields, which System.Text.Json
    /// otherwise ignores, and saves would come out empty.
    /// </summary>
    private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    /// <summary>
    /// A new 32-digit hex id is made for each fresh instance. When a file is loaded, its stored
    /// value replaces it.
    /// </summary>
    public string UserId = Guid.NewGuid().ToString("N");
    public float Scoin;
    public float EarnScoin;
    public int Energy;
    // One Hashtable per passed level: Settings.MapLevelKey and Settings.MapStarKey, as strings.
    public List<Hashtable> MapsData = new List<Hashtable>();
    public int HightestLevel;
    public bool CompleteTutorialPhase1;
    public bool CompleteTutorialPhase1_2;
    public bool CompleteTutorialPhase2;
    public bool CompleteTutorialPhase3;
    public bool CompleteTutorialPhase4;
    public bool CompleteTutorialPhase5;
    public bool CompleteToolkitTutorial;
    public bool CompleteBeginTutorial;
    public bool WasPlayedTutorial;
    public bool WasShowDied;
    public bool IsFBLogin;
    public string Username;
    public string AvatarUrl;

    public static UserData Instance
    {
        get
        {
            if (instance == null)
            {
                // Loaded only once. Later changes stay in memory until Save writes them.
                instance = File.Exists(FilePath) ? FromJson<UserData>(File.ReadAllText(FilePath)) : new UserData();
            }
            return instance;
        }
    }

    private static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, Settings.UserDataFile); }
    }

    public static string ToJson(object data)
    {
        return JsonSerializer.Serialize(data, options);
    }

    public static T FromJson<T>(string json)
    {
        // Hashtable values come back as JsonElement objects. MapManager reads them through
        // ToString, which gives a JSON string's text, so int.Parse still works.
        return JsonSerializer.Deserialize<T>(json, options);
    }

    public void Save()
    {
        // CreateDirectory does nothing when the folder exists and lets the first save go into a
        // new folder.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, ToJson(this));
    }
}
