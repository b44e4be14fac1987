/*
 * Asset holding a list of skin effect prefabs, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class SkinEffect : ScriptableObject
{
    public GameObject[] skinEffectList;
}
