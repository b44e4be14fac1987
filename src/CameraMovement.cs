using UnityEngine;
using UnityEngine.UI;

public class CameraMovement : MonoBehaviour
{
    public RectTransform container;
    private float distance  = 9.676647E-03f;

    void Start()
    {
    }

    void Update()
    {
    }

    public void CameraPosUpdate()
    {
        // Scrolling the container drives the camera: anchored y 4150 gives camera y 0, and larger
        // values move the camera down.
        transform.position = new Vector3(transform.position.x, -(container.anchoredPosition.y - 4150) * distance, transform.position.z);
    }
}
