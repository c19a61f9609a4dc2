/*
 * Animates a character sprite by cycling through one of three sprite lists, either continuously or
 * in single passes separated by a randomised ChangeTime. ChangeToSadSpriteList and
 * ChangeToHappySpriteList swap in a reaction list. After ChangeSpriteListWaitingTime, Update
 * returns to the normal list, resets the scene's highlighted cells and makes the scene pickable
 * again. When bStopWhenPause is set and a J4_1_Scene exists, animation freezes on level complete
 * or game over. Paused time is added to the frame timer so frames don't jump on resume.
 */
using UnityEngine;

public class J4_1_CVD : MonoBehaviour {

    public Sprite[] NormalSpriteList;

    public Sprite[] SadSpriteList;
    
    public Sprite[] HappySpriteList;

    public float FrameTime = 0.2f;

    public bool bStop = false;

    private Sprite[] CurSpriteList;

    private float BeginTime;

    private int CurIdx;

    public bool bContinueChange = true;

    // Config the time same as animation of Happy CVD
    public float ChangeTime = 1.0f;

    private bool bChanging;

    private float OriChangeTime;

    public bool bRandomChangeTime = true;

    private float WaitingTime = 0.0f;

    public bool bStopWhenPause = true;

    J4_1_Scene Scene;

    private bool bChangeSpritelist = false;
    private float ChangeSpriteListBeginTime;
    public float ChangeSpriteListWaitingTime = 2.0f;

	// Use this for initialization
	void Start () {

        OriChangeTime = ChangeTime;
        if (bRandomChangeTime)
        {
            // With ChangeTime 1 the first wait is 0.5 to 1.5 seconds, while later waits use 0.75
            // to 1.5.
            ChangeTime = Random.Range(OriChangeTime * 0.5f, OriChangeTime * 1.5f);
        }

        BeginTime = Time.time;
        GameObject Scene_obj = GameObject.Find("Scene");
        if (Scene_obj)
        {
            Scene = Scene_obj.GetComponent<J4_1_Scene>();
        }

        CurSpriteList = NormalSpriteList;
	}

    private bool bHappy = false;
	
	// Update is called once per frame
	void Update () {

        if (CurSpriteList == null || CurSpriteList.Length == 0)
        {
            return;
        }

        if (Scene && bStopWhenPause)
        {
            if (Scene.bLevelComplete == true)
            {
                return;
            }

            if (Scene.bGameOver == true)
            {
                return;
            }

            if (Scene.bPause == true)
            {
                WaitingTime += Time.deltaTime;
                return;
            }
            else
            {
                if (WaitingTime > 0.0f)
                {
                    // Without this shift, the first frame after a long pause would advance at
                    // once, because Time.time kept running.
                    BeginTime += WaitingTime;
                }

                WaitingTime = 0.0f;
            }
        }

        if (bContinueChange)
        {
            if (Time.time - BeginTime > FrameTime)
            {
                // Wraps to 0 after the last sprite, so a 4-sprite list plays indices 1, 2, 3, 0, 1
                // and so on.
                CurIdx = (CurIdx + 1) % CurSpriteList.Length;

                GetComponent<SpriteRenderer>().sprite = CurSpriteList[CurIdx];

                BeginTime = Time.time;
            }
        }
        else
        {
            // Burst mode: after ChangeTime of idling, the list plays through once and then waits
            // again.
            if (bChanging == false && Time.time - BeginTime > ChangeTime)
            {
                bChanging = true;
                BeginTime = Time.time;
                CurIdx = 0;
            }

            if (bChanging && Time.time - BeginTime > FrameTime)
            {
                CurIdx = (CurIdx + 1) % CurSpriteList.Length;

                GetComponent<SpriteRenderer>().sprite = CurSpriteList[CurIdx];

                BeginTime = Time.time;

                // Coming back to index 0 means the list has played once, which ends the burst.
                if (CurIdx == 0)
                {
                    bChanging = false;

                    if (bRandomChangeTime)
                    {
                        ChangeTime = Random.Range(OriChangeTime * 0.75f, OriChangeTime * 1.5f);
                    }
                }
            }
        }

        // The wait is timed from the most recent sad or happy swap, so calling either one again
        // restarts it.
        if (bChangeSpritelist && Time.time - ChangeSpriteListBeginTime > ChangeSpriteListWaitingTime)
        {
            CurSpriteList = NormalSpriteList;
            CurIdx = 0;
            GetComponent<SpriteRenderer>().sprite = CurSpriteList[CurIdx];
            BeginTime = Time.time;

            bChangeSpritelist = false;

            bHappy = false;

            Scene.ResetHighlightCells();
            // Lets Finger take input again once the reaction has played out.
            Scene.bPickable = true;
        }
	}

    public void ChangeToSadSpriteList()
    {
        CurSpriteList = SadSpriteList;
        CurIdx = 0;
        // Shows the first sprite at once instead of waiting for the next frame tick.
        GetComponent<SpriteRenderer>().sprite = CurSpriteList[CurIdx];
        BeginTime = Time.time;

        bChangeSpritelist = true;
        ChangeSpriteListBeginTime = Time.time;
    }

    public void ChangeToHappySpriteList()
    {
        CurSpriteList = HappySpriteList;
        CurIdx = 0;
        GetComponent<SpriteRenderer>().sprite = CurSpriteList[CurIdx];
        BeginTime = Time.time;

        bChangeSpritelist = true;
        ChangeSpriteListBeginTime = Time.time;

        bHappy = true;

        // Only the happy reaction also plays an attached Animation, and only if one is present.
        Animation animation = GetComponent<Animation>();

        if (animation)
        {
            animation.Play();
        }
    }
}
