/*
 * Tests a word-search scene through the Play driver. Start opens the scene with account, VIP, game
 * and level settings, then waits for it to build. Cell and Letter read the 9 by 12 grid of cell
 * children by row-major index, and Trace finds the current answer in that grid and drags across
 * it. The tests then check strokes, sounds, the mascot sprite, the pickable flag and level
 * completion.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// J8 word search (and the level completion and timer rules it runs through).
public class WordSearchTests
{
	static J4_1_Scene Start(int level = 0, System.Action edit = null)
	{
		// The optional edit is handed to Play.Open; the last test uses it to change the first
		// level's icons.
		Play.Open("J4_1", edit, ("Account", "A2001"), ("VIP", 1), ("GameID", "J4_1"), ("CurLevel", level));
		Play.Do("wait 2.5");
		return Play.Get<J4_1_Scene>("Scene");
	}

	/// <summary>
	/// Row-major with 12 cells per row, so row 2, column 3 is child 27.
	/// </summary>
	static Vector3 Cell(int row, int column) { return Play.Obj("CellGroup").transform.GetChild(row * 12 + column).position; }
	static string Letter(int row, int column) { return Play.Obj("CellGroup").transform.GetChild(row * 12 + column).GetComponent<J4_1_Obj>().text; }

	// Drags the finger over the answer where it stands in one row or column of the grid, from the
	// gap before its first cell, so that the finger enters that cell even if it rests there.
	static void Trace(string word)
	{
		for (int r = 0; r < 9; r++) {
			for (int c = 0; c < 12; c++) {
				// The bounds test comes first so && skips Letter calls past the row's end; a
				// 4-letter word at column 9 gives 13 > 12.
				bool inRow = c + word.Length <= 12 && Enumerable.Range(0, word.Length).All(i => Letter(r, c + i) == word[i].ToString());
				bool inColumn = r + word.Length <= 9 && Enumerable.Range(0, word.Length).All(i => Letter(r + i, c) == word[i].ToString());
				if (inRow || inColumn) {
					Vector3 a = Cell(r, c), b = inRow ? Cell(r, c + word.Length - 1) : Cell(r + word.Length - 1, c);
					Vector3 gap = inRow ? new Vector3(a.x - 0.5f, a.y, 0f) : new Vector3(a.x, a.y + 0.5f, 0f);
					Play.Do(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", gap.x, gap.y, b.x, b.y));
					return;
				}
			}
		}
		Assert.Fail(word + " is not in the grid");
	}

	[Fact]
	public void J8_FindingEveryWordCompletesTheLevel()
	{
		J4_1_Scene scene = Start();
		Assert.Equal(9, Host.Objects.Count(o => o.GetComponent<Word>() != null));
		Assert.Equal(108, Play.Obj("CellGroup").transform.childCount);

		Trace(scene.AnsString);
		Assert.Single(Play.All("Stroke(Clone)"));
		Assert.Contains(Play.Sounds(), s => s.StartsWith("Say_"));
		Assert.StartsWith("CVD_Happy", Play.Get<SpriteRenderer>("CVD").sprite.name);
		// AnsString is read again for each drag, so it must move to the next word after every
		// find.
		for (int i = 1; i < 9; i++) {
			Play.Do("wait 1.1");
			Trace(scene.AnsString);
		}
		Play.Do("wait 0.2");
		Assert.True(scene.bLevelComplete);
		Assert.Equal(9, Play.All("Stroke(Clone)").Count());
		Assert.True(Play.Get<Animation>("LevelComplete").isPlaying);
	}

	[Fact]
	public void WrongLetterMakesTheMascotSadAndWaitsForTheReaction()
	{
		J4_1_Scene scene = Start();
		string answer = scene.AnsString;
		// Takes the first cell whose letter differs from the answer's first letter; a drag that
		// starts and ends at the same point acts as a tap.
		int wrong = Enumerable.Range(0, 108).First(i => Letter(i / 12, i % 12) != answer.Substring(0, 1));
		Vector3 p = Cell(wrong / 12, wrong % 12);
		Play.Do(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {0} {1}", p.x, p.y));
		Assert.False(scene.bPickable);
		Assert.Contains("OhNo", Play.Sounds());
		Assert.StartsWith("CVD_Sad", Play.Get<SpriteRenderer>("CVD").sprite.name);
		Play.Do("wait 0.5");
		Assert.NotEmpty(Play.All("BubbleWrap(Clone)"));
		Play.Do("wait 1.6");
		Assert.True(scene.bPickable);
		Assert.Equal(answer, scene.AnsString);
	}

	[Fact]
	public void LevelOfFewerThanNineWordsStarts()
	{
		J4_1_Scene scene = Start(0, () => Play.Get<J4_1_Scene>("Scene").UnitList[0].LevelList[0].Icons = new[] { "cat", "dog", "sun", "pen" });
		// Four icons give four Word objects, while the grid keeps all 108 cells.
		Assert.Equal(4, Host.Objects.Count(o => o.GetComponent<Word>() != null));
		Assert.Equal(108, Play.Obj("CellGroup").transform.childCount);
		Trace(scene.AnsString);
		Assert.Single(Play.All("Stroke(Clone)"));
	}
}
