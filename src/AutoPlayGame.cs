using DG.Tweening;
using UnityEngine;

public class AutoPlayGame : MonoBehaviour
{
    public InputController userInput;
    private Sequence autoClickSequence;

    void Start()
    {
        userInput = FindObjectOfType<InputController>();
        AutoClick();
    }

    /// <summary>
    /// Reschedules itself every 2 seconds until this object is destroyed. Each tick turns the snake
    /// once.
    /// </summary>
    void AutoClick(){
        autoClickSequence = DOTween.Sequence()
                .AppendInterval(2)
                .OnComplete(() =>
                {
                    if (userInput)
                    {
                        userInput.SnakeTurn();
                    }
                    else
                    {
                        // A tick that finds no InputController only searches again. The turn waits
                        // until the next tick.
                        userInput = FindObjectOfType<InputController>();
                    }
                    AutoClick();
                })
                 ;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnDestroy()
    {
        autoClickSequence?.Kill();
    }
}
