/*
 * Enables tutorial mode in Start only while the toolkit tutorial is unfinished. On the first
 * snake-head entry with a monster present, it freezes the Root clock, pauses the game and fades in
 * the overlay. After the text fade plus a 0.5 s unscaled delay, it runs CountNumber. CountNumber
 * animates the earned scoin total up by 200 through StatsManager, then slides the text away and
 * shows the arrow.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level6Tutorial : MonoBehaviour
{
    public RectTransform tutorial;
    public RectTransform bg;
    public RectTransform tutorialText;
    public RectTransform scoinText;
    public RectTransform arrow;
    public RectTransform arrowCoin;
    private bool isShowed;

    void Start()
    {
        if (!UserData.Instance.CompleteToolkitTutorial)
        {
            UserData.Instance.WasPlayedTutorial = true;
            Common.ShareInstance().isGameTutorial = true;
            Common.ShareInstance().isCurrentMapTutorial = true;
            UserData.Instance.Save();
        }
        else
            Common.ShareInstance().isCurrentMapTutorial = false;
    }

    private void OnTriggerEnter2D(Collider2D obj)
    {
        if (!Common.ShareInstance().isCurrentMapTutorial)
            return;

        if (isShowed)
            return;

        if (obj.name.Equals(Settings.SnakeHead))
        {
            // Returns before the latch is set when no monster exists, so a later entry can retry.
            if (GameObject.FindGameObjectWithTag(Settings.MonsterTag) == null)
                return;

            Chronos.Timekeeper.instance.Clock("Root").localTimeScale = 0f;
            Common.ShareInstance().isGamePause = true;
            TransformHelper.Show(tutorial);
            Common.ShareInstance().isGameTutorial = false;
            bg.GetComponent<Image>().DOFade(0.85f, 0.5f);
            tutorialText.GetComponent<Text>().DOFade(1f, 0.5f).OnComplete(() =>
            {
                // Setting ignoreTimeScale makes this delay run on unscaled time, so it still fires
                // when Unity's time scale is zero.
                DG.Tweening.DOVirtual.DelayedCall(0.5f, () =>
                {
                    CountNumber();
                }, ignoreTimeScale: true);
            });
            isShowed = true;
        }
    }

    private void CountNumber()
    {
        var seq = DOTween.Sequence();
        // The cast truncates any fraction; for example, 350.7 gives 350 as the count start and 550
        // as the end.
        int startValue = (int)UserData.Instance.EarnScoin;
        int endValue = startValue + 200;
        TransformHelper.Show(arrowCoin);

        seq.Append(scoinText.DOScale(new Vector2(1.5f, 1.5f), 0.5f));
        // Animates a float over 2 s with OutSine and rounds each step before display (449.6 shows
        // as 450); the last step lands on endValue exactly.
        seq.Append(DOTween.To((value) =>
         {
             Singleton<StatsManager>.Instance.SetEarnScoin(Mathf.RoundToInt(value));
         }, startValue, endValue, 2f).SetEase(Ease.OutSine));
        // The timeline scales the text up from 0 to 0.5 s, counts from 0.5 to 2.5 s and scales
        // back from 2.5 to 3.0 s, at which point arrowCoin is hidden.
        seq.Append(scoinText.DOScale(Vector2.one, 0.5f).OnComplete(() =>
        {
            TransformHelper.Hide(arrowCoin);
        }));
        seq.OnComplete(() =>
        {
            tutorialText.DOBlendableMoveBy(new Vector3(-7, 0, 0), 0.5f).SetEase(Ease.InBack);
            TransformHelper.Show(arrow);
        });
    }

    void Update()
    {

    }
}
