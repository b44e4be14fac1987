/*
 * A shop button for one toolkit. It shows its cost each time it is enabled, and on click it passes
 * its type and cost to the ToolkitManager singleton and plays the open sound.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Chronos;
using UnityEngine.EventSystems;


public class Toolkit : MonoBehaviour {

	public ToolkitType type ;
	public int cost;
	public Text price;


	// Use this for initialization
	void OnEnable () {
		this.price.text = cost.ToString ();
	}

	public void OnClick(){
		SimpleSingleton<ToolkitManager>.Instance.OnToolkitClick (this.type, cost);
		Singleton<SoundManager>.Instance.PlaySound(SoundID.ButtonOpen, SoundType.Replace);
	}
}
