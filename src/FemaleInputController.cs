/*
 * Turns the FemaleSnake on a screen tap. Turns are rate-limited so that at least 0.4 s passes
 * since the last turn and since lastDoActionTime. A tap that comes too early is buffered in
 * isWaitToTurn and carried out in a later frame once both cooldowns pass. Taps on UI elements are
 * ignored. IsPlaying also swallows the tap that starts the snake and a tap made while in tussock.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FemaleInputController : MonoBehaviour {
    private FemaleSnake snake;
    public float lastClickTime;
    public float lastDoActionTime;
    private float timePerClick = 0.4f;
	private float timePerAction = 0.4f;
    public bool isWaitToTurn = false;
    public GameObject touchEffectPref;

    // Use this for initialization
    void Start () {
        snake = GetComponent<FemaleSnake>();
        lastDoActionTime = 0.0f;
        lastClickTime = 0.0f;
        isWaitToTurn = false;
    }

    // Update is called once per frame
    void Update () {
        if (isWaitToTurn)
        {
            // While the snake can't move, or the game is over or the map completed, a buffered
            // turn stays pending because the flag is not cleared.
            if (!Common.ShareInstance().isCantMove && !Common.ShareInstance().isGameOver && !Common.ShareInstance().isMapCompleted)
            {
                if (Time.time - this.lastClickTime >= this.timePerClick && Time.time - this.lastDoActionTime >= this.timePerAction)
                {
                    this.lastClickTime = Time.time;
                    SnakeTurn();
                    isWaitToTurn = false;
                }
            }
        }
        if(Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            // This return skips only new touches. The buffered turn above has already been handled
            // this frame.
            if (EventSystem.current.IsPointerOverGameObject(touch.fingerId))
            {
                return;
            }
            if (touch.phase == TouchPhase.Began)
            {
                if (!IsPlaying())
                {
                    return;
                }
                if (Time.time - this.lastClickTime >= this.timePerClick && Time.time - this.lastDoActionTime >= this.timePerAction)
                {
                    this.lastClickTime = Time.time;
                    SnakeTurn();
                }
                else
                {
                    // Only a tap that passed IsPlaying is buffered.
                    isWaitToTurn = true;
                }
            }
        }
    }

    void SnakeTurn()
    {
        // The snake's isTurnRight flag decides the direction of every turn.
        if (this.snake.isTurnRight)
        {
            this.snake.TurnRight();
        }
        else
        {
            this.snake.TurnLeft();
        }
    }

    bool IsPlaying()
    {
        if (Common.ShareInstance().isGameOver)
        {
            return false;
        }
        if (Common.ShareInstance().isMapCompleted)
        {
            return false;
        }
        // The first valid tap starts the snake and is used up, so it does not turn.
        if (!snake.isStart)
        {
            snake.isStart = true;
            return false;
        }
        if (Common.ShareInstance().isCantMove)
        {
            return false;
        }
        // A tap made in tussock clears that flag and is swallowed.
        if (Common.ShareInstance().isInTussock)
        {
            Common.ShareInstance().isInTussock = false;
            return false;
        }
        return true;
    }
}
