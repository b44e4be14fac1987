/*
 * On Awake, registers itself as Instance and clears the pause and end-point flags that an earlier
 * scene left in Common. OpenEndPointCover sets the flag and hides the cover.
 */
using UnityEngine;

public class GameManagerTutorial : MonoBehaviour
{
    public static GameManagerTutorial Instance;
    public GameObject[] reverseFoodList;
    public GameObject endPointCover;

    void Awake()
    {
        Instance = this;
        Common.ShareInstance().isEndPointOpening = false;
        Common.ShareInstance().isGamePause = false;
    }

    public void OpenEndPointCover()
    {
        Common.ShareInstance().isEndPointOpening = true;
        GameObjectHelper.Hide(endPointCover);
    }
}
