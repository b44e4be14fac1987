/*
 * Tap-to-dismiss hint matching Level1Tutorial31 but without logging. The trigger pauses play,
 * shows the panel held in the field named tutorial31 and arms isEnable. Update then dismisses it
 * on the first new touch that is not over UI.
 */
using UnityEngine;
using Chronos;
using DG.Tweening;

public class Level1Tutorial41 : MonoBehaviour {
    public RectTransform tutorial31;

    public bool isEnable = false;

    void Start () {
		
    }

	void Update () {
        if (isEnable && Input.touchCount > 0) {
            if (Input.GetTouch(0).phase == TouchPhase.Began) {
                if (UnityEngine.EventSystems.EventSystem.current != null) {
                    // A touch on a UI element is ignored, and the hint stays armed for the next
                    // touch.
                    if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)) {
                        return;
                    }
                }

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
            Common.ShareInstance().isGameTutorial = false;
            isEnable = true;
        }
    }


}
