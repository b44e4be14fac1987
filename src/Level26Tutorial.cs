/*
 * Level-twenty-six version of the level-twenty popup, keyed to tutorial phase four. Start arms
 * isCurrentMapTutorial only while phase four is incomplete. When the snake head enters the
 * trigger, play pauses and the overlay and component fade in. Next slides the content 7 units
 * left, fades the background, then unpauses, hides everything and saves phase four. The menu
 * button is left as it is.
 */
using UnityEngine;
using DG.Tweening;

public class Level26Tutorial : MonoBehaviour {
    public RectTransform tutorial;
    public RectTransform bg;
    public RectTransform nextBtn;
    public RectTransform tutorialText;
    public GameObject componentTutorial;

    // Use this for initialization
    void Start () {
		if (!UserData.Instance.CompleteTutorialPhase4) {
            UserData.Instance.WasPlayedTutorial = true;
            Common.ShareInstance().isGameTutorial = true;
            Common.ShareInstance().isCurrentMapTutorial = true;
            UserData.Instance.Save();
        } else {
            Common.ShareInstance().isCurrentMapTutorial = false;
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}


    void OnTriggerEnter2D(Collider2D obj) {
        // The gate is the shared map flag, so once Next clears it, a second pass through the
        // trigger does nothing.
        if (!Common.ShareInstance().isCurrentMapTutorial) return;
        if (obj.name.Equals(Settings.SnakeHead)) {
            Common.ShareInstance().isGamePause = true;
            TransformHelper.Show(tutorial);
            GameObjectHelper.Show(componentTutorial);
            bg.GetComponent<UnityEngine.UI.Image>().DOFade(.85f, .5f);
            tutorialText.GetComponent<UnityEngine.UI.Text>().DOFade(1, .5f);
            nextBtn.GetComponent<UnityEngine.UI.Image>().DOFade(1, .5f).SetDelay(.5f);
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
                
                // Setting the phase flag and saving makes the next Start take the else branch, so
                // the popup does not arm again.
                Common.ShareInstance().isCurrentMapTutorial = false;
                UserData.Instance.CompleteTutorialPhase4 = true;
                UserData.Instance.Save();
            });
    }
}
