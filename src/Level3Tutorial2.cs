/*
 * Runs the same pause, show and slide-out overlay flow as Level3Tutorial, but with reverseTutorial
 * as the extra object. It has no Start logic and never sets isCurrentMapTutorial; it only reads
 * the shared value. Its Next saves no progress.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Level3Tutorial2 : MonoBehaviour
{
    public RectTransform tutorial;
    public RectTransform bg;
    public RectTransform tutorialText;
    public RectTransform nextBtn;
    public GameObject reverseTutorial;
    private bool isShowed;

    void Start()
    {
    }

    void Update()
    {
    }

    private void OnTriggerEnter2D(Collider2D obj)
    {
        // With the shared flag false, the trigger does nothing and isShowed stays unset.
        if (!Common.ShareInstance().isCurrentMapTutorial)
            return;

        if (isShowed)
            return;

        if (obj.name.Equals(Settings.SnakeHead))
        {
            Common.ShareInstance().isGamePause = true;
            TransformHelper.Show(tutorial);
            Common.ShareInstance().isGameTutorial = false;
            bg.GetComponent<Image>().DOFade(0.6f, 0.5f);
            tutorialText.GetComponent<Text>().DOFade(1f, 0.5f);
            nextBtn.GetComponent<Image>().DOFade(1f, 0.5f).SetDelay(0.5f);
            GameObjectHelper.Show(reverseTutorial);
            isShowed = true;
        }
    }

    public void Next()
    {
        var seq = DOTween.Sequence();
        seq.Append(tutorialText.DOBlendableMoveBy(new Vector3(-7, 0, 0), 0.5f).SetEase(Ease.InBack));
        // The button slide ends at 0.7 s because of its 0.2 s delay, so the background fade runs
        // from 0.7 s to 1.2 s.
        seq.Join(nextBtn.DOBlendableMoveBy(new Vector3(-7, 0, 0), 0.5f).SetEase(Ease.InBack).SetDelay(0.2f));
        seq.Append(bg.GetComponent<Image>().DOFade(0f, 0.5f));
        // On completion, only the pause and the widget state are restored; no UserData flag is
        // written here.
        seq.OnComplete(() =>
        {
            Common.ShareInstance().isGamePause = false;
            TransformHelper.Hide(tutorial);
            GameObjectHelper.Hide(reverseTutorial);
            tutorialText.GetComponent<Text>().DOFade(0f, 0f);
            tutorialText.DOBlendableMoveBy(new Vector3(7f, 0, 0), 0f);
            nextBtn.DOBlendableMoveBy(new Vector3(7, 0, 0), 0f);
            nextBtn.GetComponent<Image>().DOFade(0f, 0f);
        });
    }
}
