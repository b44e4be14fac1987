using System;
using UnityEngine;

/// <summary>
/// A touchable button outside a canvas; its click runs only while it is interactable.
/// </summary>
public class NonCanvasButton : MonoBehaviour
{
    public bool Interactable = true;
    public Action onClick;

    public void OnTouchRelease()
    {
        if (Interactable && onClick != null)
        {
            onClick();
        }
    }
}
