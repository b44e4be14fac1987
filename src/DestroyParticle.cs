using UnityEngine;

public class DestroyParticle : MonoBehaviour
{
    public float timeToDestoy = 1f;
    // Start is called before the first frame update
    void Start()
    {
        // Invoke finds the method by name, so renaming Destroy silently stops this timer.
        Invoke("Destroy", timeToDestoy);    
    }

    private void Destroy()
    {
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
