/*
 * Pauses the game and shows a tutorial overlay the first time the snake head enters this trigger.
 * Next slides the text and button out and fades the backdrop, then unpauses, hides the overlay,
 * calls ShowDirection on the scene's MySnake and sets the Root clock to 1.
 */
using Chronos;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TutorialScene2Trigger : MonoBehaviour
{
    public GameObject tutorial;
    public GameObject bg;
    public RectTransform tutorialText;
    public RectTransform nextBtn;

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
        // Once set, isTriggered stays true for this object's lifetime, so the overlay opens at
        // most once.
        if (isTriggered) return;

        if (obj.name.Equals(Settings.SnakeHead))
        {
            isTriggered = true;

            Common.ShareInstance().isGamePause = true;
            GameObjectHelper.Show(tutorial);
            Common.ShareInstance().isShowingTutorial = true;

            bg.GetComponent<Image>().DOFade(0.85f, 0.5f);

            // The delay runs on unscaled time, unaffected by Time.timeScale, before the button
            // starts pulsing.
            DOVirtual.DelayedCall(1f, () =>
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
             FindObjectOfType<MySnake>().ShowDirection();
             Timekeeper.instance.Clock("Root").localTimeScale = 1;
             Common.ShareInstance().isShowingTutorial = false;
         });
    }
}
