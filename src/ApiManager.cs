/*
 * Sends the player's id, highest level and level records to the server's login endpoint. On a
 * success code it replaces the local name, avatar, highest level and level records with those from
 * the reply and saves them. LoginSync starts its own coroutine on this component, whereas the
 * friends query returns one for the caller to start. Both decode replies through UserData's JSON
 * options, and a network or parse error reaches the callback as null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Talks to the game server at Settings.ServerUrl. A failed request gives the callback null.
/// </summary>
public class ApiManager : Singleton<ApiManager>
{
    public void LoginSync(Action<ApiLoginResult> callback)
    {
        StartCoroutine(LoginSyncRequest(callback));
    }

    private IEnumerator LoginSyncRequest(Action<ApiLoginResult> callback)
    {
        UserData user = UserData.Instance;
        ApiLoginData request = new ApiLoginData { UserId = user.UserId, HightestLevel = user.HightestLevel, MapsData = user.MapsData };
        // Giving WWW a body makes it send a POST. The URL is built by concatenation, so it relies
        // on ServerUrl ending in a slash.
        WWW www = new WWW(Settings.ServerUrl + "login", Encoding.UTF8.GetBytes(UserData.ToJson(request)));
        yield return www;
        ApiLoginResult result = Parse<ApiLoginResult>(www);
        // A reply with any other code is still passed to the callback but changes no local data.
        if (result != null && result.Code == Settings.SuccessCode)
        {
            user.IsFBLogin = true;
            user.Username = result.Data.Username;
            user.AvatarUrl = result.Data.AvatarUrl;
            user.HightestLevel = result.Data.HightestLevel;
            user.MapsData = result.Data.MapsData;
            user.Save();
        }
        callback(result);
    }

    public IEnumerator GetFriendHightestLevel(Action<ApiFriendHightestLevelResult> callback)
    {
        // The id is escaped so that it stays a single query value.
        WWW www = new WWW(Settings.ServerUrl + "friends?userId=" + Uri.EscapeDataString(UserData.Instance.UserId));
        yield return www;
        callback(Parse<ApiFriendHightestLevelResult>(www));
    }

    private T Parse<T>(WWW www) where T : class
    {
        // Transport errors are logged and turned into null, as are exceptions thrown while
        // deserializing below.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            return null;
        }
        try
        {
            return UserData.FromJson<T>(www.text);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            return null;
        }
    }
}

/// <summary>
/// Used both as the login request body and as the Data of a login reply. The request leaves
/// Username and AvatarUrl null.
/// </summary>
public class ApiLoginData
{
    public string UserId;
    public string Username;
    public string AvatarUrl;
    public int HightestLevel;
    public List<Hashtable> MapsData;
}

public class ApiLoginResult
{
    public int Code;
    public string Message;
    public string ResultMessage;
    public ApiLoginData Data;
}

public class ApiFriendHightestLevelResult
{
    public int Code;
    public List<ApiFriendHightestLevelHashtable> Data;
}

public class ApiFriendHightestLevelHashtable
{
    public int Level;
    public List<ApiFriend> Friends;
}

public class ApiFriend
{
    public string FriendAvatar;
}
