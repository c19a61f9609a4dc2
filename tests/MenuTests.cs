/*
 * Walks the game and level menus the way a player taps through them. GameSelect highlights the
 * saved game and records a new pick in GameIdx and GameID at once. LevelSelect colours the
 * unlocked levels, pages through units, and opens a level or goes back. Each test seeds
 * preferences through Play.Open, then checks objects, texts, preferences and the current scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J4 game select and J5 level select, as the player taps through them.
public class MenuTests
{
	/// <summary>
	/// Looks a child up under a named parent, because each game entry has a child with the same
	/// name, such as Icon_bk.
	/// </summary>
	static GameObject Child(string parent, string name) { return ST_Util.FindDescendantObject(Play.Obj(parent), name); }

	[Fact]
	public void J4_SavedGameIsHighlightedAndTappingAnotherMovesIt()
	{
		// Only GameIdx 2 is seeded. The scene itself must derive GameID J4_3 from that index and
		// write J4_1_Version.
		Play.Open("GameSelect", ("GameIdx", 2));
		Assert.True(Child("Game2", "Icon_bk").GetComponent<Renderer>().enabled);
		Assert.True(Play.Get<Animation>("Game2").isPlaying);
		Assert.Equal("J4_3", Play.Pref("GameID"));
		Assert.Equal("1.0", Play.Pref("J4_1_Version"));

		// Tapping the first game's icon moves the highlight and the animation from Game2 to Game0.
		// It saves index 0 and ID J4_1 before Btn_Play is pressed.
		Play.Do("click Icon_J4_1");
		Assert.True(Child("Game0", "Icon_bk").GetComponent<Renderer>().enabled);
		Assert.False(Child("Game2", "Icon_bk").GetComponent<Renderer>().enabled);
		Assert.False(Play.Get<Animation>("Game2").isPlaying);
		Assert.Equal(0, Play.Pref("GameIdx"));
		Assert.Equal("J4_1", Play.Pref("GameID"));
		Play.Do("click Btn_Play");
		Assert.Equal("LevelSelect", Play.Scene);
	}

	[Fact]
	public void EscapeQuitsTheGameSelect()
	{
		Play.Open("GameSelect");
		Play.Do("key Escape");
		Assert.True(Host.quit);
	}

	static void OpenLevels(int game, int lastLevel)
	{
		// Seeds a VIP teacher with the game at index game, whose ID is J4_ followed by game + 1.
		// For example, game 1 gives J4_2 and the key A2001_J4_2_LastLevel, which holds lastLevel.
		Play.Open("LevelSelect", ("VIP", 1), ("Account", "A2001"), ("GameIdx", game), ("GameID", "J4_" + (game + 1)),
			("A2001_J4_" + (game + 1) + "_LastLevel", lastLevel));
	}

	[Fact]
	public void J5_LevelsUpToTheLastAreInColourAndOpenTheGame()
	{
		// With LastLevel 2, unit 1 enables three coloured buttons (levels 0–2) and shows seven
		// grey ones, so the unit holds ten levels.
		OpenLevels(1, 2);
		Assert.Equal("Unit 1", Play.Text("Unit_Label"));
		Assert.Equal("Unit 1", Play.Text("Unit_Label_Shadow"));
		Assert.Equal(3, Play.All("LevelButton(Clone)").Count(b => b.GetComponent<Collider2D>().enabled));
		Assert.Equal(7, Play.All("LevelButton_Gray(Clone)").Count());
		// The grey buttons cover levels 3–9, so the seventh one is level index 9. It is labelled
		// 10, with Num0 showing Digit1 and Num1 showing Digit0.
		GameObject tenth = Play.Obj("LevelButton_Gray(Clone)", 7);
		Assert.Equal("Digit1", ST_Util.FindDescendantObject(tenth, "Num0").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Digit0", ST_Util.FindDescendantObject(tenth, "Num1").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Side1", Play.Get<Image>("Side").sprite.name);
		Assert.Contains("Music1", Play.Sounds());

		// Clicking the third coloured button stores CurLevel 2 and opens the game's scene.
		Play.Do("click LevelButton(Clone) 3");
		Assert.Equal(2, Play.Pref("CurLevel"));
		Assert.Equal("J4_2", Play.Scene);
	}

	[Fact]
	public void PageButtonsChangeTheUnitAndHideAtTheEnds()
	{
		OpenLevels(1, 2);
		// Unit 1 is the first unit, so it has no previous-page button.
		Assert.Null(GameObject.Find("Btn_PrePage"));
		// Unit 2 holds levels 10 and 11, both past LastLevel 2, so all its buttons are grey. It is
		// the last unit, so the next-page button goes away, and the preference 1-GameUnit now
		// holds 1.
		Play.Do("click Btn_NextPage");
		Assert.Equal("Unit 2", Play.Text("Unit_Label"));
		Assert.Equal(2, Play.All("LevelButton_Gray(Clone)").Count());
		Assert.Empty(Play.All("LevelButton(Clone)"));
		Assert.Null(GameObject.Find("Btn_NextPage"));
		Assert.Equal(1, Play.Pref("1-GameUnit"));

		// Going back to unit 1 hides the previous-page button again and brings back the next-page
		// button.
		Play.Do("click Btn_PrePage");
		Assert.Equal("Unit 1", Play.Text("Unit_Label"));
		Assert.Null(GameObject.Find("Btn_PrePage"));
		Assert.NotNull(GameObject.Find("Btn_NextPage"));
	}

	[Fact]
	public void OneUnitGameShowsLevelsWithoutPageButtonsAndEscapeGoesBack()
	{
		// Game index 0 has a single unit. Its label reads Levels instead of a unit number, it has
		// no page buttons, and only level 0 is coloured.
		OpenLevels(0, 0);
		Assert.Equal("Levels", Play.Text("Unit_Label"));
		Assert.Null(GameObject.Find("Btn_PrePage"));
		Assert.Null(GameObject.Find("Btn_NextPage"));
		Assert.Single(Play.All("LevelButton(Clone)"));
		// Escape from LevelSelect returns to GameSelect.
		Play.Do("key Escape");
		Assert.Equal("GameSelect", Play.Scene);
	}
}
