using UnityEngine;
public class DestroyPref : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Public and parameterless, so inspector events can call it. Removes the whole GameObject.
    /// </summary>
    public void Destroy(){
        Destroy(gameObject);
    }
}
