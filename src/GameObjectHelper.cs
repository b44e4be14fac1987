/*
 * Small GameObject helpers: a name search below an object, showing and hiding by active state, and
 * instantiating then parenting.
 */
using UnityEngine;

public static class GameObjectHelper
{
    /// <summary>
    /// Depth-first search of the children by name, inactive ones included.
    /// </summary>
    public static GameObject FindInChildren(GameObject parent, string name)
    {
        // Each child is compared before its own subtree is searched. The parent itself is never
        // compared, and null means no match.
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            GameObject child = parent.transform.GetChild(i).gameObject;
            if (child.name == name)
            {
                return child;
            }
            GameObject found = FindInChildren(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public static void Show(GameObject obj)
    {
        obj.SetActive(true);
    }

    public static void Hide(GameObject obj)
    {
        obj.SetActive(false);
    }

    public static GameObject Create(GameObject prefab, Transform parent, Vector3 position)
    {
        // Instantiates at the given world position with no rotation. SetParent without a flag then
        // keeps that world position.
        GameObject obj = Object.Instantiate(prefab, position, Quaternion.identity);
        if (parent != null)
        {
            obj.transform.SetParent(parent);
        }
        return obj;
    }
}
