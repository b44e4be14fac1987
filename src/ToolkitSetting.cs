/*
 * Holds the toolkit button prefabs that ToolkitManager indexes by the int value of ToolkitType.
 */
using System;
using UnityEngine;

[Serializable]
public class ToolkitSetting : ScriptableObject
{
	public GameObject[] toolkitList;
}
