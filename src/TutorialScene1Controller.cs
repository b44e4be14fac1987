/*
 * Drives the first tutorial scene. Start flags a freestyle survival tutorial and logs the screen,
 * and ShowTextAnim plays the intro text and then hands off to tap-to-play. Update watches the food
 * and opens the end point once none is left uneaten. OpenEndTutorial freezes the snake for the
 * closing panel, and NextScene or PlayAgain load a scene once.
 */
using Chronos;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialScene1Controller : MonoBehaviour
{
    public GameObject tutorial;
    public RectTransform bg;
    public Text text1;
    public Text text2;
    public Text text3;

    public GameManagerTutorial gameManager;

    public GameObject tutorial2;
    public RectTransform bg2;
    public RectTransform tutorialText;
    public RectTransform nextBtn;
    public GameObject arrow;

    public GameObject tutorial5;

    /// <summary>
    /// Guards NextScene and PlayAgain so repeated taps start only one load; it starts false again
    /// in each freshly loaded scene.
    /// </summary>
    bool btnClicked;

    // Use this for initialization
    void Start()
    {
        btnClicked = false;
        Common.ShareInstance().isFreeStyleTutorial = true;
        Common.ShareInstance().isSurvivalSnake = true;
        UserData.Instance.WasPlayedTutorial = true;

        Analytics.Instance.LogScreen("Play Tutorial");
    }

    // Update is called once per frame
    void Update()
    {
        // An empty food list counts as done, so with no tagged food the tutorial completes on the
        // first frame.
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

        // This check runs every frame, so CompleteTutorialAnim repeats until isEndPointOpening
        // turns true.
        if (!Common.ShareInstance().isEndPointOpening)
        {
            CompleteTutorialAnim();
        }
    }

    public void ShowTextAnim()
    {
        var s = DOTween.Sequence();

        s.Append(bg.GetComponent<Image>().DOFade(0.85f, 0.5f));

        // Each text fades in over 0.5s, waits 1s, then rises over 1.5s by 150, 100 and 50 units.
        // With the 0.5s background fade first, text3 finishes rising near 9.5s.
        s.Append(text1.DOFade(1f, 0.5f)).Append(text1.transform.DOBlendableMoveBy(new Vector2(0f, 150f), 1.5f).SetDelay(1f))
         .Append(text2.DOFade(1f, 0.5f)).Append(text2.transform.DOBlendableMoveBy(new Vector2(0f, 100f), 1.5f).SetDelay(1f))
         .Append(text3.DOFade(1f, 0.5f)).Append(text3.transform.DOBlendableMoveBy(new Vector2(0f, 50f), 1.5f).SetDelay(1f));

        // After a 1s pause all three texts slide 500 units right, staggered by 0.2s, and the
        // background fade starts only after the last slide ends.
        s.AppendInterval(1f).Append(text1.transform.DOBlendableMoveBy(new Vector2(500f, 0f), 1f))
         .Join(text2.transform.DOBlendableMoveBy(new Vector2(500f, 0f), 1f).SetDelay(0.2f))
         .Join(text3.transform.DOBlendableMoveBy(new Vector2(500f, 0f), 1f).SetDelay(0.4f))
         .Append(bg.GetComponent<Image>().DOFade(0f, 0.5f))
         .OnComplete(() =>
         {
             GameObjectHelper.Hide(tutorial);

             PopupManager.Instance.ShowTapToPlay();
         });

    }

    public void ShowTextAnim2()
    {
        GameObjectHelper.Show(tutorial2);
        GameObjectHelper.Show(arrow);
    }

    private void CompleteTutorialAnim()
    {
        ShowTextAnim2();
        gameManager.OpenEndPointCover();
    }

    public void OpenEndTutorial()
    {
        Common.ShareInstance().isGamePause = true;
        // Freezing the Snake clock stops the snake while the end panel fades in.
        Chronos.Singleton<Timekeeper>.instance.Clock("Snake").localTimeScale = 0;


        GameObjectHelper.Hide(tutorial2);
        GameObjectHelper.Hide(arrow);

        GameObjectHelper.Show(tutorial5);
        GameObjectHelper.FindInChildren(tutorial5, "BG").GetComponent<Image>().DOFade(0.85f, 0.5f);
    }

    public void NextScene()
    {
        if (btnClicked)
        {
            return;
        }

        btnClicked = true;

        FadePanel.Instance.LoadLevel("Tutorial2");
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
