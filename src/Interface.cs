/*
 * Declares two listener contracts, one for toolkit press and touch events, one for plain touch
 * events.
 */
using UnityEngine;

public interface IToolkitEventListener
{
    void OnToolkitPressed(Toolkit toolkit);
    void OnToolkitReleased(Toolkit toolkit);
    void OnToolkitTouchBegan(Toolkit toolkit, Vector3 position);
    /// <summary>
    /// Unlike the other toolkit touch callbacks, a move carries no toolkit argument.
    /// </summary>
    void OnToolkitTouchMoved(Vector3 position);
    void OnToolkitTouchEnded(Toolkit toolkit, Vector3 position);
}

public interface ITouchEventListener
{
    /// <summary>
    /// Press and move return a bool, while release returns nothing.
    /// </summary>
    bool OnTouchPressed(Vector3 position);
    bool OnTouchMoved(Vector3 position);
    void OnTouchReleased(Vector3 position);
}
