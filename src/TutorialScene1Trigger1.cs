/*
 * Shows a one-time tutorial overlay the first time the snake head enters this trigger, pausing the
 * game and flagging a tutorial as showing. Next slides the text and button away, fades the
 * backdrop, then unpauses, hides the overlay and sets the Root clock back to speed 1.
 */
using Chronos;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TutorialScene1Trigger1 : MonoBehaviour
{
    public GameObject tutorial;
    public GameObject bg;
    public RectTransform tutorialText;
    public RectTransform nextBtn;

    public GameObject tutorialComponent;

    bool isTriggered;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D obj)
    {
        // isTriggered is never reset, so later entries by the head are ignored.
        if (isTriggered) return;

        if (obj.name.Equals(Settings.SnakeHead))
        {
            isTriggered = true;

            Common.ShareInstance().isShowingTutorial = true;
            Common.ShareInstance().isGamePause = true;
            GameObjectHelper.Show(tutorial);

            bg.GetComponent<Image>().DOFade(0.85f, 0.5f);

            // The final true runs the delay on unscaled time. After 1s the button grows by 0.3 and
            // shrinks back forever, since SetLoops(-1, Yoyo) has no end.
            DOVirtual.DelayedCall(1, () =>
            {
                nextBtn.DOBlendableScaleBy(new Vector2(0.3f, 0.3f), 0.3f).SetLoops(-1, LoopType.Yoyo);
            }, true);
        }
    }

    public void Next()
    {
        var s = DOTween.Sequence();

        s.Append(tutorialText.DOBlendableMoveBy(new Vector3(7, 0, 0), 0.5f).SetEase(Ease.OutBack)).Join(nextBtn.DOBlendableMoveBy(new Vector3(7, 0, 0), 0.5f).SetEase(Ease.OutBack).SetDelay(0.2f))
         .Append(bg.GetComponent<Image>().DOFade(0f, 0.5f))
         .OnComplete(() =>
         {
             Common.ShareInstance().isGamePause = false;
             GameObjectHelper.Hide(tutorial);
             Timekeeper.instance.Clock("Root").localTimeScale = 1;
             Common.ShareInstance().isShowingTutorial = false;
         });
    }
}
