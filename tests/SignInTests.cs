/*
 * Exercises signing in from the SignIn scene. Accounts that are not mobile numbers use the v1
 * WebExtraGame login. Mobile numbers try the v2 MisLogin route and then a student list, falling
 * back to v1 when refused. A date-based password lets A7 in as a VIP teacher with no server at
 * all. A successful sign-in stores identity details and CHS_SERVER (0 for v1, 1 for v2) and moves
 * to GameSelect; refusals and errors stay on SignIn.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J1, J2 and J3: signing in from the SignIn scene against the school server stand-in.
public class SignInTests
{
	/// <summary>
	/// Types both fields and taps SignIn without waiting, so each caller chooses how long the
	/// request may run.
	/// </summary>
	static void SignIn(string account, string password)
	{
		Play.Open("SignIn");
		Play.Do("type AccountField " + account, "type PasswordField " + password, "click SignIn");
	}

	/// <summary>
	/// A refusal must show its message with an enabled Btn_OK, empty both input fields and remain
	/// on SignIn.
	/// </summary>
	static void AssertRefused(string message)
	{
		Assert.True(Play.Shown(message));
		Assert.True(Play.Shown("Btn_OK"));
		Assert.True(Play.Get<Collider2D>("Btn_OK").enabled);
		Assert.Equal(string.Empty, Play.Get<InputField>("AccountField").text);
		Assert.Equal(string.Empty, Play.Get<InputField>("PasswordField").text);
		Assert.Equal("SignIn", Play.Scene);
	}

	/// <summary>
	/// The second case puts &amp; and + in the password, which must come back unchanged as the
	/// stored Password.
	/// </summary>
	[Theory]
	[InlineData("S1001", "pass1001")]
	[InlineData("S1003", "pa&ss+1003")]
	public void J1_StudentOfThisSeriesSignsInWithTheV1Server(string account, string password)
	{
		using (new Server()) {
			SignIn(account, password);
			// Right after the tap, ConnectingMsg shows and Panel_Account is gone. After 0.1 s the
			// reply has moved the game to GameSelect.
			Assert.True(Play.Shown("ConnectingMsg"));
			Assert.Null(GameObject.Find("Panel_Account"));
			Play.Do("wait 0.1");
			Assert.Equal("GameSelect", Play.Scene);
			Assert.Equal(account, Play.Pref("Account"));
			Assert.Equal(password, Play.Pref("Password"));
			Assert.Equal("S", Play.Pref("identity"));
			Assert.Equal("E", Play.Pref("LEARNING_SERIES_NO"));
			Assert.Equal(4, Play.Pref("CODE_LEVEL"));
			Assert.Equal(0, Play.Pref("CHS_SERVER"));
		}
	}

	/// <summary>
	/// An unknown account, a wrong password and a short password are each refused with Incorrect
	/// ID. B3001 gets the separate Incorrect ID_Parent message.
	/// </summary>
	[Theory]
	[InlineData("S1002", "pass1002", "Incorrect ID")]
	[InlineData("S1001", "wrong", "Incorrect ID")]
	[InlineData("S1001", "abc", "Incorrect ID")]
	[InlineData("B3001", "home3001", "Incorrect ID_Parent")]
	public void V1RefusalsShowWhyAndEmptyTheFields(string account, string password, string message)
	{
		using (new Server()) {
			SignIn(account, password);
			Play.Do("wait 0.1");
			AssertRefused(message);
			// After a refusal the connecting message is gone, the panel is back, and no Account
			// was stored.
			Assert.False(Play.Shown("ConnectingMsg"));
			Assert.NotNull(GameObject.Find("Panel_Account"));
			Assert.Null(Play.Pref("Account"));
		}
	}

	[Fact]
	public void TeacherSignsInWhateverTheSeries()
	{
		using (new Server()) {
			SignIn("A2001", "teach2001");
			Play.Do("wait 0.1");
			Assert.Equal("GameSelect", Play.Scene);
			Assert.Equal("T", Play.Pref("identity"));
		}
	}

	[Fact]
	public void UnreachableServerShowsServerError()
	{
		// The proxy points at a closed port, so the login fails. Server Error shows and the scene
		// stays on SignIn.
		using (new Server(running: false)) {
			SignIn("S1001", "pass1001");
			Play.Do("wait 0.1");
			Assert.True(Play.Shown("Server Error"));
			Assert.True(Play.Shown("Btn_OK"));
			Assert.NotNull(GameObject.Find("Panel_Account"));
			Assert.Equal("SignIn", Play.Scene);
		}
	}

	[Fact]
	public void UnreachableStudentListShowsServerError()
	{
		using (Server server = new Server(running: false)) {
			// Only MisLogin is mapped, and it answers with a parent login on the Server's URL. The
			// student-list request that follows has no route, so it fails.
			WebApplication app = WebApplication.Create();
			app.Urls.Add(server.Url);
			app.MapGet("/Base/MisLogin", () => "{\"error\":0,\"errortip\":\"ok\",\"result\":{\"member_id\":\"5001\",\"token\":\"t\",\"identity\":\"parent\"}}");
			app.Start();
			SignIn("13800000001", "1111");
			Play.Do("wait 0.2");
			// The app is stopped after the 0.2 s wait, by which time the scene must already show
			// the error.
			app.StopAsync().Wait();
			Assert.True(Play.Shown("Server Error"));
			Assert.True(Play.Shown("Btn_OK"));
			Assert.NotNull(GameObject.Find("Panel_Account"));
			Assert.Equal("SignIn", Play.Scene);
		}
	}

	/// <summary>
	/// An 11-digit number starting with 2, a letter-led account, a single letter and an empty
	/// account all take the v1 Login. The Console line proves the route, and each is then refused.
	/// </summary>
	[Theory]
	[InlineData("20000000001")]
	[InlineData("T0001")]
	[InlineData("T")]
	[InlineData("")]
	public void AccountsThatAreNotMobileNumbersGoToTheV1Server(string account)
	{
		using (new Server()) {
			SignIn(account, "pass");
			Play.Do("wait 0.1");
			Assert.Equal(0, Play.Pref("CHS_SERVER"));
			Assert.Contains(Play.Console, l => l.EndsWith("/WebExtraGame.asmx/Login"));
			AssertRefused("Incorrect ID");
		}
	}

	[Fact]
	public void J2_MobileWithOneStudentSignsInWithTheV2Server()
	{
		using (new Server()) {
			// This number has one student, so sign-in finishes without a choice. It stores
			// CHS_SERVER 1, a 32-character token, member 5001 and student 70001.
			SignIn("13800000001", "1111");
			Play.Do("wait 0.2");
			Assert.Equal("GameSelect", Play.Scene);
			Assert.Equal(1, Play.Pref("CHS_SERVER"));
			Assert.Equal("S", Play.Pref("identity"));
			Assert.Equal(32, ((string)Play.Pref("token")).Length);
			Assert.Equal("5001", Play.Pref("member_id"));
			Assert.Equal("70001", Play.Pref("student_id"));
			Assert.Equal("E", Play.Pref("LEARNING_SERIES_NO"));
			Assert.Equal(4, Play.Pref("CODE_LEVEL"));
		}
	}

	[Fact]
	public void SeveralStudentsArePickedFromTheNameList()
	{
		using (new Server()) {
			// This number has two students, so the Dropdown lists Dan and Eve, and the SignIn
			// button gives way to Btn_Start. The first student's CODE_LEVEL 4 applies until one is
			// picked.
			SignIn("13800000002", "2222");
			Play.Do("wait 0.2");
			Assert.Equal(new[] { "Dan", "Eve" }, Play.Get<Dropdown>("Dropdown").options);
			Assert.Null(GameObject.Find("SignIn"));
			Assert.True(Play.Shown("Btn_Start"));
			Assert.Equal(4, Play.Pref("CODE_LEVEL"));
			// Picking entry 1 goes through the Dropdown's value setter, which calls its listeners.
			// That switches student_id to 70003 and CODE_LEVEL to 5.
			Play.Do("select NameList 1");
			Assert.Equal("70003", Play.Pref("student_id"));
			Assert.Equal(5, Play.Pref("CODE_LEVEL"));
			Assert.True(Play.Get<Collider2D>("Btn_Start").enabled);
			Play.Do("click Btn_Start");
			Assert.Equal("GameSelect", Play.Scene);
		}
	}

	[Fact]
	public void RefusedMobileFallsBackToTheV1Server()
	{
		using (new Server()) {
			// v2 refuses this mobile number, and v1 then accepts it as a teacher, giving
			// CHS_SERVER 0 and identity T.
			SignIn("13900000009", "pass0009");
			Play.Do("wait 0.2");
			Assert.Equal("GameSelect", Play.Scene);
			Assert.Equal(0, Play.Pref("CHS_SERVER"));
			Assert.Equal("T", Play.Pref("identity"));
		}
	}

	[Theory]
	[InlineData("13800000003", "3333")]
	[InlineData("13800000004", "4444")]
	public void RefusedOrEmptyStudentListShowsIncorrectId(string account, string password)
	{
		using (new Server()) {
			SignIn(account, password);
			Play.Do("wait 0.2");
			AssertRefused("Incorrect ID");
		}
	}

	/// <summary>
	/// Builds 2 × the current year − 1911, followed by twice the month as two digits. For example,
	/// month 3 gives the suffix 06 and month 6 gives 12.
	/// </summary>
	static string DatePassword(int month)
	{
		return (2 * DateTime.Now.Year - 1911).ToString() + (2 * month).ToString("00");
	}

	[Fact]
	public void J3_DatePasswordSignsInAVipTeacherWithoutTheServer()
	{
		using (new Server(running: false)) {
			// No server runs, so only the date password can succeed. The move to GameSelect is
			// immediate, without any wait, and stores VIP 1, identity T and CHS_SERVER 0.
			SignIn("A7", DatePassword(DateTime.Now.Month));
			Assert.Equal("GameSelect", Play.Scene);
			Assert.Equal(1, Play.Pref("VIP"));
			Assert.Equal("T", Play.Pref("identity"));
			Assert.Equal(0, Play.Pref("CHS_SERVER"));
		}
	}

	[Fact]
	public void DatePasswordOfAnotherMonthIsNoVip()
	{
		using (new Server(running: false)) {
			// month % 12 + 1 is always the next month, with 12 wrapping to 1, so the suffix never
			// matches. VIP is stored as 0 and the scene stays on SignIn.
			SignIn("A7", DatePassword(DateTime.Now.Month % 12 + 1));
			Assert.Equal(0, Play.Pref("VIP"));
			Assert.Equal("SignIn", Play.Scene);
		}
	}
}
