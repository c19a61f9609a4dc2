/*
 * Runs one level of a word-search game. Start picks the level from the unit tables, sets the
 * timers and background, and builds the list of words to find. StartGame lays out those words,
 * builds a 9 by 12 letter grid and hides one answer in it. Each letter picked goes through
 * AddToCurString, which checks CurString against AnsString as a prefix: a mismatch counts as
 * wrong, and a full match strikes the word and lowers QuizCount. Update completes the level when
 * QuizCount reaches zero. Sounds rotate through the object's AudioSources so that several can
 * overlap.
 */
using UnityEngine;
using System.Collections.Generic;


public class J4_1_Scene : Scene
{
	public Sprite[] DigitalSpriteList;
	public GameObject PointObj;
	public GameObject DigitalObj;
	public Sprite[] LetterSpriteList;
	public GameObject WordObj;
	public GameObject LetterObj;
	public Sprite[] QuizSpriteList;
	public AudioClip[] QuizSoundList;
	public string[] QuizStringList;
	public AudioClip[] LetterSoundList;
	/// <summary>
	/// Quiz sprite and sound index for each level word, in the level's Icons order; position i
	/// lines up with WordList[i] and with the values held in CurWordIdxList.
	/// </summary>
	public List<int> CurQuizIdxList;
	/// <summary>
	/// Positions in CurQuizIdxList and WordList of words not yet asked; GenQuiz removes each one it
	/// picks, so no word repeats.
	/// </summary>
	List<int> CurWordIdxList = new List<int>();	
	private int CurQuizIdx;
	private int CurWordIdx;
	public Sprite[] QuizLetterList;
	public List<GameObject> WordList = new List<GameObject>();
	GameObject MissionBoard;
	public GameObject CellObj;
	public Vector3 CellInitPos;
	public Vector2 CellOffset;	
	GameObject CellGroup;

	GameObject Finger;
	public string CurString = string.Empty;
	public GameObject StrokeObj;
	public GameObject DelayObj;
	public GameObject[] BKlist;
	int BKIdx;

	/// <summary>
	/// Sound sources on this object, used in turn by PlaySound; CurAudioSourceIdx is the next one
	/// to load and play.
	/// </summary>
	AudioSource[] audios;
	int CurAudioSourceIdx;

	public AudioClip DongSound;
	public AudioClip CoinSound;
	public AudioClip OhNoSound;
	public AudioClip CheersSound;
	public AudioClip LaserSound;
	public AudioClip BoomSound;
	public AudioClip OopsSound;

	// for test
	public bool bTEST_LEVEL;	
	public int TEST_LEVEL;

	// for level select
	[System.Serializable]
	public class LevelInfo{	
		public int Time;
		public string[] Icons;
	}
	[System.Serializable]
	public class UnitInfo{	
		public LevelInfo[] LevelList;
	}
	public UnitInfo[] UnitList;
	/// <summary>
	/// Settings of the current level, read once in Start.
	/// </summary>
	LevelInfo li;

	GameObject Timer;

	public string AnsString;
	string QuizString;
	public bool bPickable;

	float BeginTime;

	/// <summary>
	/// Words still to be found; Update completes the level when this reaches zero.
	/// </summary>
	int QuizCount;
	GameObject CVD;

	public override void Start ()
	{
		base.Start();

		if (bTEST_LEVEL) {
			CurLevel = TEST_LEVEL;
		}
		else{
			CurLevel = PlayerPrefs.GetInt("CurLevel", 0);		
		}

		// Clamps a stored level past the end to the last one, e.g. 12 levels and a saved 15 gives
		// 11.
		if (CurLevel >= GetLevelCount()) {
			CurLevel = GetLevelCount() - 1;
		}
		print("CurLevel = " + CurLevel);
		
		li = GetLevelInfo(CurLevel);
		
		GameObject.Find("Level").GetComponent<UnityEngine.UI.Text>().text = "Level "
			+ (GetLevelNum(CurLevel) + 1).ToString();
		
		Timer = GameObject.Find("Timer");
		Timer.GetComponent<Timer>().TimeCount = li.Time;
		Timer.GetComponent<Timer>().SetTime(li.Time);

		// Builds the two parallel lists in Icons order; an icon name with no match in
		// QuizStringList adds -1.
		for (int i = 0; i < li.Icons.Length; i++) {
			int iconIdx = GetQuizSpriteIdx(li.Icons[i]);
			CurQuizIdxList.Add(iconIdx);
			CurWordIdxList.Add(i);
		}
		QuizCount = li.Icons.Length;
		
		MissionBoard = GameObject.Find("MissionBoard");
		ST_Util.FindDescendantObject(MissionBoard,"Mission_Timer").GetComponent<Timer>().SetTime(li.Time);
		
		audios = GetComponents<AudioSource>();	
		
		// Backgrounds cycle with the level: with 3 backgrounds, level 7 keeps BKlist[1] and hides
		// the rest.
		BKIdx = CurLevel % BKlist.Length;
		for (int i = 0; i < BKlist.Length; i++) {
			if (i != BKIdx) {
				BKlist[i].SetActive(false);
			}
		}		

		CVD = GameObject.Find("CVD");
		CellGroup = GameObject.Find("CellGroup");
		Finger = GameObject.Find("Finger");
		DelayObj = GameObject.Find("DelayObj");
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.LoadLevel("LevelSelect");
		}

		if (bGameOver) {
			return;
		}	

		if (bLevelComplete) {
			return;
		}

		if (QuizCount == 0) {
			SetLevelComplete();
		}	
	}

	public override void SetLevelComplete()
	{
		base.SetLevelComplete();
		
		GameObject obj;
		// The last level overall plays the all-cleared animation instead of the normal one.
		if (CurLevel + 1 < GetLevelCount()) {
			obj = GameObject.Find("LevelComplete");
		}
		else{
			obj = GameObject.Find("AllLevelCleared");
		}
		obj.GetComponent<Animation>().Play();


		PlayCheers();
	}

	public override void SetGameOver()
	{
		Timer.GetComponent<Timer>().SetTime(0);
		bGameOver = true;
	}
	
	public override int GetLevelCount()
	{
		int Count = 0;
		for (int i = 0; i < UnitList.Length; i++) {
			Count += UnitList[i].LevelList.Length;	
		}
		return Count;
	}
	
	/// <summary>
	/// Walks the units, subtracting each unit's level count until the remainder fits; with units of
	/// 3 and 4 levels, level 5 gives unit 1.
	/// </summary>
	int GetUnitNum(int Level)
	{
		int UnitNum = 0;
		for (UnitNum = 0; UnitNum < UnitList.Length; UnitNum++) {
			if (UnitList[UnitNum].LevelList.Length > Level)	{
				break;
			}
			else{
				Level -= UnitList[UnitNum].LevelList.Length;
			}
		}	
		
		return UnitNum;
	}
	
	/// <summary>
	/// Same walk as GetUnitNum, but returns the level within its unit: level 5 with units of 3 and
	/// 4 gives 2, shown as "Level 3".
	/// </summary>
	int GetLevelNum(int Level)
	{
		int UnitNum = 0;
		for (UnitNum = 0; UnitNum < UnitList.Length; UnitNum++) {
			if (UnitList[UnitNum].LevelList.Length > Level)	{
				break;
			}
			else{
				Level -= UnitList[UnitNum].LevelList.Length;
			}
		}	
		
		return Level;
	}

	
	
	/// <summary>
	/// Same walk again, returning the LevelInfo for a global level index.
	/// </summary>
	LevelInfo GetLevelInfo(int Level)
	{
		int UnitNum = 0;
		for (UnitNum = 0; UnitNum < UnitList.Length; UnitNum++) {
			if (UnitList[UnitNum].LevelList.Length > Level)	{
				break;
			}
			else{
				Level -= UnitList[UnitNum].LevelList.Length;
			}
		}		
		
		if (UnitNum == UnitList.Length) {
			return UnitList[UnitNum].LevelList[0];		
		}
		else{
			return UnitList[UnitNum].LevelList[Level];
		}
	}
	
	public string GetQuizString(int idx)
	{
		return QuizStringList[idx];
	}

	public void PlayCheers()
	{
		GetComponent<DropPieces>().Play();
		PlayCheersSound(1.0f);
	}

	/// <summary>
	/// Plays whatever clip the caller loaded into the current source, then moves to the next source
	/// so a following sound doesn't cut this one off; when bPlaySound is false nothing plays and
	/// the index stays put.
	/// </summary>
	void PlaySound(bool bDelay = false, float DelayTime = 1.0f)
	{
		if (!bPlaySound) {
			return;
		}

		if (bDelay) {
			audios[CurAudioSourceIdx].PlayDelayed(DelayTime);		
		}
		else {
			audios[CurAudioSourceIdx].Play();		
		}
		CurAudioSourceIdx = (CurAudioSourceIdx + 1)% audios.Length;
	}
	
	public void PlayCoinSound(float volume = 1.0f)
	{
		audios[CurAudioSourceIdx].volume = volume;
		audios[CurAudioSourceIdx].clip = CoinSound;
		PlaySound();	
	}

	public void PlayOhNoSound(float volume = 1.0f)
	{
		audios[CurAudioSourceIdx].volume = volume;
		audios[CurAudioSourceIdx].clip = OhNoSound;
		PlaySound();
	}
	
	public void PlayDongSound(float volume = 1.0f)
	{
		audios[CurAudioSourceIdx].volume = volume;
		audios[CurAudioSourceIdx].clip = DongSound;
		PlaySound();
	}

	
	public void PlayCheersSound(float volume = 1.0f)
	{
		audios[CurAudioSourceIdx].volume = volume;
		audios[CurAudioSourceIdx].clip = CheersSound;

		// Cheers are delayed by the length of the current word's sound, so they start after it.
		float DelayTime = QuizSoundList[CurQuizIdx].length;
		PlaySound(true, DelayTime);
	}

	public void PlayLaserSound(float volume = 1.0f)
	{
		audios[CurAudioSourceIdx].volume = volume;
		audios[CurAudioSourceIdx].clip = LaserSound;
		PlaySound();
	}
	
	public void PlayBoomSound(float volume = 1.0f)
	{
		audios[CurAudioSourceIdx].volume = volume;
		audios[CurAudioSourceIdx].clip = BoomSound;
		PlaySound();
	}

	public void PlayOopsSound(float volume = 1.0f)
	{
		audios[CurAudioSourceIdx].volume = volume;
		audios[CurAudioSourceIdx].clip = OopsSound;
		PlaySound();
	}

	public void PlayQuizSound(int QuizIdx, float volume = 1.0f)
	{
		audios[CurAudioSourceIdx].volume = volume;
		audios[CurAudioSourceIdx].clip = QuizSoundList[QuizIdx];
		PlaySound();
	}

	public AudioClip GetQuizSound(int idx)
	{
		return QuizSoundList[idx];
	}

	/// <summary>
	/// Linear search that returns -1 when no entry matches.
	/// </summary>
	int GetQuizSpriteIdx(string str)
	{
		for (int i = 0; i < QuizStringList.Length; i++) {
			if (str == QuizStringList[i])
				return i;
		}
		return -1;
	}	

	Sprite GetQuizSprite(int idx)
	{
		return QuizSpriteList[idx];
	}

	Sprite GetQuizSprite(string str)
	{
		for (int i = 0; i < QuizStringList.Length; i++) {
			if (str == QuizStringList[i])
				return QuizSpriteList[i];
		}
		return null;
	}
	
	public override void StartGame ()
	{
		bPause = false;

		FillWordArea();
		CreateCells();
		GenQuiz();
	}

	
	public void DecreaseTime(int n)
	{
		Timer.GetComponent<Timer>().Decrease(n);
	}

	void PlayLetterSound(int Idx, float volume = 1.0f)
	{
		// Indices outside 0..25, the range A to Z, are ignored.
		if (Idx < 0 || Idx > 25) {
			return;		
		}

		audios[CurAudioSourceIdx].volume = volume;
		audios[CurAudioSourceIdx].clip = LetterSoundList[Idx];
		PlaySound();
	}

	/// <summary>
	/// Builds 9 rows by 12 columns, added row by row, so a cell's child index is row*12 + column;
	/// GenQuiz depends on that order.
	/// </summary>
	void CreateCells()
	{
		for (int i = 0; i < 9; i++) {
			for (int j = 0; j < 12; j++) {
				GameObject cell = Instantiate(CellObj);	
				Vector3 Pos = CellInitPos;
				Pos.x += CellOffset.x*j;
				Pos.y -= CellOffset.y*i;
				cell.transform.position = Pos;
				
				cell.transform.SetParent(CellGroup.transform);
			}
		}
	}

	public void GenQuiz()
	{
		if (QuizCount <= 0) {
			return;
		}

		CurString = string.Empty;

		// Every cell first gets the dim colour and a random letter; the answer then overwrites a
		// straight run of cells.
		for(int i = 0; i < CellGroup.transform.childCount; i++){
			GameObject cell = CellGroup.transform.GetChild(i).gameObject;
			cell.GetComponent<SpriteRenderer>().color = new Color32(255,255,255,160);
			
			int Letteridx = Random.Range(0, 26);
			ModifyLetter(cell, Letteridx);
		}
	
		// get word
		CurWordIdx = CurWordIdxList[Random.Range(0, CurWordIdxList.Count)];
		// Removing the pick keeps a word from being asked twice in one level.
		CurWordIdxList.Remove(CurWordIdx);
		print("CurWordIdx = " + CurWordIdx);
		
		// get quiz
		CurQuizIdx = CurQuizIdxList[CurWordIdx];
		print("CurQuizIdx = " + CurQuizIdx);
		
		// The answer is upper case with spaces stripped, e.g. "ICE CREAM" becomes "ICECREAM", so
		// it matches the single letters in the cells.
		AnsString = QuizStringList[CurQuizIdx].ToUpper();
		print("AnsString = " + AnsString);
		AnsString = AnsString.Replace(" ", string.Empty);
		



		bool bRow = Random.Range(0,2) == 0;
		// A column holds only 9 cells, so a longer answer has to go in a row.
		if (AnsString.Length > 9) {
			bRow = true;
		}
		
		print("bRow = " + bRow);
		// decide word direction
		if (bRow) { // row
			int RandRow = Random.Range(0,9);
			int RandStartIdxInRow = Random.Range(0, 12 - AnsString.Length);
			// Row placement: row 2 with start 3 gives cell 27, and the letters fill 27, 28 and on
			// along that row.
			int StartCellIdx = RandRow*12 + RandStartIdxInRow;
			print("StartCellIdx = " + StartCellIdx);
			for(int i = 0; i < AnsString.Length; i++){
				GameObject cell = CellGroup.transform.GetChild(StartCellIdx + i).gameObject;
				// Maps 'A' to 0 up to 'Z' to 25, the index into LetterSpriteList.
				int Letteridx = AnsString[i] - 'A';
				ModifyLetter(cell, Letteridx);
			}
		}
		else{ // column
			int RandColumn = Random.Range(0,12);
			int RandStartIdxInColumn = Random.Range(0, 9 - AnsString.Length);
			// Column placement: start row 1 in column 5 gives cell 17, and each next letter is 12
			// cells, one row, further on.
			int StartCellIdx = RandStartIdxInColumn*12 + RandColumn;
			print("StartCellIdx = " + StartCellIdx);
			for(int i = 0; i < AnsString.Length; i++){
				GameObject cell = CellGroup.transform.GetChild(StartCellIdx + i*12).gameObject;
				int Letteridx = AnsString[i] - 'A';
				ModifyLetter(cell, Letteridx);
			}
		}

		bPickable = true;
	}

	/// <summary>
	/// Sets the cell's J4_1_Obj letter data and its shown sprite together, so the two stay in step.
	/// </summary>
	void ModifyLetter(GameObject Cell, int LetterIdx)
	{
		GameObject Letter = ST_Util.FindDescendantObject(Cell, "Letter");
		
		Cell.GetComponent<J4_1_Obj>().LetterIdx = LetterIdx;
		
		Letter.GetComponent<SpriteRenderer>().sprite = LetterSpriteList[LetterIdx];
		
		Cell.GetComponent<J4_1_Obj>().text = ((char)('A' + LetterIdx)).ToString();
		
		float CellHeight = Cell.GetComponent<SpriteRenderer>().bounds.size.y;
		float LetterHeight = Letter.GetComponent<SpriteRenderer>().bounds.size.y;
		Vector3 scale = Letter.transform.localScale;
		// Scales the letter to 80% of the cell height: a cell of 1.0 and a letter of 0.5 at scale
		// 1 give 1.6, and scale.x is used for both axes.
		float LetterScale = CellHeight*0.8f/LetterHeight*scale.x;
		Letter.transform.localScale = new Vector3(LetterScale, LetterScale, 1);
		
		float LetterWidth = Letter.GetComponent<SpriteRenderer>().bounds.size.x;
		Vector3 pos = Letter.transform.localPosition;
		// Shifts the letter left by half its rendered width to centre it in the cell.
		pos.x = -LetterWidth/2;
		Letter.transform.localPosition = pos;	
	}
	
	public string GetCurString()
	{
		return CurString;
	}

	public bool AddToCurString(string s)
	{
		CurString += s;
		print ("CurString = " + CurString);

		// Each new letter must keep CurString a prefix of AnsString, so the first wrong letter
		// fails at once; clearing bMouseDown then ends the drag.
		if (CurString != AnsString.Substring(0, CurString.Length)) {
			GuessWrong();
			Finger.GetComponent<Finger>().bMouseDown = false;
		}
		else if (CurString == AnsString) {
			GuessRight();
			Finger.GetComponent<Finger>().bMouseDown = false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Final check of the whole selection; an empty selection is ignored rather than counted as
	/// wrong.
	/// </summary>
	public void CheckString()
	{
		if (CurString == string.Empty) {
			return;
		}

		if (CurString == AnsString) {
			GuessRight();
		}
		else{
			GuessWrong();
		}
	}

	void GuessRight()
	{
		bPickable = false;

		print ("Right");

		// QuizCount is private and drops only here; Update watches it for level completion.
		QuizCount--;
		print("QuizCount = " + QuizCount);		
		CurString = string.Empty;
		
		GameObject Stroke = Instantiate(StrokeObj);
		// WordList shares the CurWordIdx indexing because FillWordArea adds words in
		// CurQuizIdxList order.
		Stroke.transform.position = WordList[CurWordIdx].transform.position;
		
		// The stroke is stretched to 1.2 times the word's width: for a word 2.0 wide and a stroke
		// sprite 1.0 wide, the x scale is multiplied by 2.4.
		float StrokeScaleWidth = ST_Util.GetMaxBounds(WordList[CurWordIdx]).size.x*1.2f;
		float OriStrokeWidth = Stroke.GetComponent<SpriteRenderer>().bounds.size.x;
		float s = StrokeScaleWidth/OriStrokeWidth;
		Vector3 scale = Stroke.transform.localScale;
		scale.x = scale.x*s;
		Stroke.transform.localScale = scale;
		
		PlayQuizSound(CurQuizIdx, 1.0f);
		// Animator speed 1/length stretches the delay clip by the word sound's length, so a longer
		// sound waits longer.
		DelayObj.GetComponent<Animator>().speed = 1.0f / QuizSoundList[CurQuizIdx].length;
		DelayObj.GetComponent<Animator>().Play("DelayObj");
		
		CVD.GetComponent<J4_1_CVD>().ChangeToHappySpriteList();
	}
	
	void GuessWrong()
	{
		bPickable = false;

		print("Wrong");
		CurString = string.Empty;
		
		PlayOhNoSound(1.0f);
		CVD.GetComponent<J4_1_CVD>().ChangeToSadSpriteList();
		// Bubbles burst only if an object named BubbleSpawner3 exists in the scene.
		GameObject BubbleSpawner3 = GameObject.Find("BubbleSpawner3");
		if (BubbleSpawner3) {
			BubbleSpawner3.GetComponent<BubbleSpawner>().OneShot();
		}	
	}	

	public void ResetHighlightCells()
	{
		for(int i = 0; i < CellGroup.transform.childCount; i++){
			GameObject cell = CellGroup.transform.GetChild(i).gameObject;
			// Uses the same dim colour GenQuiz applies, which clears any highlight.
			cell.GetComponent<SpriteRenderer>().color = new Color32(255,255,255,160);
		}
	}

	void FillWordArea()
	{
		// The word area spans x -3.5..9 and y -7.75..-5 and is split into a 3 by 3 grid of cells
		// about 4.17 wide and 0.92 tall.
		float Left = -3.5f;
		float Right = 9;
		float Up = -5;
		float Down = -7.75f;
		
		float h = (Up - Down)/3;
		float w = (Right - Left)/3;
		
		float SmallestScale = 1.0f;
		for(int i = 0; i < CurQuizIdxList.Count; i++){
			string text = GetQuizString(CurQuizIdxList[i]).ToUpper();
			GameObject word = ST_Util.MakeWord(WordObj,LetterObj,text,LetterSpriteList,Color.white);
			
			word.AddComponent<Word>();
			word.GetComponent<Word>().text = text;
			
			word.name = text;
			
			Bounds b = ST_Util.GetRenderBounds(word);
			float CellRatio = w/h;
			float WordRatio = b.size.x/b.size.y;
			float scale = 1.0f;
			// Fits each word by its limiting side: a word 6 by 1 is wider than the cell ratio of
			// about 4.5, so its scale is 4.17/6 ≈ 0.69, and the 0.9 margin brings it to ≈ 0.63.
			if (WordRatio > CellRatio) {
				scale = w/b.size.x;
			}else{
				scale = h/b.size.y;
			}
			scale *= 0.9f;
			if (scale < SmallestScale) {
				SmallestScale = scale;
			}
			word.transform.localScale = new Vector3(scale,scale,1);
			WordList.Add(word);
		}
		
		// All words then share the smallest scale, capped at 1, so letter sizes match across the
		// board.
		for(int i = 0; i < WordList.Count; i++){
			WordList[i].transform.localScale = new Vector3(SmallestScale,SmallestScale,1);
		}
		
		List<GameObject> RemainWords = new List<GameObject>();
		for(int i = 0; i < WordList.Count; i++){
			RemainWords.Add(WordList[i]);
		}
		
		// Each of the nine slots takes a random remaining word, which shuffles the layout; slots
		// past the last word stay empty.
		for(int j = 0; j < 3; j++){
			for(int i = 0; i < 3 && RemainWords.Count > 0; i++){
				int rand = Random.Range(0,RemainWords.Count);
				print("idx = " + rand);
				GameObject t = RemainWords[rand];
				// Slot (0,0) is centred at about (-1.42, -5.46); each slot to the right adds w and
				// each one down subtracts h.
				t.transform.position = new Vector3(Left + w/2 + i*w, Up - h/2 - j*h, 0);
				RemainWords.RemoveAt(rand);
				
			}
		}
	}
	
}
