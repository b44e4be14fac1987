/// <summary>
/// Play state shared by the scripts of one run.
/// </summary>
public class Common
{
    /// <summary>
    /// Created on the first ShareInstance call and never cleared, so its values outlive scene loads
    /// until a script resets them, as GameManagerTutorial.Awake does for two flags.
    /// </summary>
    private static Common instance;

    /// <summary>
    /// InputController turns the snake right while this is true and left otherwise.
    /// </summary>
    public bool isTurnRight = true;
    public bool isGamePause;
    public bool isGameOver;
    public bool isMapCompleted;
    public bool isCantMove;
    public bool isInTussock;
    public bool isGateTurning;
    public bool isHoldSprint;
    public bool isHaveHelmet;
    public bool isImmortal;
    public bool isSurvivalSnake;
    public bool isGameTutorial;
    public bool isCurrentMapTutorial;
    public bool isFreeStyleTutorial;
    public bool isShowingTutorial;
    public bool isEndPointOpening;
    /// <summary>
    /// foodEat is counted by FoodController, star by StarController and starfragments by
    /// StarFragmentController.
    /// </summary>
    public int foodEat;
    public int star;
    public int starfragments;

    public static Common ShareInstance()
    {
        if (instance == null)
        {
            instance = new Common();
        }
        return instance;
    }
}
