/*
 * Same overlay flow as Level1Tutorial3. When the snake head enters the trigger, play pauses and a
 * 0.6-alpha background, the text and a delayed next button fade in. Next slides the text and
 * button 7 units right, fades the background out, then unpauses and hides the panel.
 */
using UnityEngine;
using DG.Tweening;

public class Level1Tutorial4 : MonoBehaviour {
    public RectTransform tutorial4;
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
            Common.ShareInstance().isGamePause = true;
            TransformHelper.Show(tutorial4);
            bg.GetComponent<UnityEngine.UI.Image>().DOFade(.6f,.5f);
            tutorialText.GetComponent<UnityEngine.UI.Text>().DOFade(1, .5f);
            nextBtn.GetComponent<UnityEngine.UI.Image>().DOFade(1, .5f).SetDelay(.5f);
        }
    }

    public void Next() {
        Sequence sequence = DOTween.Sequence();
        sequence
            .Append(tutorialText.DOBlendableMoveBy(new Vector3(7,0,0), .5f).SetEase(Ease.InOutSine))
            .Join(nextBtn.DOBlendableMoveBy(new Vector3(7,0,0), .5f).SetEase(Ease.InOutSine).SetDelay(.2f))
            .Append(bg.GetComponent<UnityEngine.UI.Image>().DOFade(0, .5f))
            .OnComplete(() => {
                // No tutorial flag is written, so this step can run again only while
                // WasPlayedTutorial is still false.
                Common.ShareInstance().isGamePause = false;
                TransformHelper.Hide(tutorial4);
            });
    }
}
