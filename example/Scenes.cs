// The example: the host's part that Unity and its scene files would do. It builds the game's scenes
// on the Unity stand-in: the objects that the scripts find, their components, prefabs and inspector
// data, with blank named placeholder sprites and sounds, small level data and animation events.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Each name is bound to the method that builds that scene. Program opens "SignIn" by this key,
	/// and the scene names set below as NextScene, NextSceneName or NextSceneName arrays
	/// (GameSelect, LevelSelect, J4_1 to J4_3) must match these keys exactly, so renaming a scene
	/// means changing both places.
	/// </summary>
	public static void Register()
	{
		Host.Register("SignIn", SignIn);
		Host.Register("GameSelect", GameSelect);
		Host.Register("LevelSelect", LevelSelect);
		Host.Register("J4_1", J4_1);
		Host.Register("J4_2", J4_2);
		Host.Register("J4_3", J4_3);
	}

	// ---- building blocks ----

	static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f)
	{
		// A parent that is not in the scene is a prefab, so the child is made through Host.Prefab
		// and becomes part of that prefab's template; otherwise a fresh scene object is made.
		// Example: Obj("PieceFall", piece) adds to the Piece prefab, while Obj("Letter", ball)
		// with a scene ball as parent simply parents to it.
		GameObject go = parent != null && !parent.inScene ? Host.Prefab(name, parent) : new GameObject(name);
		// Parenting comes before the position is set, so x, y and z are offsets from the parent;
		// with no parent they are world coordinates.
		if (parent != null && parent.inScene) { go.transform.SetParent(parent.transform, false); }
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

	/// <summary>
	/// A sprite has only a name and a size, 1 by 1 unless given; Show prints that name, which is
	/// how a sprite change is seen when playing.
	/// </summary>
	static Sprite S(string name, float w = 1f, float h = 1f) { return new Sprite(name, w, h); }

	/// <summary>
	/// Names are the prefix plus an index from 0, so Sprites("CVD_Normal", 2) gives CVD_Normal0 and
	/// CVD_Normal1; Mascot's starting sprite CVD_Normal0 has the same name as the first of these.
	/// </summary>
	static Sprite[] Sprites(string prefix, int n) { return Enumerable.Range(0, n).Select(i => S(prefix + i)).ToArray(); }

	static AudioClip Clip(string name, float length = 1f) { return new AudioClip(name, length); }

	/// <summary>
	/// Named as in Sprites: Clips("Letter", 26) gives Letter0 to Letter25, one clip for each letter
	/// position a to z.
	/// </summary>
	static AudioClip[] Clips(string prefix, int n) { return Enumerable.Range(0, n).Select(i => Clip(prefix + i)).ToArray(); }

	/// <summary>
	/// A renderer made with enabled false keeps its sprite but is left out of Show until a script
	/// turns it on.
	/// </summary>
	static SpriteRenderer Sr(GameObject go, Sprite s, bool enabled = true)
	{
		SpriteRenderer r = Add<SpriteRenderer>(go);
		r.sprite = s;
		r.enabled = enabled;
		return r;
	}

	/// <summary>
	/// The sprite is named after the button, and the one enabled flag goes to both sprite and
	/// collider, so a hidden button such as Btn_OK or Btn_Start starts undrawn and with its
	/// collider off.
	/// </summary>
	static GameObject Button(string name, GameObject parent, float x, float y, bool enabled = true)
	{
		GameObject go = Obj(name, parent, x, y);
		Sr(go, S(name), enabled);
		Add<Collider2D>(go).enabled = enabled;
		return go;
	}

	static Text Txt(GameObject go, string text, bool enabled = true)
	{
		Text t = Add<Text>(go);
		t.text = text;
		t.enabled = enabled;
		return t;
	}

	/// <summary>
	/// Each event calls the named method when the clip reaches its time; with auto false the clip
	/// waits for a script to play it. Example: PieceFall's Fall clip is 1.5 seconds long and calls
	/// KillSelf at 1.5, its end.
	/// </summary>
	static Animation Anim(GameObject go, string clip, float length, bool auto, params (float time, string call)[] events)
	{
		Animation a = Add<Animation>(go);
		a.clip = new AnimationClip(clip, length);
		foreach ((float time, string call) in events) { a.clip.AddEvent(new AnimationEvent { time = time, functionName = call }); }
		a.playAutomatically = auto;
		return a;
	}

	/// <summary>
	/// An Animator already on the object is reused, so several calls on one object add states to
	/// the same Animator; the call with isDefault true names the state it starts in.
	/// </summary>
	static Animator States(GameObject go, string state, float length, bool loop, bool isDefault, params (float time, string call)[] events)
	{
		Animator a = go.GetComponent<Animator>() ?? Add<Animator>(go);
		AnimationClip clip = new AnimationClip(state, length, loop);
		foreach ((float time, string call) in events) { clip.AddEvent(new AnimationEvent { time = time, functionName = call }); }
		a.states[state] = clip;
		if (isDefault) { a.defaultState = state; }
		return a;
	}

	/// <summary>
	/// Game scenes use size 8 and the menus size 5; the camera always sits at z -10.
	/// </summary>
	static void Camera(float size)
	{
		Add<Camera>(Obj("Main Camera", null, 0f, 0f, -10f)).orthographicSize = size;
	}

	/// <summary>
	/// Each panel starts with its renderer off at (0, 3, -1); scripts look them up by name, as
	/// Scene.Start does for "Server Error".
	/// </summary>
	static void Panels(params string[] names)
	{
		foreach (string name in names) { Sr(Obj(name, null, 0f, 3f, -1f), S(name, 4f, 1f), false); }
	}

	// Letter sprites for words: A-Z 0-25, a-z 26-51, space, -, ', ?, ., ',', _; the pivot is on the left.
	static Sprite[] Letters()
	{
		// The order of this string is the index order of the result: A-Z 0-25, a-z 26-51, then
		// space 52, '-' 53, apostrophe 54, '?' 55, '.' 56, ',' 57 and '_' 58, 59 sprites in all.
		// Narrow characters are 0.3 wide, wide ones 0.8, the space 0.4 and all others 0.6, so "il"
		// spans 0.6 and "mw" 1.6. The space's sprite is named "space", the rest by their
		// character.
		string narrow = "Iil'.,", wide = "MWmw";
		List<Sprite> list = new List<Sprite>();
		foreach (char c in "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz -'?.,_") {
			float w = narrow.IndexOf(c) >= 0 ? 0.3f : wide.IndexOf(c) >= 0 ? 0.8f : c == ' ' ? 0.4f : 0.6f;
			list.Add(new Sprite(c == ' ' ? "space" : c.ToString(), w, 1f, 0f, 0.5f));
		}
		return list.ToArray();
	}

	/// <summary>
	/// 26 sprites named prefix plus a to z; with the empty prefix that J4_3 uses they are just "a"
	/// to "z".
	/// </summary>
	static Sprite[] Alphabet(string prefix) { return Enumerable.Range(0, 26).Select(i => S(prefix + (char)('a' + i))).ToArray(); }

	/// <summary>
	/// Picture i here and sound i below belong to words[i], so QuizStringList, QuizSpriteList and
	/// QuizSoundList stay in step by index.
	/// </summary>
	static Sprite[] Quiz(string[] words) { return words.Select(w => S("Pic_" + w)).ToArray(); }

	static AudioClip[] QuizSounds(string[] words) { return words.Select(w => Clip("Say_" + w)).ToArray(); }

	// The scene object of a game with what all three share: pieces, sounds, timer, popups, sound button.
	static T Game<T>() where T : Scene, new()
	{
		Camera(8f);
		GameObject s = Obj("Scene");
		T scene = Add<T>(s);
		// The game starts paused; Scene.StartGame clears bPause, and each game's MissionBoard
		// Intro clip calls StartGame at its end, so play begins only after the intro.
		scene.bPause = true;
		// With bConnectServer set, Scene.SetLevelComplete also sends progress to a server unless
		// the VIP preference is 1.
		scene.bConnectServer = true;
		// Piece is a prefab whose child PieceFall falls for 1.5 seconds and then removes itself;
		// DropPieces is given the prefab, not a scene object.
		GameObject piece = Host.Prefab("Piece");
		GameObject fall = Obj("PieceFall", piece);
		Sr(fall, S("Piece", 0.3f, 0.3f));
		Add<Piece>(fall);
		Anim(fall, "Fall", 1.5f, true, (1.5f, "KillSelf"));
		Add<DropPieces>(s).PieceList = new[] { piece };
		for (int i = 0; i < 3; i++) { Add<AudioSource>(s); }

		GameObject timer = Obj("Timer", null, 11f, 7f);
		Txt(timer, "00:00");
		Add<Timer>(timer);
		// The three end popups are made in this order, each with its text off, a Popup clip that
		// waits to be played and its own Btn_Next to LevelSelect. All three buttons share one
		// name, so "click Btn_Next" with no index takes the first active one in scene order,
		// LevelComplete's.
		foreach (string name in new[] { "LevelComplete", "AllLevelCleared", "GameOver" }) {
			GameObject popup = Obj(name, null, 0f, 0f, -5f);
			Txt(popup, name, false);
			Anim(popup, "Popup", 1f, false);
			Add<Btn_Next>(Button("Btn_Next", popup, 0f, -2f)).NextSceneName = "LevelSelect";
		}
		// Btn_Sound is drawn through an Image, not a sprite renderer, and the 1 by 1 collider
		// gives it a click area; SpritePlay and SpriteStop are the two sprites it switches
		// between.
		GameObject sound = Obj("Btn_Sound", null, 13f, 7f);
		Add<Image>(sound);
		Add<Collider2D>(sound).size = new Vector2(1f, 1f);
		Btn_Sound bs = Add<Btn_Sound>(sound);
		bs.SpritePlay = S("SoundOn");
		bs.SpriteStop = S("SoundOff");
		return scene;
	}

	// The inspector data that the three games' scenes share: words, letters and sounds.
	static void Words(dynamic scene, string[] words)
	{
		// The three scene classes are set through dynamic because these fields are not on the
		// shared Scene base; they are bound by name when the scene is built, so a field missing or
		// misspelled on one class throws then, not at compile time.
		scene.QuizStringList = words;
		scene.QuizSpriteList = Quiz(words);
		scene.QuizSoundList = QuizSounds(words);
		// Letter sprites are indexed as Letters lists them; the 26 letter sounds run a to z.
		scene.LetterSpriteList = Letters();
		scene.LetterSoundList = Clips("Letter", 26);
		scene.WordObj = Host.Prefab("Word");
		GameObject letter = Host.Prefab("Letter");
		// The Letter prefab gets a sprite renderer with no sprite, so its copies start blank.
		Sr(letter, null);
		scene.LetterObj = letter;
		// Lengths are in seconds; Cheers, at 2, is the longest of these sounds.
		scene.DongSound = Clip("Dong", 0.3f);
		scene.CoinSound = Clip("Coin", 0.5f);
		scene.OhNoSound = Clip("OhNo", 0.8f);
		scene.CheersSound = Clip("Cheers", 2f);
		scene.OopsSound = Clip("Oops", 0.5f);
		scene.BoomSound = Clip("Boom", 0.5f);
	}

	// A mascot with its idle, sad and happy frames.
	static GameObject Mascot(float x, float y)
	{
		// The mascot starts on CVD_Normal0, the same name as the first frame of the
		// NormalSpriteList or SpriteList0 that each game gives it.
		GameObject cvd = Obj("CVD", null, x, y);
		Sr(cvd, S("CVD_Normal0", 2f, 2f));
		return cvd;
	}

	// ---- the scenes ----

	static void SignIn()
	{
		Camera(5f);
		Obj("Canvas");
		// The two fields sit under their panels; the type command takes the field's own name, as
		// in "type AccountField NAME".
		Add<InputField>(Obj("AccountField", Obj("Panel_Account", null, 0f, 1.5f)));
		Add<InputField>(Obj("PasswordField", Obj("Panel_Password", null, 0f, 0.5f)));
		BtnSignIn signIn = Add<BtnSignIn>(Button("SignIn", null, 0f, -1f));
		signIn.BtnUp = S("SignIn");
		signIn.BtnDown = S("SignIn_Down");
		signIn.NextScene = "GameSelect";
		signIn.LearningSeriesNo = "E";
		signIn.CodeLevel = 4;
		// The four message panels start hidden, and Btn_OK starts with sprite and collider off.
		Panels("ConnectingMsg", "Server Error", "Incorrect ID", "Incorrect ID_Parent");
		Button("Btn_OK", null, 0f, 2f, false);
		Dropdown names = Add<Dropdown>(Obj("Dropdown", Obj("NameList", null, 0f, -2.5f)));
		// Both listeners run when the dropdown's value changes: the first gets the new index, the
		// second ignores it and calls Menu_Select; the select command sets value and then runs a
		// frame.
		names.onValueChanged.AddListener(signIn.Menu_SelectChanged);
		names.onValueChanged.AddListener(i => signIn.Menu_Select());
		// Btn_Start starts hidden with its collider off; only its pressed sprite and next scene
		// are set here.
		Btn_MyStart start = Add<Btn_MyStart>(Button("Btn_Start", null, 0f, -3.5f, false));
		start.BtnDown = S("Btn_Start_Down");
		start.NextScene = "GameSelect";
	}

	static void GameSelect()
	{
		Camera(5f);
		GameSelectScene scene = Add<GameSelectScene>(Obj("Scene"));
		scene.GameIcon = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// The roots sit at x -4, 0 and 4 (-4 + 4i); each holds a looping Selected clip, the
			// icon button and a hidden background at z 0.1.
			GameObject root = Obj("Game" + i, null, -4f + 4f * i, 0.5f);
			Add<Animation>(root).clip = new AnimationClip("Selected", 1f, true);
			GameIcon icon = Add<GameIcon>(Button("Icon_J4_" + (i + 1), root, 0f, 0f));
			// GameIdx and GameID both come from i, so icon 0 is game "J4_1", icon 2 game "J4_3".
			icon.GameIdx = i;
			icon.GameID = "J4_" + (i + 1);
			Sr(Obj("Icon_bk", root, 0f, 0f, 0.1f), S("Icon_bk", 1.5f, 1.5f), false);
			scene.GameIcon[i] = root;
		}
		Btn_PlaySelectGame play = Add<Btn_PlaySelectGame>(Button("Btn_Play", null, 0f, -3f));
		// One entry per game, all three leading to LevelSelect.
		play.NextSceneName = new[] { "LevelSelect", "LevelSelect", "LevelSelect" };
	}

	static GameObject LevelButton(string name, Sprite sprite, bool colour)
	{
		// The coloured prefab gets a collider that starts off and the gray one gets none; both get
		// two digit children, Num0 at -0.15 and Num1 at 0.15, at z -0.1.
		GameObject b = Host.Prefab(name);
		Sr(b, sprite);
		if (colour) { Add<Collider2D>(b).enabled = false; }
		Add<LevelButton>(b);
		Sr(Obj("Num0", b, -0.15f, 0f, -0.1f), S("Digit", 0.3f, 0.5f));
		Sr(Obj("Num1", b, 0.15f, 0f, -0.1f), S("Digit", 0.3f, 0.5f));
		return b;
	}

	static void LevelSelect()
	{
		Camera(5f);
		LevelSelectScene scene = Add<LevelSelectScene>(Obj("Scene"));
		scene.bConnectServer = true;
		scene.LevelButton = LevelButton("LevelButton", S("LevelButton"), true);
		scene.LevelButton_Gray = LevelButton("LevelButton_Gray", S("LevelButton_Gray"), false);
		// These lists have three entries each, like GameUnitList; NextSceneName shows the order,
		// entry 0 being J4_1.
		scene.ButtonSpriteList = Sprites("LevelButton_Colour", 3);
		// Digit0 to Digit9, so entry d is named after digit d.
		scene.DigitalPic = Sprites("Digit", 10);
		scene.NextSceneName = new[] { "J4_1", "J4_2", "J4_3" };
		scene.BK_SoundList = Clips("Music", 3);
		scene.SideSpriteList = Sprites("Side", 3);
		// These level counts match the games' UnitList below entry for entry: J4_1 has one unit of
		// 3 levels, J4_2 units of 10 and 2, J4_3 three units of 2.
		scene.GameUnitList = new[] {
			new LevelSelectScene.GameUnitInfo { UnitLevelCount = new[] { 3 } },
			new LevelSelectScene.GameUnitInfo { UnitLevelCount = new[] { 10, 2 } },
			new LevelSelectScene.GameUnitInfo { UnitLevelCount = new[] { 2, 2, 2 } }
		};
		// BoardArea is only a 400 by 300 rect; Unit_Label has a 200 by 40 rect and a shadow text
		// at z 0.1.
		Add<RectTransform>(Obj("BoardArea")).rect = new Rect(0f, 0f, 400f, 300f);
		GameObject label = Obj("Unit_Label", null, 0f, 4f);
		Txt(label, string.Empty);
		Add<RectTransform>(label).rect = new Rect(0f, 0f, 200f, 40f);
		Txt(Obj("Unit_Label_Shadow", null, 0f, 4f, 0.1f), string.Empty);
		Add<Image>(Obj("Side", null, -7.5f, 0f));
		Add<Btn_PrePage>(Button("Btn_PrePage", null, -6f, -4f));
		Add<Btn_NextPage>(Button("Btn_NextPage", null, 6f, -4f));
		Panels("ConnectingMsg", "Server Error");
		Button("Btn_OK", null, 0f, 2f, false);
		// BK_Music holds a 60-second menu clip, apart from the three in BK_SoundList.
		Add<AudioSource>(Obj("BK_Music")).clip = Clip("Music_Menu", 60f);
	}

	static void J4_1()
	{
		J4_1_Scene scene = Game<J4_1_Scene>();
		// Twelve words, of which each level below takes nine.
		string[] words = { "cat", "dog", "sun", "pen", "bag", "cup", "hat", "bus", "fish", "duck", "milk", "book" };
		Words(scene, words);
		GameObject cell = Host.Prefab("Cell");
		Sr(cell, S("Cell", 0.9f, 0.9f));
		Add<Collider2D>(cell);
		Add<J4_1_Obj>(cell);
		Sr(Obj("Letter", cell, 0f, 0f, -0.1f), null);
		// The Cell prefab is a 0.9 by 0.9 sprite with a collider, a J4_1_Obj and a Letter child at
		// z -0.1.
		scene.CellObj = cell;
		scene.CellInitPos = new Vector3(-12.5f, 6f, 0f);
		scene.CellOffset = new Vector2(1f, 1f);
		scene.StrokeObj = Host.Prefab("Stroke");
		Sr(scene.StrokeObj, S("Stroke", 1f, 0.1f));
		scene.BKlist = new GameObject[3];
		// Three 30 by 16 backgrounds at z 10, the farthest of all objects from the camera at z
		// -10.
		for (int i = 0; i < 3; i++) { Sr(scene.BKlist[i] = Obj("BK" + i, null, 0f, 0f, 10f), S("BK" + i, 30f, 16f)); }
		// A range ends before its upper index: words[0..9] is cat to fish and words[3..12] pen to
		// book, nine words each like the third level, with 180, 150 and 120 seconds.
		scene.UnitList = new[] { new J4_1_Scene.UnitInfo { LevelList = new[] {
			new J4_1_Scene.LevelInfo { Time = 180, Icons = words[0..9] },
			new J4_1_Scene.LevelInfo { Time = 150, Icons = words[3..12] },
			new J4_1_Scene.LevelInfo { Time = 120, Icons = new[] { "fish", "duck", "milk", "book", "cat", "dog", "sun", "pen", "bag" } }
		} } };

		Txt(Obj("Level", null, -11f, 7f), string.Empty);
		GameObject board = Obj("MissionBoard", null, 0f, 0f, -2f);
		Add<MissionBoard>(board);
		// Intro plays on its own and calls StartGame at its 2-second end, lifting the pause that
		// Game set.
		Anim(board, "Intro", 2f, true, (2f, "StartGame"));
		Txt(Obj("Mission_Timer", board), string.Empty);
		// GameObject.Find returns the Mission_Timer just made under the board, which works while
		// no other active object has that name.
		Add<Timer>(GameObject.Find("Mission_Timer"));
		J4_1_CVD cvd = Add<J4_1_CVD>(Mascot(7f, 2f));
		cvd.NormalSpriteList = Sprites("CVD_Normal", 2);
		cvd.SadSpriteList = Sprites("CVD_Sad", 2);
		cvd.HappySpriteList = Sprites("CVD_Happy", 2);
		Obj("CellGroup");
		GameObject finger = Obj("Finger", null, 13f, -7f, -1f);
		Sr(finger, S("Finger", 0.5f, 0.5f));
		Add<Collider2D>(finger).size = new Vector2(0.05f, 0.05f);
		Add<Rigidbody2D>(finger);
		Add<Finger>(finger);
		GameObject delay = Obj("DelayObj");
		Add<DelayObj>(delay);
		// The state is not the default, so GenQuiz at its 1-second end fires only after something
		// plays the state.
		States(delay, "DelayObj", 1f, false, false, (1f, "GenQuiz"));
		GameObject spawner = Obj("BubbleSpawner3", null, 7f, -1f);
		BubbleSpawner bubbles = Add<BubbleSpawner>(spawner);
		// A one-shot spawner with a 0.3-second spawn time; its BubbleWrap prefab's Bubble child
		// rises for 1.5 seconds and then removes itself.
		bubbles.bOneShot = true;
		bubbles.SpawnTime = 0.3f;
		bubbles.BubbleObj = Host.Prefab("BubbleWrap");
		GameObject bubble = Obj("Bubble", bubbles.BubbleObj);
		Sr(bubble, S("Bubble", 0.5f, 0.5f));
		Add<Bubble>(bubble);
		Anim(bubble, "Rise", 1.5f, true, (1.5f, "KillSelf"));
	}

	// Hearts, counts and icons of the spelling games.
	static void Hud(int counts)
	{
		// Five hearts at x -13 to -9, each with a HeartFill child; BrokenHeart's Broken clip waits
		// to be played.
		for (int i = 0; i < 5; i++) {
			GameObject heart = Obj("Heart" + i, null, -13f + i, 7f);
			Add<Image>(heart).sprite = S("Heart");
			Obj("HeartFill", heart);
		}
		Anim(Obj("BrokenHeart"), "Broken", 1f, false);
		// One icon and count row per mission item, at y 5, 3, and so on (5 - 2i); J4_2 asks for
		// one row and J4_3 for two. Each count starts as "0", and CoinNum rewrites the text from
		// CurCount on every Update.
		for (int i = 0; i < counts; i++) {
			GameObject icon = Obj("Icon" + i, null, -13f, 5f - 2f * i);
			Add<Image>(icon);
			Add<RectTransform>(icon);
			Anim(icon, "Current", 1f, false);
			GameObject num = Obj("Num" + i, null, -12f, 5f - 2f * i);
			Txt(num, "0");
			Add<RectTransform>(num);
			Add<CoinNum>(num);
		}
	}

	static void J4_2()
	{
		J4_2_Scene scene = Game<J4_2_Scene>();
		// "red hat" and "ice-cream" need the space and '-' sprites that Letters gives at 52 and
		// 53.
		string[] words = { "red hat", "ice-cream", "apple", "big dog", "kite", "sun" };
		Words(scene, words);
		scene.BubbleLetterList = Alphabet("Bubble_");
		scene.MinusTimeObj = Host.Prefab("MinusTime");
		Txt(scene.MinusTimeObj, "-5");
		Anim(scene.MinusTimeObj, "Rise", 1f, false);
		scene.LineBarObj = Host.Prefab("LineBar");
		Sr(scene.LineBarObj, new Sprite("LineBar", 1f, 0.1f, 0f, 0.5f));
		Anim(scene.LineBarObj, "Flash", 1f, false);
		scene.BKSpriteList = Sprites("BK", 3);
		scene.ColorList = new[] { new Color(1f, 0f, 0f), new Color(0f, 1f, 0f), new Color(0f, 0f, 1f) };
		List<J4_2_Scene.LevelInfo> unit0 = new List<J4_2_Scene.LevelInfo>();
		// Ten levels: Type cycles 0, 1, 2 and Icon0 wraps through the six words, so level 6 asks
		// for "red hat" again and level 9 is Type 0 with "big dog".
		for (int i = 0; i < 10; i++) { unit0.Add(new J4_2_Scene.LevelInfo { Type = i % 3, Time = 120, Icon0 = words[i % words.Length], Num0 = 2 }); }
		scene.UnitList = new[] {
			new J4_2_Scene.UnitInfo { LevelList = unit0.ToArray() },
			new J4_2_Scene.UnitInfo { LevelList = new[] {
				new J4_2_Scene.LevelInfo { Type = 2, Time = 90, Icon0 = "ice-cream", Num0 = 2 },
				new J4_2_Scene.LevelInfo { Type = 1, Time = 90, Icon0 = "big dog", Num0 = 3 }
			} }
		};

		Txt(Obj("LevelNum", null, -11f, 7.5f), string.Empty);
		Hud(1);
		GameObject board = Obj("MissionBoard", null, 0f, 0f, -2f);
		Add<J4_2_MissionBoard>(board);
		// Intro calls BlowBubble at 0.5 seconds and StartGame at its 3-second end.
		Anim(board, "Intro", 3f, true, (0.5f, "BlowBubble"), (3f, "StartGame"));
		// Icon, count and timer each come with a _Shadow copy on the board, and both timers get a
		// Timer.
		foreach (string name in new[] { "Mission_Icon0", "Mission_Icon0_Shadow" }) { Sr(Obj(name, board), null); }
		foreach (string name in new[] { "Mission_Num0", "Mission_Num0_Shadow" }) { Txt(Obj(name, board), string.Empty); }
		foreach (string name in new[] { "Mission_Timer", "Mission_Timer_Shadow" }) {
			GameObject t = Obj(name, board);
			Txt(t, string.Empty);
			Add<Timer>(t);
		}
		// AnswerStr starts with its text off, below QuizStr at y -5.
		Txt(Obj("AnswerStr", null, 0f, -6f), string.Empty, false);
		GameObject quiz = Obj("QuizStr", null, 0f, -5f);
		Txt(quiz, string.Empty);
		Anim(quiz, "Flash", 1f, false);
		J4_2_CVD cvd = Add<J4_2_CVD>(Mascot(10f, -5f));
		cvd.SpriteList0 = Sprites("CVD_Normal", 2);
		cvd.SadSpriteList = Sprites("CVD_Sad", 2);
		cvd.HappySpriteList = Sprites("CVD_Happy", 2);
		cvd.BlowBubbleSpriteList = Sprites("CVD_Blow", 2);
		GameObject group = Obj("Bubbles");
		// Twelve bubbles in two rows of six: x = -10 + 3.5 * (i % 6) runs -10 to 7.5, and y is 3
		// for i < 6, -0.5 after, so Bubble7 is at (-6.5, -0.5). Each loops a 4-second default
		// Bubble state, and its Ball child holds the collider, the J4_2_Bubble and a Letter child.
		for (int i = 0; i < 12; i++) {
			GameObject b = Obj("Bubble" + i, group, -10f + 3.5f * (i % 6), 3f - 3.5f * (i / 6));
			Add<J4_2_Obj>(b);
			States(b, "Bubble", 4f, true, true);
			GameObject ball = Obj("Ball" + i, b);
			Sr(ball, S("Bubble", 1.5f, 1.5f));
			Add<Collider2D>(ball);
			Add<J4_2_Bubble>(ball);
			Sr(Obj("Letter", ball, 0f, 0f, -0.1f), null);
		}
		Obj("LineBarGroup");
		GameObject bk = Obj("BK", null, 0f, 0f, 10f);
		Sr(bk, null);
		for (int i = 0; i < 3; i++) { Sr(Obj("BK" + i, bk), S("BK_Deco" + i)); }
		GameObject delay = Obj("DelayObjForGenBubbles");
		Add<DelayObjForGenBubbles>(delay);
		// Delay is not played automatically; once played, GenBubbles fires at its 1.5-second end.
		Anim(delay, "Delay", 1.5f, false, (1.5f, "GenBubbles"));
	}

	static void J4_3()
	{
		J4_3_Scene scene = Game<J4_3_Scene>();
		scene.FallingSound = Clip("Falling");
		scene.JumpSound = Clip("Jump");
		string[] words = { "red hat", "ice-cream", "apple", "big dog", "kite", "cat" };
		Words(scene, words);
		// The empty prefix names these "a" to "z", while J4_2's bubble letters are Bubble_a to
		// Bubble_z.
		scene.BallLetterList = Alphabet(string.Empty);
		scene.BallSpriteList = Sprites("Ball", 3);
		scene.BKSpriteList = Sprites("BK", 2);
		scene.SkySpriteList = Sprites("Sky", 2);
		// Three units of two levels, matching LevelSelect's 2, 2, 2; Icon1 and Num1 are set on the
		// Type 1 levels and on the first Type 2 level.
		scene.UnitList = new[] {
			new J4_3_Scene.UnitInfo { LevelList = new[] {
				new J4_3_Scene.LevelInfo { Type = 0, Time = 120, Icon0 = "apple", Num0 = 2 },
				new J4_3_Scene.LevelInfo { Type = 1, Time = 120, Icon0 = "red hat", Num0 = 1, Icon1 = "kite", Num1 = 1 } } },
			new J4_3_Scene.UnitInfo { LevelList = new[] {
				new J4_3_Scene.LevelInfo { Type = 2, Time = 100, Icon0 = "ice-cream", Num0 = 1, Icon1 = "cat", Num1 = 2 },
				new J4_3_Scene.LevelInfo { Type = 0, Time = 100, Icon0 = "big dog", Num0 = 2 } } },
			new J4_3_Scene.UnitInfo { LevelList = new[] {
				new J4_3_Scene.LevelInfo { Type = 1, Time = 90, Icon0 = "kite", Num0 = 2, Icon1 = "apple", Num1 = 1 },
				new J4_3_Scene.LevelInfo { Type = 2, Time = 90, Icon0 = "cat", Num0 = 3 } } }
		};

		Txt(Obj("LevelNum", null, -11f, 7.5f), string.Empty);
		Hud(2);
		GameObject board = Obj("MissionBoard", null, 0f, 0f, -2f);
		Add<J4_3_MissionBoard>(board);
		Anim(board, "Intro", 3f, true, (3f, "StartGame"));
		Sr(Obj("Mission_Icon0", board), null);
		Txt(Obj("Mission_Num0", board), string.Empty);
		Txt(Obj("Mission_Timer", board), string.Empty);
		Add<Timer>(GameObject.Find("Mission_Timer"));
		// The two-item mission objects start hidden, sprites and texts off.
		foreach (string name in new[] { "Mission_2Icon0", "Mission_2Icon1" }) { Sr(Obj(name, board), null, false); }
		foreach (string name in new[] { "Mission_2Num0", "Mission_2Num1" }) { Txt(Obj(name, board), string.Empty, false); }
		// Unlike the other two boards this one has a Btn_Start, and its Intro clip still calls
		// StartGame at 3 seconds.
		Add<Btn_Start>(Button("Btn_Start", board, 0f, -3f));
		J4_3_CVD cvd = Add<J4_3_CVD>(Mascot(10f, -5f));
		cvd.SpriteList0 = Sprites("CVD_Normal", 2);
		cvd.SadSpriteList = Sprites("CVD_Sad", 2);
		cvd.HappySpriteList = Sprites("CVD_Happy", 2);
		GameObject balls = Obj("Balls");
		// Fourteen balls in two rows of seven: x = -10.5 + 3 * (i % 7) runs -10.5 to 7.5, and y is
		// 2, then -0.5; each has a 1.2 by 1.2 collider and a Letter child, and no sprite of its
		// own yet.
		for (int i = 0; i < 14; i++) {
			GameObject ball = Obj("Ball" + i, balls, -10.5f + 3f * (i % 7), 2f - 2.5f * (i / 7));
			Sr(ball, null);
			Add<Collider2D>(ball).size = new Vector2(1.2f, 1.2f);
			Add<J4_3_Obj>(ball);
			Sr(Obj("Letter", ball, 0f, 0f, -0.1f), null);
		}
		Sr(Obj("BK", null, 0f, 0f, 10f), null);
		GameObject spider = Obj("Spider", null, -12f, -7f);
		Sr(spider, S("Spider_Normal0"));
		Spider sp = Add<Spider>(spider);
		sp.SpriteList0 = Sprites("Spider_Normal", 2);
		sp.SadSpriteList = Sprites("Spider_Sad", 2);
		sp.WalkSpriteList = Sprites("Spider_Walk", 2);
		// Walk is the spider's default state and does not loop.
		States(spider, "Walk", 1f, false, true);
		// AnsZone is an empty object that only marks the position (0, -5).
		Obj("AnsZone", null, 0f, -5f);
		GameObject delay = Obj("DelayObjForGenBalls");
		Add<DelayObjForGenBalls>(delay);
		Anim(delay, "Delay", 1.5f, false, (1.5f, "GenBalls"));
	}
}
