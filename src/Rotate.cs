using UnityEngine;

public class Rotate : MonoBehaviour
{
    Vector3 angle;

    // Start is called before the first frame update
    void Start()
    {
        // Starting from the current rotation keeps the X and Z angles as set.
        angle = transform.eulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        // Spins about Y at 100 degrees per second, whatever the frame rate.
        angle.y += Time.deltaTime * 100;
        transform.eulerAngles = angle;
    }
}
