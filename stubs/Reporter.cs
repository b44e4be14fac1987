// Stand-in for the Reporter in-game log viewer: counts the OnGUI passes handed to it.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public int drawCount;

    public void OnGUIDraw() { drawCount++; }
}
