/*
 * Shows a closing overlay with two buttons when the snake head reaches the trigger. Complete and
 * PlayAgain both run the shared Next exit animation and pass it a callback. That callback runs
 * only after the overlay is hidden and the game is unpaused. Complete saves the phase 1 flags, and
 * PlayAgain reloads the active scene.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Level3Tutorial3 : MonoBehaviour
{
    public RectTransform tutorial;
    public RectTransform bg;
    public RectTransform tutorialText;
    public RectTransform completeBtn;
    public RectTransform playAgainBtn;
    void Start()
    {
    }

    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D obj)
    {
        if (!Common.ShareInstance().isCurrentMapTutorial)
            return;

        // This class has no latch, so each entry of the snake head shows the overlay again while
        // the shared flag is true.
        if (obj.name.Equals(Settings.SnakeHead))
        {
            Common.ShareInstance().isGamePause = true;
            TransformHelper.Show(tutorial);
            Common.ShareInstance().isGameTutorial = false;
            bg.GetComponent<Image>().DOFade(0.6f, 0.5f);
            tutorialText.GetComponent<Text>().DOFade(1f, 0.5f);
            completeBtn.GetComponent<Image>().DOFade(1f, 0.5f).SetDelay(0.5f);
            // The buttons are staggered: Complete fades in from 0.5 s and Play Again from 0.7 s.
            playAgainBtn.GetComponent<Image>().DOFade(1f, 0.5f).SetDelay(0.7f);
        }
    }

    public void Complete()
    {
        Next(() =>
        {
            UserData.Instance.CompleteTutorialPhase1 = true;
            UserData.Instance.WasPlayedTutorial = true;
            UserData.Instance.WasShowDied = true;
            UserData.Instance.Save();
        });
    }

    public void PlayAgain()
    {
        Next(() =>
        {
            // Reloading the active scene by its own name restarts the level from fresh scene
            // state.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        });
    }

    private void Next(Action callback)
    {
        var seq = DOTween.Sequence();
        seq.Append(tutorialText.DOBlendableMoveBy(new Vector3(-7, 0, 0), 0.5f).SetEase(Ease.InBack));
        seq.Join(completeBtn.DOBlendableMoveBy(new Vector3(-7, 0, 0), 0.5f).SetEase(Ease.InBack).SetDelay(0.2f));
        // The three slides start together with delays of 0, 0.2 and 0.4 s, so the last ends at 0.9
        // s and the background fade runs from 0.9 s to 1.4 s.
        seq.Join(playAgainBtn.DOBlendableMoveBy(new Vector3(-7, 0, 0), 0.5f).SetEase(Ease.InBack).SetDelay(0.4f));
        seq.Append(bg.GetComponent<Image>().DOFade(0f, 0.5f));
        seq.OnComplete(() =>
        {
            Common.ShareInstance().isGamePause = false;
            TransformHelper.Hide(tutorial);
            tutorialText.GetComponent<Text>().DOFade(0f, 0f);
            tutorialText.DOBlendableMoveBy(new Vector3(7f, 0, 0), 0f);
            completeBtn.DOBlendableMoveBy(new Vector3(7, 0, 0), 0f);
            completeBtn.GetComponent<Image>().DOFade(0f, 0f);
            playAgainBtn.DOBlendableMoveBy(new Vector3(7, 0, 0), 0f);
            playAgainBtn.GetComponent<Image>().DOFade(0f, 0f);
            // The callback runs last, after the widget resets, so the save or scene reload happens
            // on a hidden overlay.
            callback();
        });
    }
}
