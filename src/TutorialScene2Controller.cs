/*
 * Drives the second tutorial scene through several overlays. OpenTooltip shows the first hint
 * once, and ShowTutorial2 then Next2 introduce reverse food before returning to tap-to-play.
 * ShowHighlightReverse and ShowReverseTutorial pause the game for a reverse explanation that Next
 * closes. Update opens the end point once no uneaten food is left, OpenEndTutorial freezes the
 * Snake clock for the last panel, and NextScene marks the beginning tutorial complete, saves and
 * loads map selection.
 */
using Chronos;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialScene2Controller : MonoBehaviour
{
    public GameObject tutorial;
    public RectTransform tutorialText;
    public RectTransform nextBtn;

    public GameObject tutorial2;
    public GameObject tutorialCompoent;
    public GameObject reverseFood;
    public RectTransform tutorialText2;
    public RectTransform nextBtn2;

    public GameObject tutorial3;
    public GameObject arrow;

    public GameObject tutorial4;

    public RectTransform tapTut;

    public GameObject tutorialComp;
    public GameObject tutorial2_1;

    /// <summary>
    /// Makes OpenTooltip one-shot; nothing in this class clears it.
    /// </summary>
    bool isShowTooltip;
    /// <summary>
    /// Lets only the first NextScene or PlayAgain tap start a scene load.
    /// </summary>
    bool btnClicked;

    // Use this for initialization
    void Start()
    {
        btnClicked = false;
        Common.ShareInstance().isFreeStyleTutorial = true;
        Common.ShareInstance().isSurvivalSnake = true;
        UserData.Instance.WasPlayedTutorial = true;
    }

    // Update is called once per frame
    void Update()
    {
        // With no uneaten food tagged objects left, or none at all, every frame with the end point
        // still closed calls CompleteTutorialAnim again.
        GameObject[] availableFoods = GameObject.FindGameObjectsWithTag(Settings.FoodTag);

        foreach (GameObject availableFood in availableFoods)
        {
            // if there food that haven't eaten
            if (!availableFood.GetComponent<FoodController>().isEaten)
            {
                // not complete all task
                return;
            }

        }

        if (!Common.ShareInstance().isEndPointOpening)
        {
            CompleteTutorialAnim();
        }
    }

    public void OpenTooltip()
    {
        if (isShowTooltip) return;
        isShowTooltip = true;

        GameObjectHelper.Show(tutorial);

        GameObjectHelper.FindInChildren(tutorial, "BG").GetComponent<Image>().DOFade(0.85f, 0.5f);
        PopupManager.Instance.HideTapToReturn();

        DOVirtual.DelayedCall(1, () =>
        {
            GameObjectHelper.FindInChildren(tutorial, "Btn").transform.DOBlendableScaleBy(new Vector2(0.3f, 0.3f), 0.3f).SetLoops(-1, LoopType.Yoyo);
        }, true);
    }

    public void ShowReverseTutorial()
    {
        GameObjectHelper.Show(tutorial2_1);
        GameObjectHelper.FindInChildren(tutorial2_1, "BG").GetComponent<Image>().DOFade(0.85f, 0.5f);

        // Btn fades in from 1s and starts pulsing from 2s, both on unscaled time.
        DOVirtual.DelayedCall(1f, () =>
        {
            GameObjectHelper.FindInChildren(tutorial2_1, "Btn").GetComponent<Image>().DOFade(1, 0.5f);
        }, true);

        DOVirtual.DelayedCall(2, () =>
        {
            GameObjectHelper.FindInChildren(tutorial2_1, "Btn").transform.DOBlendableScaleBy(new Vector2(0.3f, 0.3f), 0.3f).SetLoops(-1, LoopType.Yoyo);
        }, true);
    }

    public void ShowHighlightReverse()
    {
        // Pairs with Next, which clears this pause and hides tutorialComp together with
        // tutorial2_1.
        Common.ShareInstance().isGamePause = true;
        GameObjectHelper.Show(tutorialComp);
    }

    public void Next()
    {
        var s = DOTween.Sequence();

        // Text and button slide 7 world units right together, Btn 0.2s later, and the BG fade
        // starts only after both finish.
        s.Append(GameObjectHelper.FindInChildren(tutorial2_1, "Text").transform.DOBlendableMoveBy(new Vector3(7, 0, 0), 0.5f).SetEase(Ease.OutBack))
         .Join(GameObjectHelper.FindInChildren(tutorial2_1, "Btn").transform.DOBlendableMoveBy(new Vector3(7, 0, 0), 0.5f).SetEase(Ease.OutBack).SetDelay(0.2f))
         .Append(GameObjectHelper.FindInChildren(tutorial2_1, "BG").GetComponent<Image>().DOFade(0f, 0.5f))
         .OnComplete(() =>
         {
             Common.ShareInstance().isGamePause = false;
             GameObjectHelper.Hide(tutorial2_1);
             GameObjectHelper.Hide(tutorialComp);
             Timekeeper.instance.Clock("Root").localTimeScale = 1;

             Common.ShareInstance().isShowingTutorial = false;
         });
    }

    private void ShowTutorial2()
    {
        GameObjectHelper.Show(tutorial2);
        GameObjectHelper.Show(tutorialCompoent);
        GameObjectHelper.Show(reverseFood);

        // Runs after reverseFood is shown because FindGameObjectsWithTag returns only active
        // objects; the tutorial game manager keeps this array.
        GameManagerTutorial.Instance.reverseFoodList = GameObject.FindGameObjectsWithTag(Settings.ReverseFoodTag);

        GameObjectHelper.FindInChildren(tutorial2, "BG").GetComponent<Image>().DOFade(0.85f, 0.5f);

        DOVirtual.DelayedCall(3, () =>
        {
            GameObjectHelper.FindInChildren(tutorial2, "Btn").transform.DOBlendableScaleBy(new Vector2(0.3f, 0.3f), 0.3f).SetLoops(-1, LoopType.Yoyo);
        }, true);
    }

    public void Next2()
    {
        var s = DOTween.Sequence();

        // Slides left, the opposite of Next, and fades the tap hint with the backdrop. Unlike
        // Next, it leaves the Root clock and isShowingTutorial alone and brings back tap-to-play.
        s.Append(tutorialText2.DOBlendableMoveBy(new Vector3(-7, 0, 0), 0.5f).SetEase(Ease.OutBack))
         .Join(nextBtn2.DOBlendableMoveBy(new Vector3(-7, 0, 0), 0.5f).SetEase(Ease.OutBack).SetDelay(0.2f))
         .Append(GameObjectHelper.FindInChildren(tutorial2, "BG").GetComponent<Image>().DOFade(0f, 0.5f))
         .Join(tapTut.GetComponent<CanvasGroup>().DOFade(0f, 0.5f))
         .OnComplete(() =>
         {
             Common.ShareInstance().isGamePause = false;
             GameObjectHelper.Hide(tutorial2);
             GameObjectHelper.Hide(tutorialCompoent);

             PopupManager.Instance.ShowTapToPlay();
         });
    }

    private void CompleteTutorialAnim()
    {
        GameObjectHelper.Show(tutorial3);
        GameObjectHelper.Show(arrow);

        // GameManagerTutorial is found by search each time, since this class holds no reference to
        // it.
        FindObjectOfType<GameManagerTutorial>().OpenEndPointCover();
    }

    public void OpenEndTutorial()
    {
        Common.ShareInstance().isGamePause = true;
        // Freezes the Snake clock so the snake stops under the final panel.
        Timekeeper.instance.Clock("Snake").localTimeScale = 0;

        GameObjectHelper.Hide(tutorial3);
        GameObjectHelper.Hide(arrow);

        GameObjectHelper.Show(tutorial4);
        GameObjectHelper.FindInChildren(tutorial4, "BG").GetComponent<Image>().DOFade(0.85f, 0.5f);
    }

    public void NextScene()
    {
        if (btnClicked)
        {
            return;
        }

        btnClicked = true;

        FadePanel.Instance.LoadLevel(Settings.MapSelectScene);

        // The completion flag is saved right after the load is requested; a PlayAgain restart
        // leaves it unset.
        UserData.Instance.CompleteBeginTutorial = true;
        UserData.Instance.Save();
    }

    public void PlayAgain()
    {
        if (btnClicked)
        {
            return;
        }

        btnClicked = true;

        FadePanel.Instance.LoadLevel(SceneManager.GetActiveScene().name);
    }
}
