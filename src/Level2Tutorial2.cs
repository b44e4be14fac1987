/*
 * Level-two overlay popup with an extra reverseTutorial object. The trigger pauses play, fades in
 * a 0.6-alpha background, the text and a delayed button, and shows that object. Next slides the
 * text and button 7 units left, fades the background, then hides the panel, unpauses and hides the
 * object.
 */
using UnityEngine;
using DG.Tweening;

public class Level2Tutorial2 : MonoBehaviour {
    public RectTransform tutorial;
    public RectTransform bg;
    public RectTransform tutorialText;
    public RectTransform nextBtn;
    public GameObject reverseTutorial;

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
            TransformHelper.Show(tutorial);
            bg.GetComponent<UnityEngine.UI.Image>().DOFade(.6f, .5f);
            tutorialText.GetComponent<UnityEngine.UI.Text>().DOFade(1, .5f);
            nextBtn.GetComponent<UnityEngine.UI.Image>().DOFade(1, .5f).SetDelay(.5f);
            GameObjectHelper.Show(reverseTutorial);
        }
    }

    public void Next() {
        Sequence sequence = DOTween.Sequence();
        // The button slide is joined to the text slide so both run together, and the background
        // fade is appended after them. OnComplete runs only after the whole sequence ends.
        sequence
            .Append(tutorialText.DOBlendableMoveBy(new Vector3(-7,0,0), .5f).SetEase(Ease.InOutSine))
            .Join(nextBtn.DOBlendableMoveBy(new Vector3(-7,0,0), .5f).SetEase(Ease.InOutSine).SetDelay(.2f))
            .Append(bg.GetComponent<UnityEngine.UI.Image>().DOFade(0, .5f))
            .OnComplete(() => {
                TransformHelper.Hide(tutorial);
                Common.ShareInstance().isGamePause = false;
                GameObjectHelper.Hide(reverseTutorial);
            });
    }
}
