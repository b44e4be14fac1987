/*
 * Holds the snake's heading and turns it a quarter at a time. ShowDirection activates the hint
 * object.
 */
using UnityEngine;

public class MySnake : MonoBehaviour
{
    public Vector2 direction = Vector2.right;
    public GameObject directionHint;

    public void TurnRight()
    {
        // This is a clockwise turn: (1, 0) becomes (0, -1).
        direction = new Vector2(direction.y, -direction.x);
    }

    public void TurnLeft()
    {
        direction = new Vector2(-direction.y, direction.x);
    }

    public void ShowDirection()
    {
        GameObjectHelper.Show(directionHint);
    }
}
