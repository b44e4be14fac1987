using UnityEngine;

/// <summary>
/// The scene's instance of T; nothing is made when the scene has none.
/// </summary>
public class SimpleSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
