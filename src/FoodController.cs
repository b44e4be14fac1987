/*
 * Counts each food once in Common.foodEat when an object named Settings.SnakeHead enters its
 * trigger.
 */
using UnityEngine;

public class FoodController : MonoBehaviour
{
    public bool isEaten;

    void OnTriggerEnter2D(Collider2D obj)
    {
        if (!isEaten && obj.name.Equals(Settings.SnakeHead))
        {
            isEaten = true;
            Common.ShareInstance().foodEat++;
        }
    }
}
