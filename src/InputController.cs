using UnityEngine;

/// <summary>
/// Turns MySnake the way Common.isTurnRight says (the reverse power-up flips it).
/// </summary>
public class InputController : MonoBehaviour
{
    private MySnake snake;

    public void SnakeTurn()
    {
        if (!snake)
        {
            snake = FindObjectOfType<MySnake>();
        }
        if (Common.ShareInstance().isTurnRight)
        {
            snake.TurnRight();
        }
        else
        {
            snake.TurnLeft();
        }
    }
}
