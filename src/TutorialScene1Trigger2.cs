/*
 * Pauses the game and shows a tutorial overlay the first time the snake head enters this trigger.
 * Next fades the overlay out together with a tap hint, then unpauses, hides the overlay, calls
 * ShowDirection on the scene's MySnake and restores the Root clock.
 */
using Chronos;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TutorialScene1Trigger2 : MonoBehaviour
{
    public GameObject tutorial;
    public GameObject bg;
    public RectTransform tutorialText;
    public RectTransform nextBtn;
    public RectTransform tapTut;

    bool isTriggered;

    /// <summary>
    /// Time.time when the overlay opened; Next uses it to ignore taps for the first 2 seconds.
    /// </summary>
    float lastTimeShow;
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
        if (isTriggered) return;

        if (obj.name.Equals(Settings.SnakeHead))
        {
            isTriggered = true;

            Common.ShareInstance().isGamePause = true;
            GameObjectHelper.Show(tutorial);
            Common.ShareInstance().isShowingTutorial = true;

            bg.GetComponent<Image>().DOFade(0.85f, 0.5f);


            lastTimeShow = Time.time;

            // Pulsing begins after 3s of unscaled time, later than the 2s tap lock in Next.
            DOVirtual.DelayedCall(3, () =>
            {
                nextBtn.DOBlendableScaleBy(new Vector2(0.3f, 0.3f), 0.3f).SetLoops(-1, LoopType.Yoyo);
            }, true);
        }
    }

    public void Next()
    {
        // For example, shown at 10.0 and tapped at 11.5 gives 1.5, so the tap is dropped and the
        // player must tap again.
        if (Time.time - lastTimeShow < 2)
        {
            return;
        }

        var s = DOTween.Sequence();

        s.Append(tutorialText.DOBlendableMoveBy(new Vector3(7, 0, 0), 0.5f).SetEase(Ease.OutBack)).Join(nextBtn.DOBlendableMoveBy(new Vector3(7, 0, 0), 0.5f).SetEase(Ease.OutBack).SetDelay(0.2f))
         .Append(bg.GetComponent<Image>().DOFade(0f, 0.5f)).Join(tapTut.GetComponent<CanvasGroup>().DOFade(0f, 0.5f))
         .OnComplete(() =>
         {
             Common.ShareInstance().isGamePause = false;
             GameObjectHelper.Hide(tutorial);
             FindObjectOfType<MySnake>().ShowDirection();
             Timekeeper.instance.Clock("Root").localTimeScale = 1;
             Common.ShareInstance().isShowingTutorial = false;
         });
    }
}
