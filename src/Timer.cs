/*
 * Counts a level's remaining time down every frame once StartTimer runs and mirrors it on a
 * slider. When time runs out it stops itself and asks UIManager to show the losing game-over
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public Slider timeSlider;
    float minutes;
    float seconds;
    string minuteText;
    string secondsText;
    float totalTime;

    public float timeLeft = 300;
    public bool stop = true;
    bool callOnce = true;
    /// <summary>
    /// This must be called before anything counts down. The slider's maximum comes from the level
    /// stats, not from the start value passed in.
    /// </summary>
    public void StartTimer(float from)
    {
        timeSlider.maxValue = GameManager.instance.levelStats.time;
        stop = false;
        this.timeLeft = from;
        totalTime = from;
    }

    void Update()
    {
        if (stop)
            return;
        timeLeft -= Time.deltaTime;
        minutes = Mathf.Floor(timeLeft / 60);
        seconds = Mathf.Floor(timeLeft % 60);
        if (seconds > 59)
            seconds = 59;
        // Minutes turn negative as soon as timeLeft drops below zero, for example -0.2 / 60 floors
        // to -1. Setting stop keeps the lose coroutine from starting again on later frames.
        if (minutes < 0)
        {
            stop = true;
            minutes = 0;
            seconds = 0;
            UIManager.instance.StartCoroutine(UIManager.instance.GameOverUI(false));
        }
        if (minutes < 10)
            minuteText = "0" + minutes;
        else
            minuteText = minutes.ToString();
        if (seconds < 10)
            secondsText = "0" + seconds;
        else
            secondsText = seconds.ToString();

        timeSlider.value = timeLeft;
    }
}
