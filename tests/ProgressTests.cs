/*
 * Checks that a game's LastLevel preference, keyed by account and game ID, is kept in step with
 * the school server. Opening LevelSelect compares the device's value with the server's record and
 * keeps the higher one. Finishing a J4_2 level raises the value and uploads it, except for VIP.
 * Each Server points HttpClient's default proxy at a local port, so the game's requests reach it.
 * With running: false nothing listens there, which is how failures are tested.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// J6 progress sync at level select and J7 level complete, against the school server stand-in.
public class ProgressTests
{
	const string Status = "/WebExtraGame.asmx/Game_GetUserData?ACCOUNT_ID=S1001&GAME_ID=J4_2";

	static void OpenLevels(int lastLevel, params (string key, object value)[] more)
	{
		// The entries in more come first, then the v1 student defaults. Play.Open writes them in
		// order, so a default overrides any key in more that has the same name.
		Play.Open("LevelSelect", more.Concat(new (string, object)[] { ("CHS_SERVER", 0), ("Account", "S1001"), ("GameIdx", 1), ("GameID", "J4_2"),
			("J4_2_Version", "1.0"), ("S1001_J4_2_LastLevel", lastLevel) }).ToArray());
		Play.Do("wait 0.1");
	}

	static void Save(Server server, int lastLevel)
	{
		// Writes a record directly on the server. For example, lastLevel 5 sends the URL-escaped
		// status {"Version":"1.0","LastLevel":5}.
		server.Get("/WebExtraGame.asmx/Game_SetUserData?ACCOUNT_ID=S1001&GAME_ID=J4_2&STATUS="
			+ Uri.EscapeDataString("{\"Version\":\"1.0\",\"LastLevel\":" + lastLevel + "}"));
	}

	/// <summary>
	/// Within unit 1 this count is LastLevel + 1; for example, LastLevel 5 gives 6 coloured
	/// buttons.
	/// </summary>
	static int Coloured() { return Play.All("LevelButton(Clone)").Count(); }

	[Fact]
	public void J6_ServerAheadRaisesTheLocalLastLevel()
	{
		using (Server server = new Server()) {
			// The server holds 5 and the device holds 2. After the sync the preference is 5, six
			// buttons are coloured, and ConnectingMsg is gone.
			Save(server, 5);
			OpenLevels(2);
			Assert.Equal(5, Play.Pref("S1001_J4_2_LastLevel"));
			Assert.Equal(6, Coloured());
			Assert.False(Play.Shown("ConnectingMsg"));
		}
	}

	[Fact]
	public void LocalAheadOrNoRecordIsSavedToTheServer()
	{
		using (Server server = new Server()) {
			// With no record on the server, the device's 3 is uploaded. Passing through GameSelect
			// makes LevelSelect open and sync again, and that sync replaces the record with 4.
			OpenLevels(3);
			Assert.Contains("\\u0022LastLevel\\u0022:3", server.Get(Status).Replace("&quot;", "\""));
			Play.Open("GameSelect");
			OpenLevels(4);
			Assert.Contains("\\u0022LastLevel\\u0022:4", server.Get(Status).Replace("&quot;", "\""));
		}
	}

	[Fact]
	public void UnreachableServerStillBuildsButtonsButIgnoresTaps()
	{
		using (new Server(running: false)) {
			// Nothing answers, so Server Error and Btn_OK show. The three buttons for LastLevel 2
			// are still built, but a tap on one must not leave the scene.
			OpenLevels(2);
			Assert.True(Play.Shown("Server Error"));
			Assert.True(Play.Shown("Btn_OK"));
			Assert.Equal(3, Coloured());
			Play.Do("click LevelButton(Clone)");
			Assert.Equal("LevelSelect", Play.Scene);
		}
	}

	[Fact]
	public void V2ProgressGoesThroughTheStudentsTrajectory()
	{
		using (new Server()) {
			Play.Open("SignIn");
			// Signs in by mobile number through the v2 route, so progress keys now use student ID
			// 70001.
			Play.Do("type AccountField 13800000001", "type PasswordField 1111", "click SignIn", "wait 0.2");
			Host.Prefs["GameIdx"] = 1;
			Host.Prefs["GameID"] = "J4_2";
			Host.Prefs["70001_J4_2_LastLevel"] = 4;
			// Host.Load is called directly so that the sign-in preferences survive; Play.Open
			// would reset the host first.
			Host.Load("LevelSelect");
			Play.Do("wait 0.2");
			// The device's 4, with no record yet, is saved, and the reply is logged to Console
			// with error 0.
			Assert.Contains(Play.Console, l => l.StartsWith("Save game data: {\"error\":0"));
			// Dropping the device's value to 1 and reopening brings 4 back from the server, so
			// five buttons are coloured.
			Host.Prefs["70001_J4_2_LastLevel"] = 1;
			Host.Load("LevelSelect");
			Play.Do("wait 0.2");
			Assert.Equal(4, Play.Pref("70001_J4_2_LastLevel"));
			Assert.Equal(5, Coloured());
		}
	}

	// Spells the bubble game's word until the level is complete.
	static J4_2_Scene CompleteBubbleLevel(int level, params (string key, object value)[] prefs)
	{
		// Opens J4_2 at the given level, waits out the 3.2 s opening, and spells each target word
		// until bLevelComplete is set. prefs come before the v1 student defaults.
		Play.Open("J4_2", prefs.Concat(new (string, object)[] { ("CHS_SERVER", 0), ("Account", "S1001"), ("GameID", "J4_2"),
			("J4_2_Version", "1.0"), ("CurLevel", level) }).ToArray());
		J4_2_Scene scene = Play.Get<J4_2_Scene>("Scene");
		Play.Do("wait 3.2");
		while (!scene.bLevelComplete) {
			// The target is the quiz entry at GetIcon0Idx with spaces and hyphens removed, because
			// those characters have no bubbles.
			string word = scene.QuizStringList[scene.GetIcon0Idx()].Replace(" ", "").Replace("-", "");
			foreach (char c in word) {
				// Skipping picked bubbles makes a letter that appears twice use two different
				// bubbles.
				Play.Click(Play.Obj("Bubbles").GetComponentsInChildren<J4_2_Obj>()
					.First(o => o.bActive && o.text == c.ToString() && !o.GetComponentsInChildren<J4_2_Bubble>()[0].bPicked).transform.GetChild(0).gameObject);
			}
			// The 1.6 s wait lets the next round come up before the loop checks bLevelComplete
			// again.
			Play.Do("wait 1.6");
		}
		return scene;
	}

	[Fact]
	public void J7_CompletedLevelIsSavedAndCheeredAndBtnNextGoesBack()
	{
		using (Server server = new Server()) {
			// Finishing level 0 raises LastLevel to 1 both locally and on the server. It also
			// starts LevelComplete, spawns Piece clones and plays Cheers.
			CompleteBubbleLevel(0);
			Assert.Equal(1, Play.Pref("S1001_J4_2_LastLevel"));
			Assert.Contains("\\u0022LastLevel\\u0022:1", server.Get(Status).Replace("&quot;", "\""));
			Assert.True(Play.Played("LevelComplete"));
			Assert.NotEmpty(Play.All("Piece(Clone)"));
			Assert.Contains("Cheers", Play.Sounds());
			Play.Do("click Btn_Next");
			Assert.Equal("LevelSelect", Play.Scene);
		}
	}

	[Fact]
	public void VipProgressStaysLocalAndTheLastLevelShowsAllCleared()
	{
		using (Server server = new Server()) {
			// Finishing level 11 as VIP gives LastLevel 12 and shows AllLevelCleared instead of
			// LevelComplete. The server's reply is still expected to contain 10300 rather than an
			// uploaded record.
			CompleteBubbleLevel(11, ("VIP", 1), ("S1001_J4_2_LastLevel", 3));
			Assert.Equal(12, Play.Pref("S1001_J4_2_LastLevel"));
			Assert.True(Play.Played("AllLevelCleared"));
			Assert.False(Play.Played("LevelComplete"));
			Assert.Contains("10300", server.Get(Status));
		}
	}

	[Fact]
	public void ReplayingAnEarlierLevelKeepsTheLastLevel()
	{
		using (new Server()) {
			// Finishing level 0 when 3 is already stored leaves 3, so LastLevel only grows.
			CompleteBubbleLevel(0, ("S1001_J4_2_LastLevel", 3));
			Assert.Equal(3, Play.Pref("S1001_J4_2_LastLevel"));
		}
	}
}
