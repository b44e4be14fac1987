/*
 * Bundles a Transform with two GridGenerator grid squares in one internal value type.
 */
using UnityEngine;


internal struct PathStructQueue
{
    public Transform trans;
    public GridGenerator.GridSquare i;
    public GridGenerator.GridSquare f;
}
