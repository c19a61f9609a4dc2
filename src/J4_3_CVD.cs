/*
 * Animates this object's SpriteRenderer by stepping through the current sprite array every
 * FrameTime seconds, either looping continuously or playing one cycle after each idle wait of
 * ChangeTime. ChangeToSadSpriteList and ChangeToHappySpriteList swap in another array from frame
 * 0. Update restores SpriteList0 after ChangeSpriteListWaitingTime, or for the happy list when it
 * wraps in continuous mode. While the Scene object reports pause, paused time is added back so it
 * isn't counted.
 */
using UnityEngine;

public class J4_3_CVD : MonoBehaviour {
	public Sprite[] SpriteList0;
	public Sprite[] SadSpriteList;
	public Sprite[] HappySpriteList;
	
	public float FrameTime = .2f;
	public bool bStop;
	public bool bContinueChange = true;
	
	public float ChangeTime = 1f;
	public bool bRandomChangeTime = true;
	
	public bool bStopWhenPause = true;
	
	private Sprite[] CurSpriteList;
	private float BeginTime;
	private int CurIdx;
	private float WaitingTime;
	private Scene Scene;
	
	private bool bChanging;
	private float OriChangeTime;
	
	public float ChangeSpriteListWaitingTime = 2f;
	private bool bChangeSpritelist;
	private float ChangeSpriteListBeginTime;
	
	private bool bHappy;
	
	void Start () {
		OriChangeTime = ChangeTime;
		// With ChangeTime 1, the first wait is drawn from 0.5 to 1.5 seconds; later waits use 0.75
		// to 1.5.
		if (bRandomChangeTime) {ChangeTime = Random.Range(OriChangeTime * .5f, OriChangeTime * 1.5f);}
		
		BeginTime = Time.time;
		GameObject go_Scene = GameObject.Find("Scene");
		if (go_Scene) {Scene = go_Scene.GetComponent<Scene>();}
		
		CurSpriteList = SpriteList0;
	}
	
	void Update () {
		if (CurSpriteList == null) {return;}
		if (CurSpriteList.Length == 0) {return;}
		
		if (Scene && bStopWhenPause) {
			if (Scene.bLevelComplete) {return;}
			if (Scene.bGameOver) {return;}
			if (Scene.bPause) {WaitingTime += Time.deltaTime; return;}
			// Adding the paused duration to BeginTime resumes the frame timer where it stopped.
			if (WaitingTime > 0) {BeginTime += WaitingTime;}
			WaitingTime = 0f;
		}
		
		if (bContinueChange) {
			if (Time.time - BeginTime > FrameTime) {
				CurIdx ++;
				CurIdx %= CurSpriteList.Length;
				GetComponent<SpriteRenderer>().sprite = CurSpriteList[CurIdx];
				
				BeginTime = Time.time;
				
				// Index 0 here means the happy list has wrapped after one full pass, so the base
				// list returns early.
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
		
		else {
			if (!bChanging) {
				if (Time.time - BeginTime > ChangeTime) {
					bChanging = true;
					BeginTime = Time.time;
					CurIdx = 0;
				}
			}
			
			if (bChanging) {
				if (Time.time - BeginTime > FrameTime) {
					CurIdx ++;
					CurIdx %= CurSpriteList.Length;
					GetComponent<SpriteRenderer>().sprite = CurSpriteList[CurIdx];
					
					BeginTime = Time.time;
					
					// Wrapping to index 0 ends the one-shot cycle, and the next wait counts from
					// the BeginTime just set.
					if (CurIdx == 0) {
						bChanging = false;
						
						if (bRandomChangeTime) {ChangeTime = Random.Range(OriChangeTime * .75f, OriChangeTime * 1.5f);}
					}
				}
			}
		}
		
		// Only the two Change methods set this flag; it applies in both animation modes.
		if (bChangeSpritelist && Time.time - ChangeSpriteListBeginTime > ChangeSpriteListWaitingTime) {
			CurSpriteList = SpriteList0;
			CurIdx = 0;
			GetComponent<SpriteRenderer>().sprite = CurSpriteList[CurIdx];
			
			BeginTime = Time.time;
			
			bChangeSpritelist = false;
			
			bHappy = false;
		}
	}
	
	/// <summary>
	/// SadSpriteList must be non-empty, since frame 0 is read at once.
	/// </summary>
	public void ChangeToSadSpriteList() {
		CurSpriteList = SadSpriteList;
		CurIdx = 0;
		GetComponent<SpriteRenderer>().sprite = CurSpriteList[CurIdx];
		
		BeginTime = Time.time;
		
		bChangeSpritelist = true;
		ChangeSpriteListBeginTime = Time.time;
	}
	
	public void ChangeToHappySpriteList() {
		CurSpriteList = HappySpriteList;
		CurIdx = 0;
		GetComponent<SpriteRenderer>().sprite = CurSpriteList[CurIdx];
		
		BeginTime = Time.time;
		
		bChangeSpritelist = true;
		ChangeSpriteListBeginTime = Time.time;
		
		bHappy = true;
	}
}
