/*
 * Enables tutorial mode in Start only while phase 5 is unfinished. Each snake-head entry then
 * pauses the game, shows the overlay and componentTutorial, and disables the MenuButton image.
 * Next slides the text and button off, fades the background, restores the menu image and clears
 * isCurrentMapTutorial. It also saves phase 5 as complete. Unlike the other triggers, this one
 * never clears isGameTutorial.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Level40Tutorial : MonoBehaviour
{
    public RectTransform tutorial;
    public RectTransform bg;
    public RectTransform nextBtn;
    public RectTransform tutorialText;
    public GameObject componentTutorial;
    void Start()
    {
        if (!UserData.Instance.CompleteTutorialPhase5)
        {
            UserData.Instance.WasPlayedTutorial = true;
            Common.ShareInstance().isGameTutorial = true;
            Common.ShareInstance().isCurrentMapTutorial = true;
            UserData.Instance.Save();
        }
        else
            Common.ShareInstance().isCurrentMapTutorial = false;
    }

    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D obj)
    {
        if (!Common.ShareInstance().isCurrentMapTutorial)
            return;

        // There is no show-once latch, so the overlay reopens on every entry until Next clears
        // isCurrentMapTutorial.
        if (obj.name.Equals(Settings.SnakeHead))
        {
            Common.ShareInstance().isGamePause = true;
            TransformHelper.Show(tutorial);
            GameObjectHelper.Show(componentTutorial);
            bg.GetComponent<Image>().DOFade(0.85f, 0.5f);
            tutorialText.GetComponent<Text>().DOFade(1f, 0.5f);
            nextBtn.GetComponent<Image>().DOFade(1f, 0.5f).SetDelay(0.5f);

            if (GameObject.FindGameObjectWithTag("MenuButton"))
                GameObject.FindGameObjectWithTag("MenuButton").GetComponent<Image>().enabled = false;
        }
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
            GameObjectHelper.Hide(componentTutorial);

            if (GameObject.FindGameObjectWithTag("MenuButton"))
                GameObject.FindGameObjectWithTag("MenuButton").GetComponent<Image>().enabled = true;

            // Clearing the shared flag is what stops the trigger from firing again in this scene,
            // since the class keeps no isShowed field.
            Common.ShareInstance().isCurrentMapTutorial = false;
            UserData.Instance.CompleteTutorialPhase5 = true;
            UserData.Instance.Save();
        });
    }
}
