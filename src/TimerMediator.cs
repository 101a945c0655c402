/*
 * Counts a millisecond countdown down every frame and writes it to the label through
 * ToolHelper.StringifyTime, showing zero once time runs out.
 */
using UnityEngine;

public class TimerMediator : MonoBehaviour
{
    [SerializeField]
    private UILabel TimerLabel;

    private double timeLeft;

    private void Awake()
    {
        timeLeft = 0;
    }

    private void Update()
    {
        // deltaTime is in seconds, so multiplying by 1000 keeps timeLeft in milliseconds; below
        // zero the label is held at zero.
        if ((timeLeft -= Time.deltaTime*1000) >= 0)
        {
            TimerLabel.text = ToolHelper.StringifyTime(timeLeft);
        }
        else
        {
            TimerLabel.text = ToolHelper.StringifyTime(0);
        }
    }

    public void SetTime(double timeLeft)
    {
        this.timeLeft = timeLeft;
    }
}
