/*
 * Tap-to-dismiss hint with the same shape as Level2Tutorial. Entering the trigger pauses play,
 * shows tutorial3 and arms isEnable. Update hides it on a new touch that is away from UI.
 */
using UnityEngine;

public class Level2Tutorial3 : MonoBehaviour {
	public RectTransform tutorial3;

    public bool isEnable = false;
    // Use this for initialization
    void Start () {
		
    }
	
	// Update is called once per frame
	void Update () {
		if (isEnable && Input.touchCount > 0) {
            if (Input.GetTouch(0).phase == TouchPhase.Began) {
                if (UnityEngine.EventSystems.EventSystem.current != null) {
                    if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)) {
                        return;
                    }
                }

                Common.ShareInstance().isGamePause = false;
                TransformHelper.Hide(tutorial3);
                // Disarming stops later touches from unpausing the game once the hint is gone.
                isEnable = false;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D obj) {
        if (UserData.Instance.WasPlayedTutorial) return;
        if (obj.name.Equals(Settings.SnakeHead)) {
            Common.ShareInstance().isGamePause = true;
            TransformHelper.Show(tutorial3);
            Common.ShareInstance().isGameTutorial = false;
            isEnable = true;
        }
    }
}
