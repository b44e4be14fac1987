/*
 * Shows and hides a transform's object. SetScale is an extension that sets all three axes to one
 * value.
 */
using UnityEngine;

public static class TransformHelper
{
    public static void Show(Transform transform)
    {
        transform.gameObject.SetActive(true);
    }

    public static void Hide(Transform transform)
    {
        transform.gameObject.SetActive(false);
    }

    public static void SetScale(this Transform transform, float scale)
    {
        transform.localScale = new Vector3(scale, scale, scale);
    }
}
