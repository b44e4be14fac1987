using UnityEngine;

/// <summary>
/// The scene's instance of T, else one made on first use that lives across scenes.
/// </summary>
public class Singleton<T> : SimpleSingleton<T> where T : MonoBehaviour
{
    public static new T Instance
    {
        get
        {
            if (SimpleSingleton<T>.Instance == null)
            {
                GameObject obj = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(obj);
                obj.AddComponent<T>();
            }
            return SimpleSingleton<T>.Instance;
        }
    }
}
