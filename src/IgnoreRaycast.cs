/*
 * Makes UI raycasts hit this object only while interactable is true, whatever the pointer
 * position.
 */
using UnityEngine;
using UnityEngine.UI;

public class IgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter
{
    [HideInInspector, SerializeField] public bool interactable = true;

    public bool IsRaycastLocationValid (Vector2 screenPoint, Camera eventCamera) {
        return interactable;
    }
}
