using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class J4_3_Scene : Scene {
	public Sprite[] DigitalSpriteList;
	public GameObject PointObj;
	public GameObject DigitalObj;

	/// <summary>
	/// Sprites used by MakeWord. Indices 0 to 25 are upper-case letters, 26 to 51 are lower-case
	/// letters, and 52 to 58 are space, hyphen, apostrophe, question mark, dot, comma and
	/// underscore.
	/// </summary>
	[HideInInspector]
	public Sprite[] LetterSpriteList;
	public GameObject WordObj;
	public GameObject LetterObj;

	/// <summary>
	/// Indexed by letter minus 'a' (0 to 25); GenBalls copies each sprite's name into the ball's
	/// text, so a ball's text matches the letter it shows.
	/// </summary>
	public Sprite[] BallLetterList;
	public Sprite[] BallSpriteList;

	/// <summary>
	/// QuizSpriteList, QuizSoundList and QuizStringList are parallel: an index found by searching
	/// QuizStringList is used directly in the other two.
	/// </summary>
	public Sprite[] QuizSpriteList;
	public AudioClip[] QuizSoundList;
	public string[] QuizStringList;

	/// <summary>
	/// Indexed 0 to 25 by PlayLetterSound, which ignores any index outside that range.
	/// </summary>
	public AudioClip[] LetterSoundList;

	/// <summary>
	/// Start adds Icon0's quiz index, and Icon1's as well when the level has a second word.
	/// </summary>
	public List<int> CurQuizIdxList;
	public List<int> CurFakeIdxList;

	public Sprite[] BKSpriteList;
	public Sprite[] SkySpriteList;

	/// <summary>
	/// Sounds rotate through these sources in turn, so a new clip does not cut off one still
	/// playing on the previous source.
	/// </summary>
	AudioSource[] audios;
	int CurAudioSourceIdx;

	public AudioClip DongSound, CoinSound, OhNoSound;
	public AudioClip CheersSound, FallingSound, JumpSound, OopsSound, BoomSound;

	/// <summary>
	/// When set, Start uses TEST_LEVEL instead of the level saved under the "CurLevel" key.
	/// </summary>
	public bool bTEST_LEVEL;
	public int TEST_LEVEL;

	/// <summary>
	/// Per level: Type 0 masks one half of the word, Type 1 masks about two thirds of its
	/// characters, and Type 2 masks every non-space character. Num1 of 0 means the level uses only
	/// one word.
	/// </summary>
	[System.Serializable]
	public class LevelInfo {
		public int Type; //0: half, 1: 1/3, 2: full
		/// <summary>
		/// Given to both the HUD timer and the mission board timer; StartGame also sets the spider
		/// animation speed to 1/Time.
		/// </summary>
		public int Time;
		/// <summary>
		/// Must equal an entry of QuizStringList, because it is resolved to a quiz index by string
		/// comparison.
		/// </summary>
		public string Icon0;
		public int Num0;
		public string Icon1;
		public int Num1;
	};
	[System.Serializable]
	public class UnitInfo {
		public LevelInfo[] LevelList;
	};
	/// <summary>
	/// Levels are numbered globally across units in order. With units of 3 and 4 levels, global
	/// level 5 is unit 1, level 2.
	/// </summary>
	public UnitInfo[] UnitList;

	/// <summary>
	/// Settings of the level being played, fetched once in Start.
	/// </summary>
	LevelInfo li;

	GameObject Icon0, Num0, Icon1, Num1;
	GameObject ScoreNum;
	GameObject DialogZone;
	/// <summary>
	/// Indices into the parallel quiz lists for the first and second target words.
	/// </summary>
	int Icon0Idx, Icon1Idx;
	GameObject Timer;
	GameObject Timer_Shadow;

	GameObject AnsStrObj;

	float BeginTime;

	/// <summary>
	/// DecreaseHeart decrements HeartCount before hiding Hearts[HeartCount], so hearts disappear
	/// from index 4 down to 0.
	/// </summary>
	GameObject[] Hearts = new GameObject[5];
	int HeartCount = 5;
	GameObject BrokenHeart;

	public GameObject CVD;

	GameObject Balls;

	/// <summary>
	/// Set by GuessRight so the next GenBalls picks a new word; after a wrong guess it stays false
	/// and the same word is dealt again.
	/// </summary>
	bool bModifyQuiz;
	int CurQuizIdx;
	/// <summary>
	/// Letters entered so far, plus any separators filled in automatically; GenBalls resets it to
	/// empty.
	/// </summary>
	string CurString = string.Empty;
	/// <summary>
	/// OriQuizWord is the masked word as first shown and is restored after a wrong guess;
	/// CurQuizWord is the masked word with the correct prefix written over it.
	/// </summary>
	string OriQuizWord, CurQuizWord;

	/// <summary>
	/// Holds the single displayed word object; MakeQuizWord replaces its first child each time.
	/// </summary>
	GameObject AnsZone;

	public override void Start ()
	{
		base.Start ();

		if (bTEST_LEVEL) {
			CurLevel = TEST_LEVEL;
		} else {
			CurLevel = PlayerPrefs.GetInt ("CurLevel", 0);
		}

		// Clamps a saved level past the end. For example, a saved 12 with 10 levels gives 9.
		if (CurLevel >= GetLevelCount()) {
			CurLevel = GetLevelCount () - 1;
		}

		print ("CurLevel = " + CurLevel);

		li = GetLevelInfo (CurLevel);

		// Shows the 1-based number within the unit. With units of 3 and 4 levels, global level 5
		// reads "Level 3".
		GameObject.Find ("LevelNum").GetComponent<Text> ().text = "Level " + (GetLevelNum(CurLevel) + 1).ToString();

		for (int i = 0; i < 5; ++i) {
			Hearts [i] = GameObject.Find ("Heart" + i);
		}

		BrokenHeart = GameObject.Find ("BrokenHeart");

		Timer = GameObject.Find ("Timer");
		// TimeCount and the displayed time are both set, so the countdown and the display start in
		// step.
		Timer.GetComponent<Timer> ().TimeCount = li.Time;
		Timer.GetComponent<Timer> ().SetTime (li.Time);

		int SpriteIdx;

		SpriteIdx = GetQuizSpriteIdx (li.Icon0);
		Icon0Idx = SpriteIdx;
		CurQuizIdxList.Add (SpriteIdx);
		Num0 = GameObject.Find ("Num0");
		// CurCount and MaxCount start equal; Update completes the level once both counters reach
		// zero.
		Num0.GetComponent<CoinNum> ().CurCount = li.Num0;
		Num0.GetComponent<CoinNum> ().MaxCount = li.Num0;
		GameObject.Find ("Icon0").GetComponent<Image> ().sprite = QuizSpriteList [Icon0Idx];

		// Num1 is fetched even without a second word, because Update, GenBalls and
		// ModifyQuizStringObj read its CurCount in every level.
		Num1 = GameObject.Find ("Num1");
		if (li.Num1 > 0) {
			SpriteIdx = GetQuizSpriteIdx (li.Icon1);
			Icon1Idx = SpriteIdx;
			CurQuizIdxList.Add (SpriteIdx);
			Num1.GetComponent<CoinNum> ().CurCount = li.Num1;
			Num1.GetComponent<CoinNum> ().MaxCount = li.Num1;
			GameObject.Find ("Icon1").GetComponent<Image> ().sprite = QuizSpriteList [Icon1Idx];
		} else {
			// With one word, Icon0 and Num0 move to fixed y positions and the second icon and
			// number are hidden.
			Vector3 pos = GameObject.Find ("Icon0").GetComponent<RectTransform> ().localPosition;
			pos.y = -75.0f;
			GameObject.Find ("Icon0").GetComponent<RectTransform> ().localPosition = pos;

			pos = GameObject.Find ("Num0").GetComponent<RectTransform> ().localPosition;
			pos.y = -73.0f;
			GameObject.Find ("Num0").GetComponent<RectTransform> ().localPosition = pos;

			GameObject.Find ("Icon1").GetComponent<Image> ().enabled = false;
			GameObject.Find ("Num1").GetComponent<Text> ().enabled = false;
		}

		GameObject MissionBoard = GameObject.Find ("MissionBoard");
		ST_Util.FindDescendantObject (MissionBoard, "Mission_Icon0").GetComponent<SpriteRenderer> ().sprite = GetQuizSprite (Icon0Idx);
		ST_Util.FindDescendantObject (MissionBoard, "Mission_Num0").GetComponent<Text> ().text = li.Num0.ToString();
		ST_Util.FindDescendantObject (MissionBoard, "Mission_Timer").GetComponent<Timer> ().SetTime (li.Time);

		// A two-word level swaps the single icon and count on the board for the paired versions.
		if (li.Num1 > 0) {
			ST_Util.FindDescendantObject (MissionBoard, "Mission_Icon0").GetComponent<SpriteRenderer> ().enabled = false;
			ST_Util.FindDescendantObject (MissionBoard, "Mission_2Icon0").GetComponent<SpriteRenderer> ().enabled = true;
			ST_Util.FindDescendantObject (MissionBoard, "Mission_2Icon1").GetComponent<SpriteRenderer> ().enabled = true;
			ST_Util.FindDescendantObject (MissionBoard, "Mission_Num0").GetComponent<Text> ().enabled = false;
			ST_Util.FindDescendantObject (MissionBoard, "Mission_2Num0").GetComponent<Text> ().enabled = true;
			ST_Util.FindDescendantObject (MissionBoard, "Mission_2Num1").GetComponent<Text> ().enabled = true;

			ST_Util.FindDescendantObject (MissionBoard, "Mission_2Icon0").GetComponent<SpriteRenderer> ().sprite = GetQuizSprite (Icon0Idx);
			ST_Util.FindDescendantObject (MissionBoard, "Mission_2Num0").GetComponent<Text> ().text = li.Num0.ToString();
			ST_Util.FindDescendantObject (MissionBoard, "Mission_2Icon1").GetComponent<SpriteRenderer> ().sprite = GetQuizSprite (Icon1Idx);
			ST_Util.FindDescendantObject (MissionBoard, "Mission_2Num1").GetComponent<Text> ().text = li.Num1.ToString();
		} 
		
		audios = GetComponents<AudioSource> ();

		CVD = GameObject.Find ("CVD");

		Balls = GameObject.Find ("Balls");

		// The background cycles by level. With 4 sprites, level 6 uses sprite 2.
		GameObject.Find ("BK").GetComponent<SpriteRenderer> ().sprite = BKSpriteList [CurLevel % BKSpriteList.Length];

		// The spider stays frozen until StartGame gives its animator a speed.
		GameObject.Find ("Spider").GetComponent<Animator> ().speed = 0.0f;

		AnsZone = GameObject.Find ("AnsZone");
	}

	void Update() {
		// Escape leaves for LevelSelect even after game over or completion, because this check
		// comes before the early returns.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel ("LevelSelect");
		}

		if (bGameOver) {
			return;
		}

		// Returning once complete keeps SetLevelComplete from firing again on later frames while
		// the counters stay at zero.
		if (bLevelComplete) {
			return;
		}

		if (Num0.GetComponent<CoinNum> ().CurCount == 0 && Num1.GetComponent<CoinNum> ().CurCount == 0) {
			SetLevelComplete ();
		}
	}
	
	public override void SetLevelComplete() {
		base.SetLevelComplete ();
		
		GameObject Popup;
		// The last global level shows the AllLevelCleared popup instead of LevelComplete.
		if( CurLevel+1 < GetLevelCount() ) {
			Popup = GameObject.Find("LevelComplete");
		}
		else {
			Popup = GameObject.Find("AllLevelCleared");
		}
		Popup.GetComponent<Animation>().Play();
		
		PlayCheers ();

		GameObject.Find ("Spider").GetComponent<Spider> ().ChangeToSadSpriteList ();
	}

	/// <summary>
	/// Zeroes the timer display and sets bGameOver, which makes Update skip the completion check
	/// from then on.
	/// </summary>
	public override void SetGameOver() {
		Timer.GetComponent<Timer> ().SetTime (0);
		bGameOver = true;
	}

	public override int GetLevelCount() {
		int total = 0;
		for (int i = 0; i < UnitList.Length; ++i) {
			total += UnitList [i].LevelList.Length;
		}

		return total;
	}

	/// <summary>
	/// Walks the units, subtracting each unit's level count until the remainder fits. For 3 and 4
	/// levels, level 5 gives 5 then 2, and 2 &lt; 4 returns unit 1.
	/// </summary>
	int GetUnitNum (int Level) {
		int i = 0;
		for (i = 0; i < UnitList.Length; ++i) {
			if ( UnitList[i].LevelList.Length > Level ) {
				break;
			}
			Level -= UnitList[i].LevelList.Length;
		}
		return i;
	}

	/// <summary>
	/// The same walk as GetUnitNum, but returns the remainder, the 0-based level within its unit (2
	/// in the 5-of-3-and-4 example).
	/// </summary>
	int GetLevelNum (int Level) {
		int i = 0;
		for (i = 0; i < UnitList.Length; ++i) {
			if ( UnitList[i].LevelList.Length > Level ) {
				break;
			}
			Level -= UnitList[i].LevelList.Length;
		}
		return Level;
	}

	/// <summary>
	/// The same walk again, returning the LevelInfo at the remainder inside the unit found.
	/// </summary>
	LevelInfo GetLevelInfo (int Level) {
		int i = 0;
		for (i = 0; i < UnitList.Length; ++i) {
			if ( UnitList[i].LevelList.Length > Level ) {
				return UnitList[i].LevelList[Level];
			}
			Level -= UnitList[i].LevelList.Length;
		}

		return UnitList [i].LevelList [0];
	}

	/// <summary>
	/// Returns the string of the first target word, not the word currently being asked.
	/// </summary>
	public string GetQuizString() { 
		return li.Icon0;
	}

	public void PlayCheers() {
		GetComponent<DropPieces> ().Play ();
		PlayCheersSound ();
	}

	/// <summary>
	/// Plays the current source, then advances the index modulo the source count. With 3 sources,
	/// index 2 wraps to 0, so a fourth sound reuses the first source.
	/// </summary>
	void PlaySound(bool bDelay = false, float DelayTime = 1.0f) {
		if (! bPlaySound)
			return;

		if( bDelay ) {
			audios[CurAudioSourceIdx].PlayDelayed(DelayTime);
		}
		else {
			audios[CurAudioSourceIdx].Play();
		}
		
		CurAudioSourceIdx = (CurAudioSourceIdx+1)%(audios.Length);
	}
	/// <summary>
	/// Each Play*Sound method sets volume and clip on the current source before calling PlaySound,
	/// which must come last because it advances the index.
	/// </summary>
	public void PlayCoinSound(float volume = 1.0f) {
		audios [CurAudioSourceIdx].volume = volume;
		audios[CurAudioSourceIdx].clip = CoinSound;
		PlaySound(false, 1.0f);
	}
	public void PlayOhNoSound(float volume = 1.0f) {
		audios [CurAudioSourceIdx].volume = volume;
		audios[CurAudioSourceIdx].clip = OhNoSound;
		PlaySound(false, 1.0f);
	}
	public void PlayDongSound(float volume = 1.0f) {
		audios [CurAudioSourceIdx].volume = volume;
		audios[CurAudioSourceIdx].clip = DongSound;
		PlaySound(false, 1.0f);
	}
	public void PlayCheersSound(float volume = 1.0f) {
		audios [CurAudioSourceIdx].volume = volume;
		audios[CurAudioSourceIdx].clip = CheersSound;
		// The cheer is delayed by the length of the current word's clip, which GuessRight has just
		// played; Type 2 doubles it. A 1.5 s clip gives 3.0 s.
		float delay = QuizSoundList [CurQuizIdx].length;
		if (li.Type == 2) {
			delay *= 2.0f;
		}
		PlaySound(true, delay);
	}
	public void PlayFallingSound(float volume = 1.0f) {
		audios [CurAudioSourceIdx].volume = volume;
		audios[CurAudioSourceIdx].clip = FallingSound;
		PlaySound(false, 1.0f);
	}
	public void PlayJumpSound(float volume = 1.0f) {
		audios [CurAudioSourceIdx].volume = volume;
		audios[CurAudioSourceIdx].clip = JumpSound;
		PlaySound(false, 1.0f);
	}
	public void PlayOopsSound(float volume = 1.0f) {
		audios [CurAudioSourceIdx].volume = volume;
		audios[CurAudioSourceIdx].clip = OopsSound;
		PlaySound(false, 1.0f);
	}

	public void PlayBoomSound(float volume = 1.0f) {
		audios [CurAudioSourceIdx].volume = volume;
		audios[CurAudioSourceIdx].clip = BoomSound;
		PlaySound(false, 1.0f);
	}

	public void PlayQuizSound(int QuizIdx, float volume = 1.0f) {
		audios [CurAudioSourceIdx].volume = volume;
		audios[CurAudioSourceIdx].clip = QuizSoundList[QuizIdx];
		PlaySound(false, 1.0f);
	}

	public void PlayCurQuizSound() {
		PlayQuizSound (CurQuizIdx);
	}

	public AudioClip GetQuizSound(int idx) {
		return QuizSoundList [idx];
	}

	/// <summary>
	/// Linear search by exact string match; returns -1 when no entry matches.
	/// </summary>
	int GetQuizSpriteIdx(string str) {
		for (int i = 0; i < QuizStringList.Length; ++i) {
			if (str == QuizStringList [i]) {
				return i;
			}
		}
		return -1;
	}

	Sprite GetQuizSprite(int idx) {
		return QuizSpriteList [idx];
	}

	/// <summary>
	/// Same search as GetQuizSpriteIdx but returns the sprite, or null when nothing matches.
	/// </summary>
	Sprite GetQuizSprite(string str) {
		for (int i = 0; i < QuizStringList.Length; ++i) {
			if (str == QuizStringList [i]) {
				return QuizSpriteList [i];
			}
		}
		return null;
	}

	/// <summary>
	/// Hides the mission board, picks the first word, deals the balls and starts the spider
	/// walking.
	/// </summary>
	public override void StartGame() {
		bPause = false;

		GameObject.Find ("MissionBoard").SetActive (false);

		ModifyQuizStringObj ();
		GenBalls();
		
		GameObject.Find ("Spider").GetComponent<Spider> ().ChangeToWalkSpriteList ();
		// A speed of 1/Time stretches the spider animation by Time. For example, Time 60 gives a
		// speed of about 0.0167.
		GameObject.Find ("Spider").GetComponent<Animator> ().speed = 1.0f / li.Time;
	}

	/// <summary>
	/// Picks the next word weighted by the remaining counts, masks it by level type, and displays
	/// it.
	/// </summary>
	void ModifyQuizStringObj() {
		List<int> possibility = new List<int> ();
		for (int i = 0; i < Num0.GetComponent<CoinNum> ().CurCount; ++i) {
			possibility.Add(Icon0Idx);
		}
		if (li.Num1 > 0) {
			for (int i = 0; i < Num1.GetComponent<CoinNum> ().CurCount; ++i) {
				possibility.Add(Icon1Idx);
			}
		}
		// With 3 of word A and 1 of word B left, the list is [A,A,A,B], so A is chosen with a 3 in
		// 4 chance.
		CurQuizIdx = possibility[Random.Range(0, possibility.Count)];
		// In two-word levels only the icon of the chosen word is animated.
		if (li.Num1 > 0) {
			if (CurQuizIdx == Icon0Idx) {
				GameObject.Find ("Icon0").GetComponent<Animation> ().Play ();
				GameObject.Find ("Icon1").GetComponent<Animation> ().Stop ();
			}
			else {
				GameObject.Find ("Icon0").GetComponent<Animation> ().Stop ();
				GameObject.Find ("Icon1").GetComponent<Animation> ().Play ();
			}
		}


		string QuizString = QuizStringList [CurQuizIdx];
		StringBuilder sb = new StringBuilder (QuizString);
		// Masks one side of the first space, or one half of a word with no space. "ice cream"
		// becomes "___ cream" or "ice _____"; "apple" becomes "__ple" or "ap___".
		if (li.Type == 0) {
			int idxSpace = QuizString.IndexOf(" ");
			bool bMaskFirstPart = Random.Range (0, 2) == 0;
			
			int BeginIdx = 0;
			int MaskLength = QuizString.Length;
			if ( idxSpace == -1 ) {
				if ( bMaskFirstPart ) {
					BeginIdx = 0;
					MaskLength = QuizString.Length/2;
				}
				else {
					BeginIdx = QuizString.Length/2;
					MaskLength = QuizString.Length - QuizString.Length/2;
				}
			}
			else if ( bMaskFirstPart ) {
				BeginIdx = 0;
				MaskLength = idxSpace;
			}
			else {
				BeginIdx = idxSpace+1;
				MaskLength = QuizString.Length - (idxSpace+1);
			}
			
			for(int i = BeginIdx; i < BeginIdx+MaskLength; ++i) {
				sb[i] = '_';
			}
		}

		if (li.Type == 1) {
			string cleanStr = QuizString;
			cleanStr = cleanStr.Replace(" ", string.Empty);
			cleanStr = cleanStr.Replace("-", string.Empty);

			// HideNum is two thirds of the length with spaces and hyphens removed. "ice cream"
			// gives 8 * 2 / 3 = 5.
			int HideNum = cleanStr.Length * 2 / 3;
			List<int> possibleIdxToHide = new List<int> ();
			for (int i = 0; i < QuizString.Length; ++i) {
				possibleIdxToHide.Add(i);
			}
			
			for (int i = 0; i < HideNum; ++i) {
				int idx = possibleIdxToHide[Random.Range(0, possibleIdxToHide.Count)];
				// Distinct positions are drawn over the whole string; a drawn space is used up
				// without being masked, so fewer than HideNum characters may be hidden.
				if ( sb[idx] != ' ' ) {
					sb[idx] = '_';
				}
				possibleIdxToHide.Remove(idx);
			}
		}

		if ( li.Type == 2 ) {
			for(int i = 0; i < QuizString.Length; ++i) {
				if ( sb[i] != ' ' ) {
					sb[i] = '_';
				}
			}
		}

		QuizString = sb.ToString ();

		print ("QuizString = " + QuizString);

		// Both copies start as the fresh masked word.
		OriQuizWord = QuizString;
		CurQuizWord = QuizString;
		MakeQuizWord (QuizString);
	}

	void MakeQuizWord(string str, int PreColorIdx = -1) {
		Color mainColor, subColor;
		// With no prefix length, the whole word takes colour (107,22,133); with a prefix of n, the
		// first n letters take (255,22,133) and the rest (107,22,133).
		if (PreColorIdx == -1) {
			mainColor = new Color32 (107, 22, 133, 255);
			subColor = new Color32 (255, 22, 133, 255);

			PreColorIdx = str.Length;
		}
		else {
			subColor = new Color32 (107, 22, 133, 255);
			mainColor = new Color32 (255, 22, 133, 255);
		}

		// Only the first child is destroyed, so AnsZone must hold at most the one word object this
		// method creates.
		if (AnsZone.transform.childCount > 0) {
			Destroy(AnsZone.transform.GetChild(0).gameObject);
		}
		GameObject obj = MakeWord (WordObj, LetterObj, str, LetterSpriteList, mainColor, PreColorIdx, subColor, 0.1f, 0.0f);
		obj.transform.position = AnsZone.transform.position;
		obj.transform.SetParent (AnsZone.transform);
	}

	/// <summary>
	/// Sums each character's advance in the Text's font at its font size, giving the word's
	/// horizontal extent in font units.
	/// </summary>
	public static float GetSizeOfWord(Text text, string word)
	{
		float size = 0.0f;
		CharacterInfo characterInfo;
		char c;
		for(int i = 0; i < word.Length; ++i) {
			c = word[i];
			text.font.GetCharacterInfo(c, out characterInfo, text.fontSize);
			size += characterInfo.advance;
		}
		return size;
	}

	public void GenNextQuizes() {
	}

	public int GetIcon0Idx() {
		return Icon0Idx;
	}

	public int GetIcon1Idx() {
		return Icon1Idx;
	}

	public void DecreaseIcon0(int n) {
		Num0.GetComponent<CoinNum> ().Decrease (n);
	}

	public void DecreaseIcon1(int n) {
		Num1.GetComponent<CoinNum> ().Decrease (n);
	}

	/// <summary>
	/// Positive n increases the score and negative n decreases it by -n; zero changes nothing.
	/// </summary>
	public void IncreaseScoreNum(int n) {
		if (n > 0) {
			ScoreNum.GetComponent<CoinNum> ().Increase (n);
		}
		
		if (n < 0) {
			ScoreNum.GetComponent<CoinNum> ().Decrease (-n, false);
		}
	}

	public void DecreaseTime(int n) {
		Timer.GetComponent<Timer> ().Decrease (n);
		Timer_Shadow.GetComponent<Timer> ().Decrease (n);
	}

	/// <summary>
	/// Type 0 words are laid out in two rows split at the first space.
	/// </summary>
	public GameObject GenText(string str, Vector3 pos, Color c) {
		bool bTwoRows = li.Type == 0;
		GameObject obj = ST_Util.MakeWord (WordObj, LetterObj, str, LetterSpriteList, c, bTwoRows:bTwoRows);

		obj.transform.position = new Vector3 (pos.x, pos.y, obj.transform.position.z);

		return obj;
	}

	public int GetLevelType() {
		return li.Type;
	}

	/// <summary>
	/// Costs a heart and resets the display to OriQuizWord. Ball colliders are disabled so no
	/// further letter is accepted.
	/// </summary>
	void GuessWrong() {
		print ("Guess Wrong");
		PlayOhNoSound ();
		DecreaseHeart ();
		ShowSadCVD ();

		GameObject.Find ("DelayObjForGenBalls").GetComponent<Animation> ().Play ();
		DisableBallsCollider ();
		MakeQuizWord (OriQuizWord);
	}

	/// <summary>
	/// Decrements the counter of whichever word was asked. If both icons share one quiz index, only
	/// Icon0's counter drops.
	/// </summary>
	void GuessRight() {
		print ("Guess Right");
		bModifyQuiz = true;
		PlayQuizSound (CurQuizIdx);
		ShowHappyCVD ();
		if (CurQuizIdx == Icon0Idx) {
			DecreaseIcon0(1);
		}
		else if (CurQuizIdx == Icon1Idx) {
			DecreaseIcon1(1);
		}
		GameObject.Find ("DelayObjForGenBalls").GetComponent<Animation> ().Play ();
		DisableBallsCollider ();
	}

	/// <summary>
	/// Appends a letter and checks whether it still matches the start of the current word. For "ice
	/// cream", CurString "ic" plus "e" becomes "ice", then auto-fills to "ice ".
	/// </summary>
	public void AddToCurString(string s, Vector3 BrokenHeartPos) {
		string QuizString = QuizStringList [CurQuizIdx];
		CurString += s;
		bool bGuessWrong = false;
		bool bGuessRight = false;
		// Spaces, brackets, dots and hyphens never appear on a ball (GenBalls strips them), so each
		// one that comes next is filled in at once, before the word is checked, so a word may also
		// end with one.
		while ( CurString.Length < QuizString.Length && " ().-".IndexOf(QuizString[CurString.Length]) >= 0 ) {
			CurString += QuizString[CurString.Length];
		}
		// Any mismatch in the prefix counts as wrong, even if earlier letters were right.
		if ( QuizString.Substring(0, CurString.Length) != CurString ) {
			bGuessWrong = true;
			GuessWrong();
			PlayBrokenHeart(BrokenHeartPos);
		}
		else if ( CurString == QuizString) {
			bGuessRight = true;
			GuessRight();
		}
		print ("CurString = " + CurString);

		// On a correct prefix, the entered letters overwrite the masked word and the prefix is
		// redrawn in the prefix colour. A full match also plays every animation under AnsZone.
		if ( ! bGuessWrong ) {
			StringBuilder sb = new StringBuilder (CurQuizWord);
			for (int i = 0; i < CurString.Length; ++i) {
				sb [i] = CurString [i];
			}
			CurQuizWord = sb.ToString ();
			MakeQuizWord(CurQuizWord, CurString.Length);
			if (bGuessRight) {
				Animation[] anims = AnsZone.GetComponentsInChildren<Animation>();
				foreach (Animation anim in anims) {
					anim.Play();
				}
			}
		}

	}

	public void ShowSadCVD() {
		CVD.GetComponent<J4_3_CVD> ().ChangeToSadSpriteList ();
	}

	public void ShowHappyCVD() {
		CVD.GetComponent<J4_3_CVD> ().ChangeToHappySpriteList ();
	}

	/// <summary>
	/// Accepts only letter indices 0 to 25; anything else plays nothing.
	/// </summary>
	void PlayLetterSound(int Idx, float volume = 1.0f) {
		if ( Idx < 0 || Idx > 25) {
			return;
		}
		
		audios [CurAudioSourceIdx].volume = volume;
		audios [CurAudioSourceIdx].clip = LetterSoundList [Idx];
		PlaySound (false, 1.0f);
	}

	/// <summary>
	/// The fifth call takes HeartCount to 0 and ends the game. The GameOver animation plays only if
	/// that object exists.
	/// </summary>
	public void DecreaseHeart() {
		--HeartCount;
		Hearts [HeartCount].GetComponent<Image> ().enabled = false;

		if (HeartCount <= 0) {
			GameObject obj = GameObject.Find("GameOver");
			
			if(obj)	{
				obj.GetComponent<Animation>().Play ();
			}
			
			SetGameOver ();
		}
	}

	public void PlayBrokenHeart(Vector3 pos) {
		BrokenHeart.transform.position = pos;
		BrokenHeart.GetComponent<Animation> ().Play ();
	}

	public string GetCurString() {
		return CurString;
	}

	/// <summary>
	/// Returns the part before the first space, or the first half of a word with no space: "ice
	/// cream" gives "ice", "apple" gives "ap".
	/// </summary>
	string GetCorrectPreviousHalfString() {
		string QuizString = QuizStringList [CurQuizIdx];
		int idxSpace = QuizString.IndexOf(" ");
		if ( idxSpace == -1 ) {
			QuizString = QuizString.Substring(0, QuizString.Length/2);
		}
		else {
			QuizString = QuizString.Substring(0, idxSpace);
		}
		
		return QuizString;
	}

	/// <summary>
	/// Deals letters onto the balls: every ball first gets a random decoy letter, then each letter
	/// of the answer is placed on a distinct random ball.
	/// </summary>
	public void GenBalls() {
		if (Num0.GetComponent<CoinNum> ().CurCount == 0 && Num1.GetComponent<CoinNum> ().CurCount == 0) {
			return;
		}
		// A new word is chosen only after a right guess; a wrong guess deals the same word again.
		if (bModifyQuiz) {
			ModifyQuizStringObj ();
			bModifyQuiz = false;
		}
		// Hides every collider and sprite under Balls, including the letter sprites on
		// grandchildren; the loop below re-enables them ball by ball.
		Collider2D[] collider = Balls.GetComponentsInChildren <Collider2D>();
		foreach (Collider2D c in collider) {
			c.enabled = false;
		}
		SpriteRenderer[] sprite = Balls.GetComponentsInChildren <SpriteRenderer>();
		foreach (SpriteRenderer s in sprite) {
			s.enabled = false;
		}

		for (int i = 0; i < Balls.transform.childCount; ++i) {
			Balls.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = BallSpriteList[Random.Range(0, BallSpriteList.Length)];
			// The upper bound 26 is exclusive, so a decoy is one of the 26 letters.
			int rand = Random.Range(0, 26);
			Balls.transform.GetChild(i).GetComponent<J4_3_Obj>().text = BallLetterList[rand].name;
			Balls.transform.GetChild(i).GetComponent<Collider2D>().enabled = true;
			Balls.transform.GetChild(i).GetComponent<SpriteRenderer>().enabled = true;
			Balls.transform.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
			Balls.transform.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().sprite = BallLetterList[rand];
		}

		// Removing each used index keeps answer letters on distinct balls. "ice cream" puts 8
		// letters on 8 different balls.
		List<int> remainBall = new List<int> ();
		for (int i = 0; i < Balls.transform.childCount; ++i) {
			remainBall.Add(i);
		}

		string QuizString = QuizStringList [CurQuizIdx];
		// Spaces, brackets, dots and hyphens are removed because each answer character gets its
		// own ball. BallLetterList is indexed by QuizString[i] - 'a', so what remains must be
		// lowercase a..z.
		QuizString = Regex.Replace(QuizString, "[ ().-]+", string.Empty);
		for (int i = 0; i < QuizString.Length; ++i) {
			int r = remainBall[Random.Range(0, remainBall.Count)];
			remainBall.Remove(r);
			Balls.transform.GetChild(r).GetComponent<J4_3_Obj>().text = QuizString[i].ToString();
			Balls.transform.GetChild(r).GetChild(0).GetComponent<SpriteRenderer>().sprite = BallLetterList[QuizString[i]-'a'];
		}

		// Input starts over for the new deal.
		CurString = string.Empty;
	}

	public void DisableBallsCollider() {
		for (int i = 0; i < Balls.transform.childCount; ++i) {
			Balls.transform.GetChild(i).GetComponent<Collider2D>().enabled = false;
		}
	}
	
	/// <summary>
	/// Instantiates Parent and adds one ChildObj per character, placed left to right and coloured
	/// by PreColorIdx. It optionally splits the word into two rows, then centres it.
	/// </summary>
	public static GameObject MakeWord(GameObject Parent, GameObject ChildObj, string Word, Sprite[] LetterSpriteList,
	                                  Color Color1, int PreColorIdx, Color Color2,
	                                  float OffX = 0.0f, float OffY = 0.0f, bool bTwoRows = false) {
		GameObject ParentObj = Instantiate (Parent);
		
		float CurX = ChildObj.transform.position.x;
		Vector3 OffPos = ChildObj.transform.position;
		float previousWidth = 0.0f;
		List<GameObject> list = new List<GameObject>();
		for (int i = 0; i < Word.Length; ++i) {
			GameObject LetterObj = Instantiate (ChildObj);
			
			int idx;
			if ( Word[i] == ' ') {
				idx = 52;
			}
			else if ( Word[i] == '-') {
				idx = 53;
			}
			else if ( Word[i] == '\'') {
				idx = 54;
			}
			else if ( Word[i] == '?') {
				idx = 55;
			}
			else if ( Word[i] == '.') {
				idx = 56;
			}
			else if ( Word[i] == ',') {
				idx = 57;
			}
			else if ( Word[i] == '_') {
				idx = 58;
			}
			else if ( Word[i] < 'a' ) {
				idx = Word[i] - 'A';
			}
			else {
				idx = Word[i] - 'a' + 26;
			}
			LetterObj.GetComponent<SpriteRenderer>().sprite = LetterSpriteList[idx];
			
			float LetterWidth = LetterObj.GetComponent<SpriteRenderer> ().bounds.size.x;
			
			if ( i < PreColorIdx ) {
				LetterObj.GetComponent<SpriteRenderer>().color = Color1;
			} else {
				LetterObj.GetComponent<SpriteRenderer>().color = Color2;
			}
			
			// Each letter moves right by the previous letter's width plus OffX. Widths of 0.5 with
			// OffX 0.1 give x0, x0+0.6, x0+1.2.
			if (i > 0) {
				CurX += previousWidth + OffX;
			}
			OffPos.x = CurX;
			LetterObj.transform.localPosition = new Vector3 (OffPos.x, OffPos.y+OffY, 0.0f);
			
			previousWidth = LetterWidth;
			// worldPositionStays false keeps the localPosition just assigned as the position
			// relative to ParentObj.
			LetterObj.transform.SetParent(ParentObj.transform, false);
			
			list.Add(LetterObj);
		}

		// Drops the space, moves the letters after it one word-height down and back to the first
		// row's start, then shifts the narrower row right by the difference of half-widths.
		// Half-widths of 1.0 and 1.5 shift the first row by 0.5.
		if (bTwoRows) {
			int idxSpace = Word.IndexOf(' ');
			if(idxSpace != -1) {
				list.RemoveAt(idxSpace);
				GameObject tmp = ParentObj.transform.GetChild(idxSpace).gameObject;
				// Destroy takes effect only later in the frame, so the space is detached first to
				// drop it from ParentObj's children before bounds are measured.
				tmp.transform.SetParent(null);
				Destroy(tmp);


				List<GameObject> firstList = new List<GameObject>();
				for(int i = 0; i < idxSpace; ++i) {
					firstList.Add(list[i]);
				}
				Bounds firstBmin = firstList[0].GetComponent<Renderer> ().bounds;
				Bounds firstBmax = firstList[firstList.Count-1].GetComponent<Renderer> ().bounds;
				float firstCenterWidth = ((firstBmax.center.x + firstBmax.size.x / 2.0f) - (firstBmin.center.x - firstBmin.size.x / 2.0f))/2.0f;

				List<GameObject> secondList = new List<GameObject>();
				for(int i = idxSpace; i < list.Count; ++i) {
					secondList.Add(list[i]);
				}
				Bounds secondBmin = secondList[0].GetComponent<Renderer> ().bounds;
				Bounds secondBmax = secondList[secondList.Count-1].GetComponent<Renderer> ().bounds;
				float secondCenterWidth = ((secondBmax.center.x + secondBmax.size.x / 2.0f) - (secondBmin.center.x - secondBmin.size.x / 2.0f))/2.0f;

				float XGap = secondList[0].transform.localPosition.x - firstList[0].transform.localPosition.x;
				float YGap = ST_Util.GetMaxBounds(ParentObj, false).size.y;
				foreach(GameObject go in secondList) {
					Vector3 tmpPos = go.transform.localPosition;
					tmpPos.x -= XGap;
					tmpPos.y -= YGap;
					go.transform.localPosition = tmpPos;
				}

				if(secondCenterWidth > firstCenterWidth) {
					float MoveX = (secondCenterWidth - firstCenterWidth);
					foreach(GameObject go in firstList) {
						Vector3 tmpPos = go.transform.position;
						tmpPos.x += MoveX;
						go.transform.position = tmpPos;
					}
				}
				else {
					float MoveX = (firstCenterWidth - secondCenterWidth);
					foreach(GameObject go in secondList) {
						Vector3 tmpPos = go.transform.position;
						tmpPos.x += MoveX;
						go.transform.position = tmpPos;
					}
				}
			}
		}

		// Shifts every letter left by half the measured word width. A width of 3.0 moves each
		// letter by 1.5.
		float WordCenterX = ST_Util.GetMaxBounds (ParentObj, false).size.x / 2.0f;
		foreach(GameObject go in list) {
			Vector3 tmpPos = go.transform.localPosition;
			tmpPos.x -= WordCenterX;
			go.transform.localPosition = tmpPos;
		}
		
		return ParentObj;
	}
}
