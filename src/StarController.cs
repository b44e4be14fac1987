/*
 * Eating a star counts it in Common.star and hides the star.
 */
using UnityEngine;

public class StarController : MonoBehaviour
{
    public void EatStar()
    {
        Common.ShareInstance().star++;
        gameObject.SetActive(false);
    }
}
