/*
 * Runs the first level-one tutorial popup. Start arms the tutorial in shared state while phase one
 * is incomplete. OnTriggerEnter2D pauses the game and fades the overlay in when the snake head
 * enters this trigger. Next, wired to the next button, slides the text and button aside, fades the
 * background out, then unpauses and records phase one as complete. WasPlayedTutorial is the gate
 * these level-one triggers share, so each of them fires only while it stays false.
 */
using UnityEngine;
using DG.Tweening;

public class Level1Tutorial : MonoBehaviour {
    public RectTransform tutorial;
    public RectTransform bg;
    public RectTransform nextBtn;
    public RectTransform tutorialText;
    public GameObject starTut;

    // Use this for initialization
    void Start () {
		// Clearing WasPlayedTutorial reopens that gate, so every trigger checking it fires again
		// until Next marks phase one complete.
		if (!UserData.Instance.CompleteTutorialPhase1){
            UserData.Instance.WasPlayedTutorial = false;
            Common.ShareInstance().isGameTutorial = true;
            Common.ShareInstance().isCurrentMapTutorial = true;
            UserData.Instance.Save();
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}


    void OnTriggerEnter2D(Collider2D obj) {
        if (UserData.Instance.WasPlayedTutorial) return;

        if (obj.name.Equals(Settings.SnakeHead)) {
            Common.ShareInstance().isGamePause = true;
            TransformHelper.Show(tutorial);
            GameObjectHelper.Show(starTut);
            // The background fades to 0.85 alpha over half a second. The button waits 0.5 s, so it
            // appears after the text has faded in.
            bg.GetComponent<UnityEngine.UI.Image>().DOFade(.85f,.5f);
            tutorialText.GetComponent<UnityEngine.UI.Text>().DOFade(1, .5f);
            nextBtn.GetComponent<UnityEngine.UI.Image>().DOFade(1,.5f).SetDelay(.5f);

            // The menu button image is hidden during the pause only if an object with that tag
            // exists; Next re-enables it the same way.
            if (GameObject.FindGameObjectWithTag("MenuButton")) {
                GameObject.FindGameObjectWithTag("MenuButton").GetComponent<UnityEngine.UI.Image>().enabled = false;
            }
        }
    }

    public void Next() {
        Sequence sequence = DOTween.Sequence();
        sequence
            .Append(tutorialText.DOBlendableMoveBy(new Vector3(7,0,0), .5f).SetEase(Ease.InOutSine))
            .Join(nextBtn.DOBlendableMoveBy(new Vector3(7,0,0), .5f).SetEase(Ease.InOutSine).SetDelay(.2f))
            .Append(bg.GetComponent<UnityEngine.UI.Image>().DOFade(0, .5f))
            .OnComplete(() => {
                Common.ShareInstance().isGamePause = false;
                TransformHelper.Hide(tutorial);
                GameObjectHelper.Hide(starTut);

                if (GameObject.FindGameObjectWithTag("MenuButton")) {
                    GameObject.FindGameObjectWithTag("MenuButton").GetComponent<UnityEngine.UI.Image>().enabled = true;
                }
                
                // Both flags are set before Save, so the stored data keeps the gate closed for
                // this trigger and the later ones.
                UserData.Instance.CompleteTutorialPhase1 = true;
                UserData.Instance.WasPlayedTutorial = true;
                UserData.Instance.Save();
            });
    }
}
