/*
 * Checks three game rules by driving real scenes through Play: the J4_2 level clock, the J4_3
 * sound switch kept in the PlaySound preference, and how letter sprites are laid out into words by
 * ST_Util.MakeWord and J4_3_Scene.MakeWord. Each test starts with Play.Open, which resets the host
 * and then applies only the preferences it is given. No test depends on another.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J11 level timer, J12 sound on and off and J13 words from letter sprites.
public class GameRulesTests
{
	[Fact]
	public void J11_TimerStandsStillWhilePausedThenCountsDownToGameOver()
	{
		Play.Open("J4_2", ("Account", "A2001"), ("VIP", 1), ("GameID", "J4_2"), ("CurLevel", 10));
		// The clock still reads 01:30 two seconds after opening, so it is not yet counting during
		// the level's opening.
		Play.Do("wait 2");
		Assert.Equal("01:30", Play.Text("Timer"));
		// After 11.2 s more the clock has lost about ten seconds. Either 01:20 or 01:21 is
		// accepted, leaving a one-second margin for when the countdown began.
		Play.Do("wait 11.2");
		Assert.Contains(Play.Text("Timer"), new[] { "01:20", "01:21" });
		// Waiting 81 s more goes past the 80 or 81 s still left. The clock must stop at 00:00
		// rather than go below it, and the scene must raise bGameOver and start the GameOver
		// animation.
		Play.Do("wait 81");
		Assert.Equal("00:00", Play.Text("Timer"));
		Assert.True(Play.Get<J4_2_Scene>("Scene").bGameOver);
		Assert.True(Play.Played("GameOver"));
		Play.Do("key Escape");
		Assert.Equal("LevelSelect", Play.Scene);
	}

	[Fact]
	public void J12_SoundButtonTurnsTheGamesSoundsOffAndOn()
	{
		Play.Open("J4_3", ("Account", "A2001"), ("VIP", 1), ("GameID", "J4_3"), ("CurLevel", 0));
		Assert.Equal("SoundOn", Play.Get<Image>("Btn_Sound").sprite.name);
		// Btn_Start begins the round. One tap on Btn_Sound stores PlaySound 0 and swaps the
		// button's sprite to SoundOff.
		Play.Do("click Btn_Start", "click Btn_Sound");
		Assert.Equal(0, Play.Pref("PlaySound"));
		Assert.Equal("SoundOff", Play.Get<Image>("Btn_Sound").sprite.name);
		Play.Do("click Ball0");
		// Play.Sounds lists only clips that are playing now, so an empty list means the ball tap
		// made no sound.
		Assert.Empty(Play.Sounds());
		// A second tap on Btn_Sound stores PlaySound 1, and the next ball tap must be heard as
		// Dong.
		Play.Do("wait 1.6", "click Btn_Sound", "click Ball1");
		Assert.Equal(1, Play.Pref("PlaySound"));
		Assert.Contains("Dong", Play.Sounds());
	}

	/// <summary>
	/// Returns the word's letter renderers in hierarchy order, which these tests treat as reading
	/// order.
	/// </summary>
	static SpriteRenderer[] Letters(GameObject word) { return word.GetComponentsInChildren<SpriteRenderer>(); }

	[Fact]
	public void J13_OneRowWordStandsSideBySideAndCentred()
	{
		Play.Open("J4_1");
		J4_1_Scene scene = Play.Get<J4_1_Scene>("Scene");
		GameObject word = ST_Util.MakeWord(scene.WordObj, scene.LetterObj, "MILK", scene.LetterSpriteList, Color.white);
		SpriteRenderer[] letters = Letters(word);
		Assert.Equal("MILK", string.Concat(letters.Select(l => l.sprite.name)));
		// Each letter's left edge must meet the previous letter's right edge to four decimal
		// places, with no gap and no overlap.
		for (int i = 1; i < letters.Length; i++) { Assert.Equal(letters[i - 1].bounds.max.x, letters[i].bounds.min.x, 4); }
		// The bounds of the whole word must be centred on x = 0.
		Assert.Equal(0f, ST_Util.GetMaxBounds(word).center.x, 4);
	}

	[Fact]
	public void TwoRowWordSplitsAtTheFirstSpaceWithBothRowsCentredInTwoColours()
	{
		Play.Open("J4_3");
		J4_3_Scene scene = Play.Get<J4_3_Scene>("Scene");
		Color first = new Color(1f, 0f, 0f), second = new Color(0f, 0f, 1f);
		// The space is dropped from the sprites, so "red hill" gives seven letters: indices 0–2
		// spell red and 3–6 spell hill.
		GameObject word = J4_3_Scene.MakeWord(scene.WordObj, scene.LetterObj, "red hill", scene.LetterSpriteList, first, 3, second, 0f, 0f, true);
		SpriteRenderer[] letters = Letters(word);
		Assert.Equal("redhill", string.Concat(letters.Select(l => l.sprite.name)));
		Assert.All(letters.Take(3), l => Assert.Equal(first.ToString(), l.color.ToString()));
		Assert.All(letters.Skip(3), l => Assert.Equal(second.ToString(), l.color.ToString()));
		// Every letter of hill must sit exactly one unit below the first letter of red.
		Assert.All(letters.Skip(3), l => Assert.Equal(letters[0].transform.position.y - 1f, l.transform.position.y, 4));
		// Each row's centre is the midpoint of its outer edges. Equal midpoints mean the two rows
		// share one centre line.
		float top = (letters[0].bounds.min.x + letters[2].bounds.max.x) / 2f;
		float bottom = (letters[3].bounds.min.x + letters[6].bounds.max.x) / 2f;
		Assert.Equal(top, bottom, 4);
		Assert.Equal(0f, ST_Util.GetMaxBounds(word).center.x, 4);
	}

	[Fact]
	public void SizeOfWordAddsUpTheFontsAdvances()
	{
		Font font = new Font("Plain");
		font.widths['W'] = 1f;
		GameObject go = new GameObject("Label");
		Text text = go.AddComponent<Text>();
		text.font = font;
		text.fontSize = 20;
		// Only W has a width set in this font. The expected 50 for the four characters of "Wa b"
		// at size 20 therefore also rests on what the Font returns for unset characters.
		Assert.Equal(50f, J4_3_Scene.GetSizeOfWord(text, "Wa b"));
	}
}
