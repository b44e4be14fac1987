/*
 * Moves the camera only along x, keeping it between leftBound and rightBound. While the game is
 * paused and there are at least two maps, a one-finger drag scrolls the camera. Otherwise it
 * follows the snake head, easing toward it once the head is more than 1.5 units from the camera's
 * centre. The head object is looked up by name every frame until it exists, then kept.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraController : MonoBehaviour
{
    private GameObject snakeHead;
    public int numMap = 1;
    public float leftBound;
    public float rightBound;
    public float dragSensitivity = 1.0f;

    // Start is called before the first frame update
    void Start()
    {
        leftBound = -0.5f;
        // Each extra map widens the range by 6.5 units: numMap 1 gives 1.5, and numMap 3 gives 1.5
        // + 13 = 14.5.
        rightBound = 1.5f + 6.5f * (numMap - 1);
    }

    // Update is called once per frame
    void Update()
    {
        if(!snakeHead && GameObject.Find(Settings.SnakeHead)){
            snakeHead = GameObject.Find(Settings.SnakeHead);
        }
        if (Common.ShareInstance().isGamePause)
        {
            if(numMap >= 2)
            {
                // Dragging is ignored while a gate is turning or the pointer is over a UI element.
                if (Common.ShareInstance().isGateTurning)
                {
                    return;
                }
                if(EventSystem.current != null && EventSystem.current.IsPointerOverGameObject())
                {
                    return;
                }
                Vector2 targetPos = this.transform.position;
                if(Input.touchCount > 0)
                {
                    if(Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                        // The raw horizontal touch delta is subtracted from the camera's position,
                        // so the view moves with the finger.
                        targetPos = this.transform.position - new Vector3(Input.GetTouch(0).deltaPosition.x, 0);
                    }
                }
                // Clamping and easing happen only while the camera is already inside the bounds. A
                // camera outside them is not moved back.
                if (this.transform.position.x <= rightBound && this.transform.position.x >= leftBound)
                {
                    if (targetPos.x > rightBound)
                    {
                        targetPos = new Vector2(rightBound, targetPos.y);
                    }
                    if(targetPos.x < leftBound)
                    {
                        targetPos = new Vector2(leftBound, targetPos.y);
                    }
                    // Each frame the camera covers a Time.deltaTime * 5 share of the remaining
                    // distance, so it slows as it nears the target.
                    this.transform.position = Vector2.Lerp(this.transform.position, targetPos, Time.deltaTime * 5);
                }
            }
        }else if(snakeHead){
            // There is a 1.5-unit dead zone. With the head at 5 and the camera at 3, the gap is 2,
            // so the target becomes 3.5.
            if(snakeHead.transform.position.x - this.transform.position.x > 1.5f)
            {
                if(this.transform.position.x <= rightBound){
                    Vector2 targetPos = new Vector2(snakeHead.transform.position.x - 1.5f, this.transform.position.y);
                    if (targetPos.x > rightBound)
                    {
                        targetPos = new Vector2(rightBound, targetPos.y);
                    }
                    this.transform.position = Vector2.Lerp(this.transform.position, targetPos, Time.deltaTime * 8);
                }
            }else if(snakeHead.transform.position.x - this.transform.position.x < - 1.5f)
            {
                if (this.transform.position.x >= leftBound)
                {
                    Vector2 targetPos = new Vector2(snakeHead.transform.position.x + 1.5f, this.transform.position.y);
                    if(targetPos.x < leftBound)
                    {
                        targetPos = new Vector2(leftBound, targetPos.y);
                    }
                    this.transform.position = Vector2.Lerp(this.transform.position, targetPos, Time.deltaTime * 8);
                }
            }
        }
    }
}
