/*
 * Enables tutorial mode in Start only while phase 2 is unfinished. On the first snake-head entry,
 * it requires an object with the monster tag. It then stops the Chronos clock named Root and
 * places monsterTutorial on that monster's position and rotation. It also pauses the game and
 * shows the overlay. Next restores the menu image, hides both overlays, unpauses and sets the
 * clock back to normal speed. This class writes no completion flag.
 */
using System;
using Chronos;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Level5Tutorial : MonoBehaviour
{
    public RectTransform tutorial;
    public RectTransform bg;
    public RectTransform tutorialText;
    public RectTransform nextBtn;
    public GameObject monsterTutorial;
    private bool isShowed;

    void Start()
    {
        if (!UserData.Instance.CompleteTutorialPhase2)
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
            // When no monster is found, the method returns before isShowed is set, so a later
            // entry can still show the tutorial.
            if (GameObject.FindGameObjectWithTag(Settings.MonsterTag) == null)
                return;

            // A local time scale of 0 freezes everything on the Root clock; Next must set it back
            // to 1 or that time stays stopped.
            Timekeeper.instance.Clock("Root").localTimeScale = 0f;
            // Storing the position in a Vector2 drops its z, so assigning it back to a Vector3
            // position places monsterTutorial at z = 0.
            Vector2 pos = GameObject.FindGameObjectWithTag(Settings.MonsterTag).transform.position;
            Quaternion rot = GameObject.FindGameObjectWithTag(Settings.MonsterTag).transform.rotation;

            monsterTutorial.transform.position = pos;
            monsterTutorial.transform.rotation = rot;

            GameObjectHelper.Show(monsterTutorial);

            Common.ShareInstance().isGamePause = true;
            TransformHelper.Show(tutorial);
            Common.ShareInstance().isGameTutorial = false;
            bg.GetComponent<Image>().DOFade(0.85f, 0.5f);
            tutorialText.GetComponent<Text>().DOFade(1f, 0.5f);
            nextBtn.GetComponent<Image>().DOFade(1f, 0.5f).SetDelay(0.5f);
            isShowed = true;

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
            GameObjectHelper.Hide(monsterTutorial);

            if (GameObject.FindGameObjectWithTag("MenuButton"))
                GameObject.FindGameObjectWithTag("MenuButton").GetComponent<Image>().enabled = true;

            // Resets the Root clock to 1 rather than to a saved value, which undoes the freeze
            // applied in OnTriggerEnter2D.
            Timekeeper.instance.Clock("Root").localTimeScale = 1f;
        });
    }

    void Update()
    {

    }
}
