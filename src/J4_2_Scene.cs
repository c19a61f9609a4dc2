/*
 * Runs a spelling level. Start loads the level's word, required count and time limit from the unit
 * tables, and each round shows the word partly masked and puts its letters on random bubbles in
 * GenBubbles, which StartGame calls first. Taps reach AddToCurString, which checks the typed
 * prefix against the word, links correct bubbles with lines and lowers the remaining count when
 * the word is finished, while a wrong letter costs five seconds. Update finishes the level when
 * the count reaches zero and unfreezes bubble animations a second after each refill. Sounds rotate
 * through the object's AudioSources.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using UnityEngine.UI;

public class J4_2_Scene : Scene {

	[System.Serializable]
	public class AniSprite{
		public Sprite[] SpriteList;
	}

	[System.Serializable]
	public class LevelInfo{
		public int Type;		// Quiz masking mode: 0, 1 or 2
		public int Time;		// Time limit
		public string Icon0;	// Target string
		/// <summary>
		/// How many times the word must be spelled; it seeds both the counter's current and maximum
		/// value, and the level completes when the current value reaches zero.
		/// </summary>
		public int Num0;
	}
	[System.Serializable]
	public class UnitInfo{
		public LevelInfo[] LevelList;
	}

	public Sprite[] DigitalSpriteList;
	public GameObject PointObj;
	public GameObject DigitalObj;
	public Sprite[] LetterSpriteList;
	public GameObject WordObj;
	public GameObject LetterObj;
	public GameObject MinusTimeObj;

	public Sprite[] BubbleLetterList;

	public Sprite[] QuizSpriteList;			// Quiz Image 
	public AudioClip[] QuizSoundList;		// Quiz sound
	public string[] QuizStringList;			// Quiz String
	public AudioClip[] LetterSoundList;		// 26 sound of A ~ Z
	public GameObject[] CellList;			// Cells
	private AudioSource[] audios;           // Audio sources from GetComponents<AudioSource>()
	/// <summary>
	/// Next source to play: each Play*Sound method sets clip and volume on it, and PlaySound then
	/// advances it.
	/// </summary>
	private int CurAudioSourceIdx;

	public AudioClip DongSound;
	public AudioClip CoinSound;
	public AudioClip OhNoSound;
	public AudioClip CheersSound;
	public AudioClip LaserSound;
	public AudioClip BoomSound;
	public AudioClip OopsSound;

	public GameObject LineBarObj;

	public Sprite[] BKSpriteList;
	public Color[] ColorList;
	/// <summary>
	/// Last correctly tapped bubble; DrawLine starts the next line from it, and GenBubbles clears
	/// it so a new round starts without a line.
	/// </summary>
	private GameObject PreBubble;
	private GameObject LineBarGroup;

	public bool bTEST_LEVEL;
	public int TEST_LEVEL;
	public UnitInfo[] UnitList;
	private LevelInfo li;

	private GameObject Icon0;
	private GameObject Num0;
	private GameObject Icon1;
	private GameObject Num1;
	private GameObject ScoreNum;
	
	private GameObject DialogZone;

	/// <summary>
	/// Index of the level's word in QuizStringList; the same index picks its sprite in
	/// QuizSpriteList and its clip in QuizSoundList, so these arrays must stay in step.
	/// </summary>
	private int Icon0Idx;
	private int Icon1Idx;

	/// <summary>
	/// Letters tapped this round plus any spaces, brackets, dots or hyphens filled in after them;
	/// GenBubbles clears it.
	/// </summary>
	private string CurString = string.Empty;

	private GameObject Timer;
	private GameObject Timer_Shadow;

	private GameObject AnsStrObj;
	private GameObject QuizStrObj;

	private GameObject[] Hearts = new GameObject[5];
	/// <summary>
	/// Both the number of hearts left and the index just past the last visible heart.
	/// </summary>
	private int HeartCount = 5;

	private bool bDelayToResetCurString;
	private float BeginTime;

	private GameObject BrokenHeart;
	private GameObject CurTextObj;

	private GameObject Cracks;

	public int CorrectCellIdx;

	private GameObject CVD;

	private GameObject Bubbles;
	/// <summary>
	/// Set by GenBubbles; Update clears it once GenBubbleTime seconds have passed since
	/// BubbleBeginTime and then unfreezes the active bubbles' animators.
	/// </summary>
	private bool bGenBubbles;
	private float BubbleBeginTime;
	private float GenBubbleTime = 1f; 

	/// <summary>
	/// Set by GuessRight so the next GenBubbles draws a fresh masking of the word; a wrong guess
	/// keeps the current one.
	/// </summary>
	private bool bModifyQuiz;

	public override void Start () {
		base.Start();

		if (bTEST_LEVEL) {
			CurLevel = TEST_LEVEL;
		}
		else {
			CurLevel = PlayerPrefs.GetInt ("CurLevel", 0);
		}

		// Clamps a saved or test level beyond the table to the last level.
		if (CurLevel >= GetLevelCount()) {
			CurLevel = GetLevelCount() - 1;
		}
		print ("CurLevel = " + CurLevel);
		li = GetLevelInfo(CurLevel);


		// Shows the level's position within its unit, counting from 1: with units of 3 and 4
		// levels, CurLevel 5 shows 3.
		GameObject.Find("LevelNum").GetComponent<Text>().text = (GetLevelNum(CurLevel) + 1).ToString();

		for (int i = 0; i < 5; ++i) {
			Hearts[i] = GameObject.Find("Heart" + i);
		}
		BrokenHeart = GameObject.Find("BrokenHeart");
		
		Timer = GameObject.Find("Timer");
		Timer.GetComponent<Timer>().TimeCount = li.Time;
		Timer.GetComponent<Timer>().SetTime (li.Time);
		// A Time of zero or less hides and disables the timer, so the level has no time limit.
		Timer.GetComponent<Timer>().enabled = (li.Time > 0);
		Timer.GetComponent<Text>().enabled = (li.Time > 0);
	
		// If the word is not in QuizStringList the index is -1 and the sprite lookups below fail.
		Icon0Idx = GetQuizSpriteIdx (li.Icon0);

		Num0 = GameObject.Find("Num0");
		// 确定数量
		Num0.GetComponent<CoinNum>().CurCount = li.Num0;
		Num0.GetComponent<CoinNum>().MaxCount = li.Num0;

		GameObject.Find("Icon0").GetComponent<Image>().sprite = QuizSpriteList[Icon0Idx];

		GameObject MissionBoard = GameObject.Find("MissionBoard");
		ST_Util.FindDescendantObject(MissionBoard, "Mission_Icon0").GetComponent<SpriteRenderer>().sprite = GetQuizSprite(Icon0Idx);
		ST_Util.FindDescendantObject(MissionBoard, "Mission_Icon0_Shadow").GetComponent<SpriteRenderer>().sprite = GetQuizSprite(Icon0Idx);
		ST_Util.FindDescendantObject(MissionBoard, "Mission_Num0").GetComponent<Text>().text = li.Num0.ToString();
		ST_Util.FindDescendantObject(MissionBoard, "Mission_Num0_Shadow").GetComponent<Text>().text = li.Num0.ToString();

		ST_Util.FindDescendantObject(MissionBoard, "Mission_Timer").GetComponent<Timer>().SetTime (li.Time);
		ST_Util.FindDescendantObject(MissionBoard, "Mission_Timer_Shadow").GetComponent<Timer>().SetTime (li.Time);

		AnsStrObj = GameObject.Find("AnswerStr");
		AnsStrObj.GetComponent<Text>().text = li.Icon0;
		QuizStrObj = GameObject.Find("QuizStr");

		audios = GetComponents<AudioSource>();

		Cracks = GameObject.Find("Cell Cracks");

		CVD = GameObject.Find ("CVD");

		// 开始遍历字母球;
		Bubbles = GameObject.Find ("Bubbles");

		for(int i = 0; i < Bubbles.transform.childCount; ++i){
			// Animators start frozen; Update gives active bubbles a speed after each refill.
			Bubbles.transform.GetChild (i).GetComponent<Animator> ().speed = 0f;
		}

		DisableBubbleCollider ();

		// LineBar

		LineBarGroup = GameObject.Find ("LineBarGroup");
		// CurLevel % 3 picks one of three themes for line colour and background, so level 4 uses
		// entry 1; BKIdx returns the same index.
		LineBarObj.GetComponent<SpriteRenderer>().color = ColorList[CurLevel%3];

		// BK
		GameObject BK = GameObject.Find ("BK");
		BK.GetComponent<SpriteRenderer>().sprite = BKSpriteList[CurLevel % 3];
		for(int i = 0; i < 3; ++i){
			if(i != CurLevel % 3){
				ST_Util.FindDescendantObject(BK, "BK" + i).SetActive(false);
			}
		}
	}
	
	void Update () {
		// Escape is checked before the game-over return so the player can still leave to level
		// select after losing.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel("LevelSelect"); 
		}

		if (bGameOver) {
			return;
		}

		if (bGenBubbles && Time.time - BubbleBeginTime > GenBubbleTime) {
			bGenBubbles = false;

			// 在字母球出现的过程中, 字母球是不可按的, 动画开始播放后可以按
			for(int i = 0; i < Bubbles.transform.childCount; ++i){
				if(Bubbles.transform.GetChild(i).GetComponent<J4_2_Obj>().bActive){
					Bubbles.transform.GetChild (i).GetComponent<Animator> ().speed = Random.Range(0.75f,1.25f);
				}
			}
		}

		if (bLevelComplete) {
			return;
		}

		// GuessRight lowers this counter by one each time the word is completed; reaching zero
		// finishes the level.
		if (Num0.GetComponent<CoinNum>().CurCount == 0) {
			SetLevelComplete();
		}

	}
	
	public override void SetLevelComplete() {
		base.SetLevelComplete();

		GameObject Popup;
		// The last level shows the all-cleared popup instead of the level-complete one.
		if (CurLevel + 1 < GetLevelCount()) {
			Popup = GameObject.Find("LevelComplete");
		} else {
			Popup = GameObject.Find("AllLevelCleared");
		}
		Popup.GetComponent<Animation>().Play();


		PlayCheers();
	}

	public override void SetGameOver() {
		// Stops the timer at zero and sets bGameOver, which makes Update return early.
		Timer.GetComponent<Timer>().SetTime(0);

		bGameOver = true;
	}

	public override int GetLevelCount() {
		int res = 0;
		for (int i = 0; i < UnitList.Length; ++i) {
			res += UnitList [i].LevelList.Length;
		}
		return res;
	}

	/// <summary>
	/// Walks the units in order, subtracting each unit's size until the remaining index fits inside
	/// one.
	/// </summary>
	private int GetUnitNum(int Level) {
		int UnitNum = 0;
		for (UnitNum = 0; UnitNum < UnitList.Length; ++UnitNum) {
			if (UnitList [UnitNum].LevelList.Length > Level) {
				break;
			}
			Level -= UnitList [UnitNum].LevelList.Length;
		}
		return UnitNum;
	}

	/// <summary>
	/// Same walk as GetUnitNum but returns the index left inside the unit: units of 3 and 4 levels
	/// turn level 5 into 2.
	/// </summary>
	private int GetLevelNum(int Level) {
		int UnitNum = 0;
		for (UnitNum = 0; UnitNum < UnitList.Length; ++UnitNum) {
			if (UnitList [UnitNum].LevelList.Length > Level) {
				break;
			}
			Level -= UnitList [UnitNum].LevelList.Length;
		}
		return Level;
	}

	private LevelInfo GetLevelInfo(int Level) {
		int i = 0;
		for (i = 0; i < UnitList.Length; ++i) {
			if(UnitList[i].LevelList.Length > Level){
				return UnitList[i].LevelList[Level];
			}
			Level -= UnitList [i].LevelList.Length;
		}
		return UnitList [i].LevelList [0];
	}

	public string GetQuizString() {
		return li.Icon0;
	}

	public void PlayCheers() {
		GetComponent<DropPieces>().Play();
		PlayCheersSound ();
	}

	// Plays an audio from the list of audios of the scene
	private void PlaySound(bool bDelay = false, float DelayTime = 1.0f){
		// When sound is off nothing plays and the index does not advance, though callers have
		// already set the clip and volume.
		if (!bPlaySound) {
			return;
		}

		if (bDelay) {
			audios [CurAudioSourceIdx].PlayDelayed (DelayTime);
		} else {
			audios [CurAudioSourceIdx].Play ();
		}
		// Round robin: with three sources the calls use 0, 1, 2, 0, so up to three sounds can
		// overlap.
		CurAudioSourceIdx = (CurAudioSourceIdx + 1) % audios.Length;
	}

	public void PlayCoinSound(float volume = 1f){
		audios [CurAudioSourceIdx].volume = volume;
		audios [CurAudioSourceIdx].clip = CoinSound;
		PlaySound ();
	}

	public void PlayOhNoSound(float volume = 1f){
		audios [CurAudioSourceIdx].volume = volume;
		audios [CurAudioSourceIdx].clip = OhNoSound;
		PlaySound ();
	}

	public void PlayDongSound(float volume = 1f){
		audios [CurAudioSourceIdx].volume = volume;
		audios [CurAudioSourceIdx].clip = DongSound;
		PlaySound();
	}

	public void PlayCheersSound(float volume = 1f){
		audios [CurAudioSourceIdx].volume = volume;
		audios [CurAudioSourceIdx].clip = CheersSound;
		// Cheers wait the length of the word's clip, twice as long on Type 2 levels, so they
		// follow the word sound that GuessRight plays.
		float delayTime = QuizSoundList[Icon0Idx].length;
		if(li.Type == 2){
			delayTime *= 2f;
		}
		PlaySound(true, delayTime);
	}

	public void PlayLaserSound(float volume = 1f){
		audios [CurAudioSourceIdx].volume = volume;
		audios [CurAudioSourceIdx].clip = LaserSound;
		PlaySound();
	}

	public void PlayBoomSound(float volume = 1f){
		audios [CurAudioSourceIdx].volume = volume;
		audios [CurAudioSourceIdx].clip = BoomSound;
		PlaySound();
	}

	public void PlayOopsSound(float volume = 1f){
		audios [CurAudioSourceIdx].volume = volume;
		audios [CurAudioSourceIdx].clip = OopsSound;
		PlaySound();
	}

	public void PlayQuizSound(int QuizIdx, float volume = 1f){
		audios [CurAudioSourceIdx].volume = volume;
		audios [CurAudioSourceIdx].clip = QuizSoundList[QuizIdx];
		PlaySound();
	}

	public void PlayCurQuizSound(){
		PlayQuizSound (Icon0Idx);
	}

	public AudioClip GetQuizSound(int idx){
		return QuizSoundList [idx];
	}

	/// <summary>
	/// Returns the first exact, case-sensitive match, or -1.
	/// </summary>
	private int GetQuizSpriteIdx(string str) {
		for (int i = 0; i < QuizStringList.Length; ++i) {
			if(str == QuizStringList[i]) {
				return i;
			}
		}
		return -1;
	}

	private Sprite GetQuizSprite(int idx) {
		return QuizSpriteList [idx];
	}

	private Sprite GetQuizSprite(string str) {
		for (int i = 0; i < QuizStringList.Length; ++i) {
			if(str == QuizStringList[i]) {
				return QuizSpriteList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Unpauses, then masks the word and fills the bubbles for the first round.
	/// </summary>
	public override void StartGame() {
		bPause = false;

		ModifyQuizStringObj ();
		GenBubbles ();
	}

	public void GenBubbles() {
		// After a wrong guess the quiz text keeps its masking; after a right one it shows the full
		// word and is masked again here.
		if (bModifyQuiz) {
			ModifyQuizStringObj();

			bModifyQuiz = false;
		}

		// 先把原来的线都去除
		for (int i = 0; i < LineBarGroup.transform.childCount; ++i) {
			Destroy(LineBarGroup.transform.GetChild(i).gameObject);
		}
		PreBubble = null;

		// 再禁用所有字母球的物理模拟和子功能，后面在重新Enable
		Collider2D[] c = Bubbles.GetComponentsInChildren<Collider2D>();
		foreach(Collider2D co in c) {
			co.enabled = false;
		}

		// 全部失活
		J4_2_Obj[] o = Bubbles.GetComponentsInChildren<J4_2_Obj>();
		foreach(J4_2_Obj oo in o) {
			oo.bActive = false;
		}

		// 强制消失
		SpriteRenderer[] s = Bubbles.GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer ss in s) {
			ss.enabled = false;
		}

		// 对于所有球，颜色先还原，且播放裂开画面
		for(int i = 0; i < Bubbles.transform.childCount; ++i){
			// 更改颜色
			Bubbles.transform.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 216);
			Bubbles.transform.GetChild(i).GetChild(0).GetComponent<J4_2_Bubble>().bPicked = false;

			// 播放裂开
			Bubbles.transform.GetChild (i).GetComponent<Animator> ().speed = 0f;
			// Rewinds each bubble's Bubble state to its start; with speed 0 it holds there until
			// Update restarts it.
			Bubbles.transform.GetChild(i).GetComponent<Animator>().Play("Bubble", -1, 0f);
		}
		CVD.GetComponent<J4_2_CVD>().ChangeToBubbleSpriteList();

		// 开始将字符串更新到字母球
		// 方法：依次遍历字串中的任意一个字符，
		// 每次生成一个不冲突的随机球索引

		List<int> remainBubble = new List<int>();
		for(int i = 0; i < Bubbles.transform.childCount; ++i){
			remainBubble.Add(i);
		}

		// Uses the full word from QuizStringList, not the masked text shown to the player.
		string curstr = QuizStringList [Icon0Idx];
		// Spaces, brackets, dots and hyphens get no bubble. Such characters are added
		// automatically when the letter before them is typed.
		curstr = Regex.Replace(curstr, "[ ().-]+", string.Empty);

		for(int i = 0; i < curstr.Length; ++i){
			// Generate a random bubble
			int r = remainBubble[Random.Range(0, remainBubble.Count)];
			remainBubble.Remove (r);

			Bubbles.transform.GetChild(r).GetComponent<J4_2_Obj>().bActive = true;
			Bubbles.transform.GetChild(r).GetComponent<J4_2_Obj>().text = curstr[i].ToString();
			Bubbles.transform.GetChild(r).GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
			Bubbles.transform.GetChild(r).GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
			// The sprite is chosen by the letter's distance from 'a', so 'c' uses
			// BubbleLetterList[2]; the letters are expected in lower case.
			Bubbles.transform.GetChild(r).GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = BubbleLetterList[curstr[i] - 'a'];
			// Only bubbles that received a letter get their collider back, so empty bubbles cannot
			// be tapped.
			Bubbles.transform.GetChild(r).GetChild(0).GetComponent<Collider2D>().enabled = true;
		}

		CurString = string.Empty;
		BubbleBeginTime = Time.time;
		bGenBubbles = true;
	}

	public void DisableBubbleCollider() {
		for(int i = 0; i < Bubbles.transform.childCount; ++i){
			Bubbles.transform.GetChild (i).GetChild(0).GetComponent<Collider2D>().enabled = false;
		}
	}

	public int GetIcon0Idx() {
		return Icon0Idx;
	}

	public int GetIcon1Idx() {
		return Icon1Idx;
	}

	public void DecreaseIcon0(int n) {
		Num0.GetComponent<CoinNum>().Decrease(n, true);
	}

	public void DecreaseIcon1(int n) {
		Num1.GetComponent<CoinNum>().Decrease(n, true);
	}
	/// <summary>
	/// Zero changes nothing; a negative n is passed to Decrease as a positive amount.
	/// </summary>
	public void IncreaseScoreNum(int n) {
		if (n > 0)
			ScoreNum.GetComponent<CoinNum>().Increase (n);
		if (n < 0)
			ScoreNum.GetComponent<CoinNum>().Decrease (-n);
	}

	public void DecreaseTime(int n) {
		Timer.GetComponent<Timer>().Decrease (n);
	}
	public void DecreaseTime(int n, Vector3 pos) {
		Timer.GetComponent<Timer>().Decrease (n);

		GameObject MinusTime = Instantiate(MinusTimeObj);
		// The minus-time popup appears two units above the tapped bubble, keeping the prefab's own
		// z.
		MinusTime.transform.position = new Vector3(pos.x, pos.y + 2, MinusTime.transform.position.z);
		MinusTime.GetComponent<Animation>().Play();
	}

	public GameObject GenText(string str, Vector3 pos, Color c) {
		// Only Type 0 levels draw generated text in upper case.
		bool letterUpperCase = li.Type == 0;
		GameObject go = ST_Util.MakeWord (WordObj, LetterObj, str, LetterSpriteList, c, lowCaseOffset:0f, blankOffset:0f, letterUpperCase:letterUpperCase);
		go.transform.position = new Vector3 (pos.x, pos.y, go.transform.position.z);

		return go;
	}

	public int GetLevelType() {
		return li.Type;
	}

	private void GuessWrong() {
		print ("Guess Wrong");
		
		PlayOhNoSound();
		ShowSadCVD();
		// Turning off every bubble collider blocks further taps until GenBubbles re-enables the
		// ones with letters.
		DisableBubbleCollider ();
		
		// 新泡泡的生成需要等待一定时间，这个延时的方式主要是为了不卡
		GameObject.Find ("DelayObjForGenBubbles").GetComponent<Animation>().Play();
	}

	private void GuessRight() {
		print ("Guess Right");

		bModifyQuiz = true;
		
		PlayQuizSound(Icon0Idx);
		ShowHappyCVD();
		DecreaseIcon0(1);
		
		// 新泡泡的生成需要等待一定时间，这个延时的方式主要是为了不卡
		GameObject.Find ("DelayObjForGenBubbles").GetComponent<Animation>().Play();

		// 遍历所有的线，都显示
		Animation[] anis = LineBarGroup.GetComponentsInChildren<Animation>();
		foreach(Animation a in anis) {
			a.Play();
		}
		
		// Shows the whole word unmasked until the next GenBubbles masks it again.
		QuizStrObj.GetComponent<Text>().text = QuizStringList[Icon0Idx];
		QuizStrObj.GetComponent<Animation>().Play();
	}

	public void AddToCurString(string s, GameObject Bubble) {
		string QuizString = QuizStringList [Icon0Idx];

		CurString += s;
		// Compares the typed text with the start of the word of the same length; a mismatch at any
		// letter is a wrong guess, and CurString keeps the wrong letter until GenBubbles clears
		// it.
		if (QuizString.Substring (0, CurString.Length) != CurString) {
			GuessWrong();
			
			DecreaseTime(5, Bubble.transform.position);
		}
		else {
			// The first correct bubble only records itself; lines start from the second.
			DrawLine(Bubble);

			// Spaces, brackets, dots and hyphens have no bubble: each one that comes next is added by
			// itself, before the word is checked, so a word may also end with one.
			while(CurString.Length < QuizString.Length && " ().-".IndexOf(QuizString[CurString.Length]) >= 0){
				// For "ice cream", tapping "e" makes CurString "ice", and this loop adds the
				// space, giving "ice ".
				CurString += QuizString[CurString.Length];
			}

			// Only an exact match of the whole word, separators included, completes it.
			if (CurString == QuizString) {
				GuessRight();
			}
		}

		print ("CurString = " + CurString);
	}

	// 播放单词的时候，也需要播放声音，需要向外提供播放字母声音的接口
	private void PlayLetterSound(int Idx, float volume = 1.0f){
		// Only indices 0 to 25 map to LetterSoundList; anything else plays nothing.
		if (Idx < 0 || Idx > 25) {
			return;
		}

		audios [CurAudioSourceIdx].volume = volume;
		audios [CurAudioSourceIdx].clip = LetterSoundList [Idx];
		PlaySound();
	}

	public void DecreaseHeart() {
		// Decrements before indexing, so with five hearts the first call hides Heart4 and the
		// fifth hides Heart0 and ends the game.
		HeartCount--;
		Hearts [HeartCount].GetComponent<Image>().enabled = false;
		DestroyObject (Hearts[HeartCount].transform.GetChild(0).gameObject);

		if (HeartCount <= 0) {
			GameObject GameOverText = GameObject.Find ("GameOver");
			if(GameOverText){
				GameOverText.GetComponent<Animation>().Play(); 
			}


			SetGameOver ();
		}
	}

	public void PlayBrokenHeart(Vector3 pos) {
		// The broken-heart animation is placed one unit right of and two units below the given
		// point.
		pos.x += 1;
		pos.y -= 2;

		BrokenHeart.transform.position = pos;
		BrokenHeart.GetComponent<Animation>().Play();
	}

	public int BKIdx() {
		return CurLevel % 3;
	}

	public string GetCurString() {
		return CurString;
	}

	public void ShowCracks(Vector3 pos) {
		Cracks.transform.position = pos;
		Cracks.GetComponent<Animation>().Play();
	}

	/// <summary>
	/// Returns the text before the first space, or the first half rounded down when there is none:
	/// "bread" gives "br".
	/// </summary>
	private string GetCorrectPreviousHalfString() {
		string QuizString = QuizStringList [Icon0Idx];
		int SpaceIdx = QuizString.IndexOf (" ");
		if (SpaceIdx == -1) {
			QuizString = QuizString.Substring(0, QuizString.Length / 2);
		}
		else {
			QuizString = QuizString.Substring(0, SpaceIdx);
		}

		return QuizString;
	}

	public void ShowSadCVD() {
		CVD.GetComponent<J4_2_CVD>().ChangeToSadSpriteList();
	}

	public void ShowHappyCVD() {
		CVD.GetComponent<J4_2_CVD>().ChangeToHappySpriteList();
	}

	private void ModifyQuizStringObj() {
		string curstr = QuizStringList [Icon0Idx];

		StringBuilder sb = new StringBuilder(curstr);

		// 类型一
		// 如果包含空格，随机隐去空格前或空格后的部分，
		// 否则随机隐去左半部分或右半部分
		if (li.Type == 0) {
			// Masks one side: for "ice cream" the first part gives "___ cream" and the second "ice
			// _____"; without a space the halves split at Length / 2.
			int SpaceIdx = curstr.IndexOf (" ");
			bool bMaskFirstPart = Random.Range(0, 2) == 0;
			int BeginIdx = 0;
			int MaskLength = curstr.Length;
			if(SpaceIdx == -1) {
				if(bMaskFirstPart) {
					BeginIdx = 0;
					MaskLength = curstr.Length / 2;
				}
				else {
					BeginIdx = curstr.Length / 2;
					// For example, with 7 letters it masks four characters from 3.
					MaskLength = curstr.Length - curstr.Length / 2;
				}
			}
			else {
				if(bMaskFirstPart) {
					BeginIdx = 0;
					MaskLength = SpaceIdx;
				}
				else {
					BeginIdx = SpaceIdx + 1;
					MaskLength = curstr.Length - (SpaceIdx + 1);
				}
			}

			for(int i = BeginIdx; i < BeginIdx + MaskLength; ++i){
				sb[i] = '_';
			}
		}

		// 类型二：随机抽取2/3的字母，若为空格则不替换
		if (li.Type == 1) {
			string TmpStr = curstr;
		    TmpStr = TmpStr.Replace(" ", string.Empty);
			TmpStr = TmpStr.Replace("-", string.Empty);
			// n is two thirds, rounded down, of the letters without spaces or hyphens, so "apple"
			// gives 3; picks come from every index without repeats, and a pick landing on a space
			// is used up without masking, so fewer than n may be hidden.
			int n = TmpStr.Length * 2 / 3;
			List<int> RemainCharIdxList = new List<int>();
			for(int i = 0; i < curstr.Length; ++i){
				RemainCharIdxList.Add(i);
			}
			for(int i = 0; i < n; ++i){
				int Idx = RemainCharIdxList[Random.Range(0, RemainCharIdxList.Count)];
				if(sb[Idx] != ' '){
					sb[Idx] = '_';
				}
				RemainCharIdxList.Remove(Idx);
			}
		}

		// 类型三：隐去所有字母，空格保留
		if (li.Type == 2) {
			// Every character except spaces becomes '_', hyphens and dots included.
			for(int i = 0; i < curstr.Length; ++i){
				if(sb[i] != ' '){
					sb[i] = '_';
				}
			}
		}

		curstr = sb.ToString ();
		print ("QuizString = " + curstr);
		
		// 修改QuizString
		QuizStrObj.GetComponent<Text>().text = curstr;
	}

	public void DrawLine(GameObject Bubble) {
		if (PreBubble == null) {
			PreBubble = Bubble; 
			return;
		}


		GameObject Line = Instantiate(LineBarObj);
		Line.transform.position = PreBubble.transform.position;
		// The line starts at the previous bubble and is stretched along x to the distance between
		// the two bubbles.
		float Dist = Vector3.Distance(PreBubble.transform.position, Bubble.transform.position);
		Vector3 Scale = Line.transform.localScale;
		Scale.x = Dist;
		Line.transform.localScale = Scale;
		

		// Acos of dx / Dist gives 0 to 180 degrees, and the sign comes from whether the new bubble
		// is lower: for dx 3 and dy -4, Dist is 5 and acos(0.6) is about 53.13 degrees, giving
		// -53.13.
		float ang = Mathf.Acos ((Bubble.transform.position.x - PreBubble.transform.position.x) / Dist) * 180 / Mathf.PI;
		if (Bubble.transform.position.y < PreBubble.transform.position.y) {
			ang = -ang;
		}

		// Only z is replaced; x and y come from the previous bubble's rotation.
		Vector3 PreEuler = PreBubble.transform.eulerAngles;
		PreEuler.z = ang;
		Line.transform.eulerAngles = PreEuler;
		
		// Set Parent
		Line.transform.SetParent (LineBarGroup.transform);

		PreBubble = Bubble;
	}

}
