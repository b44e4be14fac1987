/*
 * Declares only an empty nested GridSquare class inside a MonoBehaviour.
 */
using UnityEngine;

public class GridGenerator : MonoBehaviour
{
    public class GridSquare
    {
    }
}
