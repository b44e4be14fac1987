/*
 * Pauses the game when the snake head arrives, with a faded overlay, and gives control back when
 * the next button calls Next. It records nothing, so it fires only while WasPlayedTutorial is
 * still false.
 */
using UnityEngine;
using Chronos;
using DG.Tweening;

public class Level1Tutorial3 : MonoBehaviour {
    public RectTransform tutorial3;
    public RectTransform bg;
    public RectTransform tutorialText;
    public RectTransform nextBtn;

    // Use this for initialization
    void Start () {
		
    }
	
	// Update is called once per frame
	void Update () {

    }

    void OnTriggerEnter2D(Collider2D obj) {
        if (UserData.Instance.WasPlayedTutorial) return;

        if (obj.name.Equals(Settings.SnakeHead)) {
            // Before pausing, the Snake clock is eased back to a time scale of 1 over 0.5 s and
            // isHoldSprint is cleared.
            Timekeeper.instance.Clock("Snake").LerpTimeScale(1, .5f);
            Common.ShareInstance().isHoldSprint = false;
            Common.ShareInstance().isGamePause = true;
            TransformHelper.Show(tutorial3);
            bg.GetComponent<UnityEngine.UI.Image>().DOFade(.6f, .5f);
            tutorialText.GetComponent<UnityEngine.UI.Text>().DOFade(1, .5f);
            nextBtn.GetComponent<UnityEngine.UI.Image>().DOFade(1, .5f).SetDelay(.5f);
        }
    }

    public void Next() {
        Sequence sequence = DOTween.Sequence();
        sequence
            .Append(tutorialText.DOBlendableMoveBy(new Vector3(5,0,0), .5f).SetEase(Ease.InOutSine))
            .Join(nextBtn.DOBlendableMoveBy(new Vector3(5,0,0), .5f).SetEase(Ease.InOutSine).SetDelay(.2f))
            .Append(bg.GetComponent<UnityEngine.UI.Image>().DOFade(0, .5f))
            .OnComplete(() => {
                // Unpausing waits for the appended background fade to end, so play resumes only
                // once the overlay has gone.
                Common.ShareInstance().isGamePause = false;
                TransformHelper.Hide(tutorial3);
            });
    }
}
