using UnityEngine;

/// <summary>
/// Once started, moves along its direction while the game is not paused.
/// </summary>
public class FemaleSnake : MySnake
{
    public bool isTurnRight = true;
    public bool isStart;
    public float speed = 1f;

    void Update()
    {
        if (isStart && !Common.ShareInstance().isGamePause)
        {
            transform.position += (Vector3)(direction * speed * Time.deltaTime);
        }
    }
}
