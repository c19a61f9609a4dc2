/*
 * Counts down from TimeCount in whole seconds and shows the remainder as mm:ss in a UI Text. On
 * reaching zero it plays the GameOver object's animation and tells the Scene the game is over.
 * Paused time shifts the start forward, and Decrease and Reset move the start directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {

    public int TimeCount = 90;

    protected int StartTime;

    protected float WaitingTime;

    protected Scene Scene;

    protected void Start() {
        StartTime = (int)Time.time;
        Scene = GameObject.Find("Scene").GetComponent<Scene>();
    }

    protected void Update() {
        if (Scene.bGameOver == true) {
            return;
        }

        if (Scene.bLevelComplete == true) {
            return;
        }

        if (Scene.bPause == true) {
            WaitingTime += Time.deltaTime;
            return;
        } else {
            if (WaitingTime > 0.0f) {
                // Truncating to whole seconds drops part of each pause, so a 2.7 s pause shifts
                // the start by only 2 s.
                StartTime += (int)WaitingTime;
            }
            WaitingTime = 0.0f;
        }

        int interval = (int)(Time.time) - StartTime;

        int curTime = TimeCount - interval;


        // Clamps at zero so a Decrease that overshoots still shows 00:00.
        if (curTime <= 0) {
            curTime = 0;
        }

        if (curTime == 0) {
            GameObject GameOver = GameObject.Find("GameOver");
            if (GameOver) {
                GameOver.GetComponent<Animation>().Play();
            }
            Scene.SetGameOver();
        }

        SetTime(curTime);
    }

    virtual public void SetTime(int t)
    {
        // For example, 125 seconds shows as 02:05.
        int minute = t / 60;
        int second = t % 60;
        GetComponent<Text>().text = minute.ToString("00") + ":" + second.ToString("00"); 
    }
    
    public void Decrease(int t)
    {
        // Moving the start earlier takes t seconds off the time remaining.
        StartTime -= t;
    }

    public void Reset()
    {
        StartTime = (int)Time.time;
    }
}
