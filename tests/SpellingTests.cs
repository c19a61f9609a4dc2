/*
 * Plays the two spelling games by tapping. In J4_2 letters are picked from bubbles, and in J4_3
 * from balls. The tests check how quiz words are masked, how taps fill them in, what right and
 * wrong taps earn or cost, and when a level ends. The helpers open each game as a VIP teacher at a
 * chosen level, can edit the scene's word data before its first frame, and read the word back from
 * QuizStr or from the AnsZone sprites.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J9 bubble spelling and J10 ball spelling, with the masking and typing rules they share.
public class SpellingTests
{
	static J4_2_Scene Bubbles(int level, System.Action edit = null)
	{
		// Play.Open runs edit after loading and before the first frame, so changed word data is
		// used from the start.
		Play.Open("J4_2", edit, ("Account", "A2001"), ("VIP", 1), ("GameID", "J4_2"), ("CurLevel", level));
		Play.Do("wait 3.2");
		return Play.Get<J4_2_Scene>("Scene");
	}

	static J4_3_Scene Balls(int level, System.Action edit = null)
	{
		Play.Open("J4_3", edit, ("Account", "A2001"), ("VIP", 1), ("GameID", "J4_3"), ("CurLevel", level));
		// The ball game takes no taps on balls until Btn_Start is clicked.
		Play.Do("click Btn_Start");
		return Play.Get<J4_3_Scene>("Scene");
	}

	// Taps the bubble carrying each letter in turn; spaces and hyphens have none.
	static void TapBubbles(string letters)
	{
		foreach (char c in letters) {
			// Clicks the first child of the first active, unpicked J4_2_Obj carrying the letter.
			// Skipping picked bubbles sends a doubled letter to a second bubble.
			GameObject bubble = Play.Obj("Bubbles").GetComponentsInChildren<J4_2_Obj>()
				.Where(o => o.bActive && o.text == c.ToString() && !o.transform.GetChild(0).GetComponent<J4_2_Bubble>().bPicked)
				.Select(o => o.transform.GetChild(0).gameObject).First();
			Play.Click(bubble);
		}
	}

	static void TapBalls(string letters)
	{
		foreach (char c in letters) {
			// Only balls with an enabled collider are candidates; spaces and hyphens must be left
			// out of letters.
			Play.Click(Play.Obj("Balls").GetComponentsInChildren<J4_3_Obj>()
				.First(o => o.text == c.ToString() && o.GetComponent<Collider2D>().enabled).gameObject);
		}
	}

	// The word that the AnsZone shows, from its letter sprites.
	static string Shown()
	{
		// Rebuilds the shown word from sprite names in hierarchy order, with the sprite named
		// space turned into a blank.
		return string.Concat(Play.Obj("AnsZone").GetComponentsInChildren<SpriteRenderer>().Select(r => r.sprite.name == "space" ? " " : r.sprite.name));
	}

	static string Current(string[] words, string masked)
	{
		// Returns the first quiz word of the same length that agrees with every unmasked letter.
		// For example, "___ hat" matches "red hat".
		return words.First(w => w.Length == masked.Length && w.Zip(masked, (a, b) => b == '_' || a == b).All(x => x));
	}

	[Fact]
	public void J9_SpellingTheWordTwiceCompletesTheLevel()
	{
		J4_2_Scene scene = Bubbles(0);
		string quiz = Play.Text("QuizStr");
		Assert.True(quiz == "___ hat" || quiz == "red ___", quiz);
		// Spelling level 0's word fills QuizStr, adds five LineBar clones, makes CVD happy and
		// earns one coin.
		TapBubbles("redhat");
		Assert.Equal(5, Play.All("LineBar(Clone)").Count());
		Assert.Equal("red hat", Play.Text("QuizStr"));
		Assert.StartsWith("CVD_Happy", Play.Get<SpriteRenderer>("CVD").sprite.name);
		Assert.Equal(1, Play.Get<CoinNum>("Num0").CurCount);
		// After 1.6 s a new mask comes up and the bars are cleared. A second spelling then
		// completes the level.
		Play.Do("wait 1.6");
		Assert.Contains("_", Play.Text("QuizStr"));
		Assert.Empty(Play.All("LineBar(Clone)"));
		TapBubbles("redhat");
		Play.Do("wait 0.1");
		Assert.True(scene.bLevelComplete);
	}

	[Fact]
	public void WrongBubbleCostsFiveSecondsAndBringsNewBubbles()
	{
		J4_2_Scene scene = Bubbles(3);
		Play.Do("wait 1");
		string before = Play.Text("Timer");
		// d is wrong for this level's word. The taps on b, i and g that follow are ignored, so
		// GetCurString stays "d" until the 1.6 s wait clears it.
		TapBubbles("dbig");
		Play.Do("wait 0.1");
		// Converts both mm:ss readings to seconds. For example, 01:27 before and 01:22 after gives
		// 87 − 82 = 5. Allowing 5 or 6 covers a tick during the 0.1 s wait.
		int lost = int.Parse(before.Substring(3)) + 60 * int.Parse(before.Substring(0, 2)) - int.Parse(Play.Text("Timer").Substring(3)) - 60 * int.Parse(Play.Text("Timer").Substring(0, 2));
		Assert.InRange(lost, 5, 6);
		Assert.Single(Play.All("MinusTime(Clone)"));
		Assert.StartsWith("CVD_Sad", Play.Get<SpriteRenderer>("CVD").sprite.name);
		Assert.Equal("d", scene.GetCurString());
		Play.Do("wait 1.6");
		Assert.Equal(string.Empty, scene.GetCurString());
		TapBubbles("big");
		// The space after big is added without a tap.
		Assert.Equal("big ", scene.GetCurString());
	}

	[Fact]
	public void MaskingTypesHideHalfTwoThirdsOrAllLetters()
	{
		Bubbles(1);
		// Level 1's nine-character quiz hides 4 or 5 letters, level 2 hides all five, and level 6
		// hides one of the two words, as level 0 does.
		string two = Play.Text("QuizStr");
		Assert.Equal(9, two.Length);
		Assert.InRange(two.Count(c => c == '_'), 4, 5);
		Bubbles(2);
		Assert.Equal("_____", Play.Text("QuizStr"));
		Bubbles(6);
		string half = Play.Text("QuizStr");
		Assert.True(half == "___ hat" || half == "red ___", half);
	}

	[Fact]
	public void HyphensAreTypedBySelvesAndTheLevelNumberCountsWithinItsUnit()
	{
		J4_2_Scene scene = Bubbles(10);
		// Level 10 shows as 1 because it is the first level of the second ten-level unit. The
		// hyphen after ice is added without a tap.
		Assert.Equal("1", Play.Text("LevelNum"));
		TapBubbles("ice");
		Assert.Equal("ice-", scene.GetCurString());
	}

	[Fact]
	public void DotsAndBracketsAreTypedBySelvesToo()
	{
		// The edit sets both the quiz entry and the level's Icon0 to a word with dots and
		// brackets. Tapping only its letters must finish that word and earn a coin.
		Bubbles(0, () => Play.Get<J4_2_Scene>("Scene").QuizStringList[0] = Play.Get<J4_2_Scene>("Scene").UnitList[0].LevelList[0].Icon0 = "mr. red (hat)");
		TapBubbles("mrredhat");
		Assert.Equal("mr. red (hat)", Play.Text("QuizStr"));
		Assert.Equal(1, Play.Get<CoinNum>("Num0").CurCount);
		// The ball game gets the same check through its quiz entry 2.
		Balls(0, () => Play.Get<J4_3_Scene>("Scene").QuizStringList[2] = Play.Get<J4_3_Scene>("Scene").UnitList[0].LevelList[0].Icon0 = "mr. lee");
		TapBalls("mrlee");
		Assert.Equal("mr. lee", Shown());
		Assert.Equal(1, Play.Get<CoinNum>("Num0").CurCount);
	}

	[Fact]
	public void J10_SpellingBothGoalsCompletesTheLevelAndSaddensTheSpider()
	{
		J4_3_Scene scene = Balls(1);
		Assert.Null(GameObject.Find("MissionBoard"));
		Assert.StartsWith("Spider_Walk", Play.Get<SpriteRenderer>("Spider").sprite.name);
		// The spider starts walking at speed 1/120.
		Assert.Equal(1f / 120f, Play.Get<Animator>("Spider").speed);
		for (int round = 0; round < 2; round++) {
			// Each round reads the current target from the mask and types its first letter. Typed
			// and untyped letters must then differ in colour, and finishing the word must show it
			// in full.
			string word = Current(scene.QuizStringList, Shown());
			TapBalls(word.Substring(0, 1));
			Color typed = Play.Obj("AnsZone").GetComponentsInChildren<SpriteRenderer>()[0].color;
			Color rest = Play.Obj("AnsZone").GetComponentsInChildren<SpriteRenderer>()[2].color;
			Assert.NotEqual(typed.ToString(), rest.ToString());
			TapBalls(word.Substring(1).Replace(" ", "").Replace("-", ""));
			Assert.Equal(word, Shown());
			Play.Do("wait 1.6");
		}
		// Once both goal words are done, the two counters add up to 0, the level is complete and
		// the spider turns sad.
		Assert.Equal(0, Play.Get<CoinNum>("Num0").CurCount + Play.Get<CoinNum>("Num1").CurCount);
		Assert.True(scene.bLevelComplete);
		Assert.StartsWith("Spider_Sad", Play.Get<SpriteRenderer>("Spider").sprite.name);
	}

	[Fact]
	public void FiveWrongBallsLoseEveryHeartAndEndTheGame()
	{
		J4_3_Scene scene = Balls(0);
		string masked = Shown();
		for (int i = 4; i >= 0; i--) {
			// A ball not carrying "a" is taken as a wrong tap. Each one turns off a heart from
			// Heart4 down to Heart0, plays BrokenHeart and leaves the word unchanged.
			J4_3_Obj wrong = Play.Obj("Balls").GetComponentsInChildren<J4_3_Obj>().First(o => o.text != "a");
			Play.Click(wrong.gameObject);
			Assert.False(Play.Get<Image>("Heart" + i).enabled);
			Assert.True(Play.Get<Animation>("BrokenHeart").isPlaying);
			Assert.Equal(masked, Shown());
			Play.Do("wait 1.6");
		}
		// After the fifth wrong ball no hearts are left, and the game is over.
		Assert.True(scene.bGameOver);
		Assert.True(Play.Played("GameOver"));
	}

	[Fact]
	public void OneGoalLevelHidesTheSecondCount()
	{
		Balls(3);
		// A one-goal level hides Num1 and Icon1 and moves Icon0 to y = −75.
		Assert.False(Play.Get<Text>("Num1").enabled);
		Assert.False(Play.Get<Image>("Icon1").enabled);
		Assert.Equal(-75f, Play.Get<RectTransform>("Icon0").localPosition.y);
	}
}
