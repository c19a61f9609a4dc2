/*
 * Plays a looping sprite animation, advancing one frame every FrameTime seconds through the
 * current list, which starts as SpriteList0. ChangeToSadSpriteList and ChangeToWalkSpriteList swap
 * the list and show its first frame at once. When a Scene component is found on the object named
 * Scene and bStopWhenPause is set, the animation freezes on level complete or game over, and time
 * spent paused does not count toward the frame timer.
 */
using UnityEngine;

public class Spider : MonoBehaviour
{
    public float FrameTime = 0.2f;							//每張卡通的秒數
    public bool bStopWhenPause = true;						//暫停的時候要不要停止動畫
    public Sprite[] SpriteList0;							//預設的loop sprite
    public Sprite[] SadSpriteList;
    public Sprite[] WalkSpriteList;
    private Sprite[] CurSpriteList;
    private float BeginTime;								//開始撥放時間
    private int CurIdx;										//目前正在撥放的idx
    private float WaitingTime;								//被暫停住的時間,及不算在撥放時間長度內
    private Scene Scene;
    private bool bChanging;
    private bool bChangeSpritelist;							//大便轉換成BagMan全身像
    private float ChangeSpriteListBeginTime;				//開始轉換瞬間時間
    private bool bHappy;									//是否有回到正常
  
    // Use this for initialization
    void Start()
    {
        BeginTime = Time.time;//開始loop動畫撥放時間
        //StopWhenPause
        GameObject s = GameObject.Find("Scene");
        // Without that object, the animation runs regardless of game state.
        if (s)
        {
            this.Scene = s.GetComponent<Scene>();
        }
        CurSpriteList = SpriteList0;//indicate 現在要被撥放的sprite
	}
    // Update is called once per frame
    void Update()
    {
        // An empty or missing list leaves the sprite unchanged.
        if (CurSpriteList == null || CurSpriteList.Length == 0)//indicate CurSpriteList是否為空,空的話就不撥放
        {
            return;
        }
        if (this.Scene && bStopWhenPause)//indicate Scene存在且StopWhenPause=Ture 判斷是否無法進行動畫
        {
            if (this.Scene.bLevelComplete)
            {
                return;
            }
            if (this.Scene.bGameOver)
            {
                return;
            }
            if (this.Scene.bPause)
            {
                WaitingTime += Time.deltaTime;
                return;
            }
            else
            {
                // Pause time is added to BeginTime on resume, so a frame continues where it
                // stopped: with FrameTime 0.2, pausing 0.1 s into a frame leaves 0.1 s to go after
                // any pause length.
                if (WaitingTime > 0)
                {
                    BeginTime += WaitingTime;
                }
                WaitingTime = 0;
            }
        }
        //正常撥放的動畫
        if (Time.time - BeginTime > this.FrameTime)
        {
            // The index wraps, so with 4 sprites it runs 0, 1, 2, 3, 0.
            CurIdx = (CurIdx + 1) % CurSpriteList.Length;
            this.GetComponent<SpriteRenderer>().sprite = CurSpriteList[CurIdx];
            // The timer restarts from now rather than adding FrameTime, so each frame lasts at
            // least FrameTime and any lag is not caught up.
            BeginTime = Time.time;
        }
    }
    public void ChangeToSadSpriteList()
    {
        CurSpriteList = this.SadSpriteList;
        // The frame timer is not reset, so the next advance may come before a full FrameTime has
        // passed.
        CurIdx = 0;
        this.GetComponent<SpriteRenderer>().sprite = CurSpriteList[CurIdx];

    }
    public void ChangeToWalkSpriteList()
    {
        CurSpriteList = this.WalkSpriteList;
        CurIdx = 0;
        this.GetComponent<SpriteRenderer>().sprite = CurSpriteList[CurIdx];
    }


}
