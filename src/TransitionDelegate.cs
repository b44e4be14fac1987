using System.Collections;
using UnityEngine;


public interface TransitionDelegate
{
    /**
     * @return the Texture shader to be used for the transition
     */
    Shader GetShader();
    /**
     * @return the Texture mesh to be used for the transition
     */
    Mesh GetMesh();

    /**
     * @return the Texture transition image to be used for the transition
     */
    Texture2D GetTexture();

    /// <summary>
    /// Play returns an IEnumerator, so callers can run it as a Unity coroutine.
    /// </summary>
    IEnumerator Play();
}
