/*
 * Runs the level-twenty tutorial popup, gated on isCurrentMapTutorial rather than
 * WasPlayedTutorial. Start sets that flag according to whether phase three is complete. When the
 * snake head enters the trigger, play pauses, the panel and component overlay appear and the menu
 * button is hidden. Next slides the text and button 7 units left, fades the background, then
 * restores everything, clears the flag and saves phase three as complete, so later runs skip the
 * popup.
 */
using UnityEngine;
using DG.Tweening;

public class Level20Tutorial : MonoBehaviour {
    public RectTransform tutorial;
    public RectTransform bg;
    public RectTransform nextBtn;
    public RectTransform tutorialText;
    public GameObject componentTutorial;

    // Use this for initialization
    void Start () {
		if (!UserData.Instance.CompleteTutorialPhase3) {
            // Setting WasPlayedTutorial to true makes any trigger gated on it return early.
            UserData.Instance.WasPlayedTutorial = true;
            Common.ShareInstance().isGameTutorial = true;
            Common.ShareInstance().isCurrentMapTutorial = true;
            UserData.Instance.Save();
        } else {
            // Clearing the shared flag here stops a value left over from another map from opening
            // this popup.
            Common.ShareInstance().isCurrentMapTutorial = false;
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}


    void OnTriggerEnter2D(Collider2D obj) {
        if (!Common.ShareInstance().isCurrentMapTutorial) return;

        if (obj.name.Equals(Settings.SnakeHead)) {
            Common.ShareInstance().isGamePause = true;
            TransformHelper.Show(tutorial);
            GameObjectHelper.Show(componentTutorial);
            bg.GetComponent<UnityEngine.UI.Image>().DOFade(.85f, .5f);
            tutorialText.GetComponent<UnityEngine.UI.Text>().DOFade(1, .5f);
            nextBtn.GetComponent<UnityEngine.UI.Image>().DOFade(1, .5f).SetDelay(.5f);

            if (GameObject.FindGameObjectWithTag("MenuButton")) {
                GameObject.FindGameObjectWithTag("MenuButton").GetComponent<UnityEngine.UI.Image>().enabled = false;
            }
        }
    }

    public void Next() {
        Sequence sequence = DOTween.Sequence();
        sequence
            .Append(tutorialText.DOBlendableMoveBy(new Vector3(-7,0,0), .5f).SetEase(Ease.InOutSine))
            .Join(nextBtn.DOBlendableMoveBy(new Vector3(-7,0,0), .5f).SetEase(Ease.InOutSine).SetDelay(.2f))
            .Append(bg.GetComponent<UnityEngine.UI.Image>().DOFade(0, .5f))
            .OnComplete(() => {
                Common.ShareInstance().isGamePause = false;
                TransformHelper.Hide(tutorial);
                GameObjectHelper.Hide(componentTutorial);

                if (GameObject.FindGameObjectWithTag("MenuButton")) {
                    GameObject.FindGameObjectWithTag("MenuButton").GetComponent<UnityEngine.UI.Image>().enabled = true;
                }
                
                // The flag is cleared before saving, so the trigger cannot fire again this run
                // even though the object stays in the scene.
                Common.ShareInstance().isCurrentMapTutorial = false;
                UserData.Instance.CompleteTutorialPhase3 = true;                          
                UserData.Instance.Save();
            });
    }
}
