/*
 * Runs the final tutorial step. Each frame it waits until every reverse-food object is eaten, then
 * shows the hint and arrow and asks the game manager to open the end point. Button handlers then
 * pause the snake for the closing panel, or load the map-select scene or reload this one, with a
 * shared guard so only one load starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

public class TutorialScene3Controller : MonoBehaviour
{
    public GameObject tutorial1;
    public GameObject arrow;
    public GameManagerTutorial gameManager;
    public GameObject tutorial2;

    private bool btnClicked;
    void Start()
    {
        this.btnClicked = false;
        Common.ShareInstance().isFreeStyleTutorial = true;
        Common.ShareInstance().isSurvivalSnake = true;
        UserData.Instance.WasPlayedTutorial = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Any uneaten reverse food ends this frame early; if no tagged objects exist, the loop
        // passes and the end-point check runs at once.
        GameObject[] reverseFoods = GameObject.FindGameObjectsWithTag(Settings.ReverseFoodTag);
        foreach (GameObject reverseFood in reverseFoods)
        {
            if (!reverseFood.GetComponent<ReverseFoodController>().isEaten)
            {
                return;
            }
        }
       

        if (Common.ShareInstance().isEndPointOpening ==  false)
        {
            this.CompleteTutorialAnim();
        }
        
    }

    private void CompleteTutorialAnim()
    {
        GameObjectHelper.Show(tutorial1);
        GameObjectHelper.Show(arrow);

        gameManager.OpenEndPointCover();
    }

    public void ResetTutorial()
    {
        GameObjectHelper.Hide(tutorial1);
        GameObjectHelper.Hide(arrow);
    }

    public void OpenEndTutorial()
    {
        Common.ShareInstance().isGamePause = true;

        // A zero local time scale on the "Snake" clock freezes whatever runs on that clock while
        // the panel is shown.
        Chronos.Singleton<Chronos.Timekeeper>.instance.Clock("Snake").localTimeScale = 0;
        GameObjectHelper.Hide(tutorial1);
        GameObjectHelper.Hide(arrow);
        GameObjectHelper.Show(tutorial2);
        GameObjectHelper.FindInChildren(tutorial2, "BG").GetComponent<Image>().DOFade(0.85f, 0.5f);
    }

    public void NextScene()
    {
        if (btnClicked)
        {
            return;
        }
        // This flag is set before the load starts, so a second tap during the fade returns early;
        // PlayAgain shares it, so either button locks both.
        this.btnClicked = true;
        Singleton<FadePanel>.Instance.LoadLevel(Settings.MapSelectScene);
        // The completion flags are saved only on this path, not on replay.
        UserData.Instance.CompleteBeginTutorial = true;
        UserData.Instance.Save();
    }

    public void PlayAgain()
    {
        if (btnClicked)
        {
            return;
        }
        this.btnClicked = true;
        Singleton<FadePanel>.Instance.LoadLevel(SceneManager.GetActiveScene().name);
    }
}
