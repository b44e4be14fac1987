/*
 * Marks itself eaten when an object named Settings.SnakeHead enters its trigger.
 */
using UnityEngine;

public class ReverseFoodController : MonoBehaviour
{
    public bool isEaten;

    void OnTriggerEnter2D(Collider2D obj)
    {
        if (obj.name.Equals(Settings.SnakeHead))
        {
            isEaten = true;
        }
    }
}
