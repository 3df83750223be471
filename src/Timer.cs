/*
 * While counting is on, each frame moves a float time in seconds up or down toward goal. It snaps
 * to goal and stops when goal is reached, and writes the time as minutes and seconds into a
 * TextMeshProUGUI on the same object. Start loads startTimeS and starts counting only if
 * startOnAwake is set. Other code drives the timer through TimerReset, TimerReume and TimerStop,
 * which also appear in the component's context menu.
 */
using TMPro;
using UnityEngine;


public class Timer : MonoBehaviour
{
    public int startTimeS = 300;
    public float goal;
    public TimerDirection direction = TimerDirection.CountingDown;
    public bool startOnAwake;

    private float currentTimeS;
    private bool isCounting;

    private TextMeshProUGUI text;

    private void Awake()
    {
        text = GetComponent<TextMeshProUGUI>();
    }
    void Start()
    {
        isCounting = startOnAwake;
        currentTimeS = startTimeS;
        SetTimerText(currentTimeS);
    }
    void Update()
    {
        if (isCounting)
        {
            // This only logs; a timer already past its goal still steps once and then snaps to
            // goal at the check below.
            if ((direction == TimerDirection.CountingUp && currentTimeS > goal) || (direction == TimerDirection.CountingDown && currentTimeS < goal))
            {
                Debug.Log("Timer: Time and Direction mismatch, CurrentTime is past Goal");
            }

            if (direction == TimerDirection.CountingDown)
            {
                currentTimeS -= Time.deltaTime;
            }
            else { currentTimeS += Time.deltaTime; }

            if (IsGoalMet())
            {
                // Snapping hides the last frame's overshoot: counting down to 0 from 0.01 with a
                // 0.02 s frame would otherwise show -0.01.
                currentTimeS = goal;
                isCounting = false;
                Debug.Log("Timer reached goal!");
            }
            SetTimerText(currentTimeS);
        }
    }
    /// <summary>
    /// Checks if the countdown/up goal is reached.
    /// </summary>
    /// <returns>under goal for countdown, over goal for countup</returns>
    private bool IsGoalMet()
    {
        // Any direction other than CountingDown counts as up.
        return (direction != TimerDirection.CountingDown && currentTimeS >= goal) ||
               (direction == TimerDirection.CountingDown && currentTimeS <= goal);
    }
    /// <summary>
    /// Sets the text component with the given time in seconds
    /// </summary>
    /// <param name="timeS">seconds</param>
    private void SetTimerText(float timeS)
    {
        // 5.7 s shows as "0:05s" and 300 s as "5:00s".
        int secondsTotal = Mathf.FloorToInt(timeS);
        int minutes = secondsTotal / 60;
        int seconds = secondsTotal % 60;
        string timerText = minutes + ":";
        string secondsText = seconds.ToString();
        // Single-digit seconds are padded, so 65 s reads "1:05s".
        if (secondsText.Length == 1)
        {
            secondsText = "0" + secondsText;
        }
        timerText += secondsText;
        timerText += "s";

        text.text = timerText;
    }

    public void SetTimer(float seconds)
    {
        // The new time shows only on the next counting Update, since the text is not refreshed
        // here.
        currentTimeS = seconds;
    }

    [ContextMenu("TimerReset")]
    public void TimerReset()
    {
        isCounting = false;
        currentTimeS = startTimeS;
        SetTimerText(currentTimeS);
    }
    [ContextMenu("TimerStop")]
    public void TimerStop()
    {
        isCounting = false;
    }
    [ContextMenu("TimerResume")]
    public void TimerReume()
    {
        isCounting = true;
    }
    [ContextMenu("SetTimingUp")]
    public void SetTimingUp()
    {
        direction = TimerDirection.CountingUp;
    }
    [ContextMenu("SetTimingDown")]
    public void SetTimingDown()
    {
        direction = TimerDirection.CountingDown;
    }
}

public enum TimerDirection
{
    CountingUp,
    CountingDown
}
