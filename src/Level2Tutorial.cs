/*
 * Level-two opening hint. Like Level1Tutorial, Start reopens the tutorial gate while phase one is
 * incomplete. When the snake head enters, play pauses, the panel shows and isEnable is armed.
 * Update dismisses the hint on the first new touch that is not over UI.
 */
using UnityEngine;

public class Level2Tutorial : MonoBehaviour {
    public RectTransform tutorial;
    public bool isEnable = false;

    // Use this for initialization
    void Start () {
        // Phase one is marked complete only by Level1Tutorial.Next, so this level re-arms the
        // tutorial until that happens.
        if (!UserData.Instance.CompleteTutorialPhase1){
            UserData.Instance.WasPlayedTutorial = false;
            Common.ShareInstance().isGameTutorial = true;
            Common.ShareInstance().isCurrentMapTutorial = true;            

            UserData.Instance.Save();
        }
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
                TransformHelper.Hide(tutorial);
                isEnable = false;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D obj) {
        if (UserData.Instance.WasPlayedTutorial) return;
        if (obj.name.Equals(Settings.SnakeHead)) {
            Common.ShareInstance().isGamePause = true;
            TransformHelper.Show(tutorial);
            Common.ShareInstance().isGameTutorial = false;
            isEnable = true;
        }
    }
}
