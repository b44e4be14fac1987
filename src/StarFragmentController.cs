/*
 * Eating a fragment counts it in Common.starfragments and hides it.
 */
using UnityEngine;

public class StarFragmentController : MonoBehaviour
{
    public void EatStar()
    {
        Common.ShareInstance().starfragments++;
        gameObject.SetActive(false);
    }
}
