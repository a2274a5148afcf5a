/*
 * Counts down from the seconds given to StartTimer and shows the remaining whole seconds rounded
 * up. On reaching zero it stops and reports a failed level to GameplayManager once.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public Text timerText;

    float timeLeft;
    bool running;

    public void StartTimer(float seconds)
    {
        timeLeft = seconds;
        running = true;
    }

    void Update()
    {
        if (running)
        {
            // Counts down in scaled time, so a paused game stops the clock.
            timeLeft -= Time.deltaTime;
            if (timeLeft <= 0)
            {
                timeLeft = 0;
                running = false;
                GameplayManager.Instance.LevelFailed();
            }
            // With 2.1 s left the text shows 3.
            timerText.text = Mathf.CeilToInt(timeLeft).ToString();
        }
    }
}
