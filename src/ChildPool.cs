/*
 * Keeps a pool of instances of one prefab. A request returns the first inactive tracked object, or
 * instantiates and tracks a new one. The caller activates it.
 */
using System.Collections.Generic;
using UnityEngine;
public class ChildPool : MonoBehaviour
{
    public static ChildPool instance;
    public GameObject prefab;
    List<GameObject> arrayChild;
    private void Awake()
    {
        // A later ChildPool does not replace the first registered instance.
        if (instance == null)
        {
            instance = this;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        arrayChild = new List<GameObject>();
    }
    public GameObject GetChild()
    {
        foreach (GameObject child in arrayChild)
        {
            if (!child.activeInHierarchy)
            {
                return child;
            }
        }
        // A new object's active state is whatever the prefab has.
        GameObject newChild = Instantiate(prefab, prefab.transform.position, prefab.transform.rotation);
        arrayChild.Add(newChild);
        return newChild;
    }
    public GameObject GetChildAtPos(Vector2 position)
    {
        foreach (GameObject child in arrayChild)
        {
            if (!child.activeInHierarchy)
            {
                // A reused object is moved to the requested position before it is returned.
                child.transform.position = position;
                return child;
            }
        }
        GameObject newChild = Instantiate(prefab, position, prefab.transform.rotation);
        arrayChild.Add(newChild);
        return newChild;
    }
    public void ClearPool()
    {
        // Forgets the tracked objects without destroying them, so later requests instantiate fresh
        // ones.
        arrayChild.Clear();
    }
    // Update is called once per frame
    void Update()
    {
    }
}
