/*
 * A tap-to-dismiss hint. Entering the trigger pauses the game, shows the panel and sets isEnable.
 * Update then waits for a new touch that is not over a UI element, unpauses, hides the panel and
 * clears isEnable, so later touches do nothing.
 */
using UnityEngine;
using Chronos;
using DG.Tweening;

public class Level1Tutorial31 : MonoBehaviour {
    public RectTransform tutorial31;

    public bool isEnable = false;

    void Start () {
		
    }

	void Update () {
        if (isEnable && Input.touchCount > 0) {
            // Only touch index 0 in its Began phase counts. A touch landing on a UI element
            // returns early and leaves the hint up, so pressing an on-screen button does not
            // dismiss it.
            if (Input.GetTouch(0).phase == TouchPhase.Began) {
                if (UnityEngine.EventSystems.EventSystem.current != null) {
                    if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)) {
                        Debug.Log("Touch Sprint");
                        return;
                    }
                }

                Debug.Log("Don't Care");
                Debug.Log("Event System: " + UnityEngine.EventSystems.EventSystem.current);
                Debug.Log("Point: " + (UnityEngine.EventSystems.EventSystem.current != null && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)).ToString());

                Common.ShareInstance().isGamePause = false;
                TransformHelper.Hide(tutorial31);
                isEnable = false;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D obj) {
        if (UserData.Instance.WasPlayedTutorial) return;

        if (obj.name.Equals(Settings.SnakeHead)) {
            Common.ShareInstance().isGamePause = true;
            TransformHelper.Show(tutorial31);
            // isGameTutorial is cleared at this point, and isEnable arms the tap check in Update.
            Common.ShareInstance().isGameTutorial = false;
            isEnable = true;
        }
    }


}
