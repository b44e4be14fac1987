/*
 * Decides at scene start, from saved progress, whether this map runs as a tutorial, and sets the
 * shared flags on Common and UserData to match. When the snake head enters the trigger, it pauses
 * the game, shows the overlay and fades in the dimmed background, then the text, then the next
 * button. Next slides the text and button off and fades the background out. When that finishes, it
 * unpauses, hides everything, resets the widgets to their start state and saves phase 1_2 as
 * complete.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Level3Tutorial : MonoBehaviour
{
    public RectTransform tutorial;
    public RectTransform bg;
    public RectTransform tutorialText;
    public RectTransform nextBtn;
    public GameObject componentTutorial;
    /// <summary>
    /// Set after the first display so that re-entering the trigger in this scene instance does not
    /// reopen the overlay.
    /// </summary>
    private bool isShowed;

    private void Start()
    {
        // Only arms tutorial mode while phase 1_2 is unfinished; later loads clear
        // isCurrentMapTutorial, so the trigger stays inert.
        if (!UserData.Instance.CompleteTutorialPhase1_2)
        {
            UserData.Instance.WasPlayedTutorial = true;
            Common.ShareInstance().isGameTutorial = true;
            Common.ShareInstance().isCurrentMapTutorial = true;
            UserData.Instance.Save();
        }
        else
            Common.ShareInstance().isCurrentMapTutorial = false;
    }

    private void Update()
    {
    }

    private void OnTriggerEnter2D(Collider2D obj)
    {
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
            // The 0.5 s delay makes the button appear only after the 0.5 s background and text
            // fades have finished.
            nextBtn.GetComponent<Image>().DOFade(1f, 0.5f).SetDelay(0.5f);
            GameObjectHelper.Show(componentTutorial);
            isShowed = true;
        }
    }

    public void Next()
    {
        var seq = DOTween.Sequence();
        seq.Append(tutorialText.DOBlendableMoveBy(new Vector3(-7, 0, 0), 0.5f).SetEase(Ease.InBack));
        // Join starts this slide alongside the text slide; with its 0.2 s delay it ends at 0.7 s,
        // so the appended background fade runs from 0.7 s to 1.2 s.
        seq.Join(nextBtn.DOBlendableMoveBy(new Vector3(-7, 0, 0), 0.5f).SetEase(Ease.InBack).SetDelay(0.2f));
        seq.Append(bg.GetComponent<Image>().DOFade(0f, 0.5f));
        seq.OnComplete(() =>
        {
            Common.ShareInstance().isGamePause = false;
            TransformHelper.Hide(tutorial);
            GameObjectHelper.Hide(componentTutorial);
            // These zero-duration tweens snap the alpha back to 0 and add +7 to undo the -7 slide,
            // so a later show starts from the original layout.
            tutorialText.GetComponent<Text>().DOFade(0f, 0f);
            tutorialText.DOBlendableMoveBy(new Vector3(7f, 0, 0), 0f);
            nextBtn.DOBlendableMoveBy(new Vector3(7, 0, 0), 0f);
            nextBtn.GetComponent<Image>().DOFade(0f, 0f);
            // Start reads this flag, so later loads of this scene leave isCurrentMapTutorial false
            // and the trigger stays inert.
            UserData.Instance.CompleteTutorialPhase1_2 = true;
            UserData.Instance.WasPlayedTutorial = true;
            UserData.Instance.Save();
        });
    }
}
