/*
 * Uses the same phase 1_2 check in Start as Level3Tutorial to turn tutorial mode on or off. Show
 * is public, so both the trigger and outside callers can open the overlay, and the isShow latch
 * stops a second opening. While the overlay is up, the image on the object tagged MenuButton is
 * disabled. Next enables that image again and saves phase 1_2 as complete.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Level3TutorialDied : MonoBehaviour
{
    public RectTransform tutorial;
    public RectTransform bg;
    public RectTransform tutorialText;
    public RectTransform nextBtn;
    private bool isShow;

    private void Start()
    {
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

    private void OnTriggerEnter2D(Collider2D obj)
    {
        if (!Common.ShareInstance().isCurrentMapTutorial)
            return;

        if (obj.name.Equals(Settings.SnakeHead))
        {
            Show();
        }
    }

    public void Show()
    {
        // This latch is never reset here, so only the first Show call per scene instance has any
        // effect.
        if (isShow)
            return;

        TransformHelper.Show(tutorial);
        Common.ShareInstance().isGamePause = true;
        Common.ShareInstance().isGameTutorial = false;
        // Dims the background more strongly (0.85) than the Level3Tutorial overlay (0.6).
        bg.GetComponent<Image>().DOFade(0.85f, 0.5f);
        tutorialText.GetComponent<Text>().DOFade(1f, 0.5f);
        nextBtn.GetComponent<Image>().DOFade(1f, 0.5f).SetDelay(0.5f);
        isShow = true;

        // FindGameObjectWithTag yields null when no active object has the tag; Unity's object
        // truth check then skips the disable instead of throwing.
        if (GameObject.FindGameObjectWithTag("MenuButton"))
            GameObject.FindGameObjectWithTag("MenuButton").GetComponent<Image>().enabled = false;
    }

    public void Next()
    {
        var seq = DOTween.Sequence();
        seq.Append(tutorialText.DOBlendableMoveBy(new Vector3(-7, 0, 0), 0.5f).SetEase(Ease.InBack));
        seq.Join(nextBtn.DOBlendableMoveBy(new Vector3(-7, 0, 0), 0.5f).SetEase(Ease.InBack).SetDelay(0.2f));
        seq.Append(bg.GetComponent<Image>().DOFade(0f, 0.5f));
        seq.OnComplete(() =>
        {
            Common.ShareInstance().isGamePause = false;
            TransformHelper.Hide(tutorial);

            if (GameObject.FindGameObjectWithTag("MenuButton"))
                GameObject.FindGameObjectWithTag("MenuButton").GetComponent<Image>().enabled = true;

            // Because Start checks this flag, reloading the scene afterwards leaves tutorial mode
            // off.
            UserData.Instance.CompleteTutorialPhase1_2 = true;
            UserData.Instance.WasPlayedTutorial = true;
            UserData.Instance.Save();
        });
    }
}
