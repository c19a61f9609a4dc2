/*
 * Cycles sprite frames on this object's SpriteRenderer, either nonstop at FrameTime per frame or,
 * with bContinueChange off, one full cycle after each randomized ChangeTime wait. The sad, happy
 * and bubble lists replace the idle list for a while. Scene flags freeze the animation, and time
 * spent paused is added to BeginTime.
 */
using UnityEngine;

public class J4_2_CVD : MonoBehaviour {

	public Sprite[] SpriteList0;
	
	float BeginTime = 0;
	public float FrameTime = 0.2f;
	
	public Sprite[] SadSpriteList;
	public Sprite[] HappySpriteList;
	public Sprite[] BlowBubbleSpriteList;
	Sprite[] CurSpriteList;
	
	int CurIdx = 0;
	public bool bContinueChange = true;
	
	public float ChangeTime = 1.0f;
	float OriChangeTime;
	
	public bool bRandomChangeTime = true;
	
	public bool bStopWhenPause = true;
	float WaitingTime = 0;
	Scene Scene;
	
	public bool bStop;
	
	bool bChanging;
	
	bool bChangeSpritelist;
	float ChangeSpriteListBeginTime;
	public float ChangeSpriteListWaitingTime = 2.0f;
	
	bool bHappy;
	
	void Start () 
	{
		OriChangeTime = ChangeTime;
		if (bRandomChangeTime) {
			// With ChangeTime 1.0 the first wait falls between 0.5 and 1.5 seconds.
			ChangeTime = Random.Range(OriChangeTime*0.5f, OriChangeTime*1.5f);		
		}
		
		BeginTime = Time.time;
		
		GameObject obj = GameObject.Find("Scene");
		if(obj) {
			Scene = obj.GetComponent<Scene>();
		}
		
		CurSpriteList = SpriteList0;		
	}
	
	void Update () 
	{
		if (CurSpriteList == null || CurSpriteList.Length == 0) {
			return;
		}	
		
		// If no object named "Scene" exists, Scene stays null and the flags are not checked.
		if (Scene && bStopWhenPause) {
			if (Scene.bLevelComplete)
			{	
				return;
			}
			if (Scene.bGameOver){
				return;
			}
			if (Scene.bPause){
				WaitingTime += Time.deltaTime;
				return;
			}
			else{
				if (WaitingTime > 0) {
					// Shifting BeginTime by the paused time keeps the pause from counting toward
					// the next frame.
					BeginTime += WaitingTime;
				}
				WaitingTime = 0;			
			}
		}
		
		if (bContinueChange) {
			if (Time.time - BeginTime > FrameTime)
			{	
				CurIdx = (CurIdx + 1) % CurSpriteList.Length;
				GetComponent<SpriteRenderer>().sprite = CurSpriteList[CurIdx];
				BeginTime = Time.time;	
				
				// The happy list plays one full loop, then falls back to the idle list as soon as
				// the index wraps to 0.
				if (bHappy && CurIdx == 0) {
					bHappy = false;
					CurSpriteList = SpriteList0;
					CurIdx = 0;
					GetComponent<SpriteRenderer>().sprite = CurSpriteList[CurIdx];
					BeginTime = Time.time;	
					
					bChangeSpritelist = false;
				}
			}	
		}
		else
		{	
			// In idle mode the animation waits ChangeTime, then plays one loop and stops when the
			// index wraps to 0.
			if (!bChanging && (Time.time - BeginTime > ChangeTime )) {
				bChanging = true;
				BeginTime = Time.time;
				CurIdx = 0;
			}
			if (bChanging && (Time.time - BeginTime > FrameTime) ) {
				CurIdx = (CurIdx + 1)% CurSpriteList.Length;
				GetComponent<SpriteRenderer>().sprite = CurSpriteList[CurIdx];
				BeginTime = Time.time;
				if (CurIdx == 0) {
					bChanging = false;
					if (bRandomChangeTime) {
						ChangeTime = Random.Range(OriChangeTime*0.75f, OriChangeTime*1.5f);
					}
				}
			}
		}
		
		// After ChangeSpriteListWaitingTime seconds (2 by default), any replacement list reverts
		// to SpriteList0.
		if (bChangeSpritelist && (Time.time - ChangeSpriteListBeginTime > ChangeSpriteListWaitingTime)) {
			CurSpriteList = SpriteList0;		
			CurIdx = 0;
			GetComponent<SpriteRenderer>().sprite = CurSpriteList[CurIdx];
			BeginTime = Time.time;
			
			bChangeSpritelist = false;
			bHappy = false;
		}		
	}
	
	public void ChangeToSadSpriteList()
	{
		CurSpriteList = SadSpriteList;		
		CurIdx = 0;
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
		
	}	
	
	public void ChangeToBubbleSpriteList()
	{
		CurSpriteList = BlowBubbleSpriteList;		
		CurIdx = 0;
		GetComponent<SpriteRenderer>().sprite = CurSpriteList[CurIdx];
		BeginTime = Time.time;
		
		bChangeSpritelist = true;
		ChangeSpriteListBeginTime = Time.time;
	}	
}
