using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the scenes' controllers, on the object "Scene": the play state that the other scripts
/// read, the sound flag, level completion and the saving of progress to the school servers.
/// </summary>
public class Scene : MonoBehaviour {

	public bool bPause;
	public bool bGameOver;
	public bool bLevelComplete;
	public int CurLevel;
	public bool bConnectServer;

	protected bool bPlaySound = true;
	protected GameObject ServerError;
	protected GameObject BtnOK;

	public virtual void Start () {
		ServerError = GameObject.Find ("Server Error");
		BtnOK = GameObject.Find ("Btn_OK");
		bPlaySound = PlayerPrefs.GetInt ("PlaySound", 1) == 1;
	}

	public virtual void StartGame () {
		bPause = false;
	}

	/// <summary>
	/// Raises the saved last level of this account (or student) and game to CurLevel + 1, and
	/// saves it to the server unless the player is a VIP.
	/// </summary>
	public virtual void SetLevelComplete () {
		bLevelComplete = true;

		string key = GetLastLevelKey ();
		if (CurLevel + 1 > PlayerPrefs.GetInt (key, 0)) {
			PlayerPrefs.SetInt (key, CurLevel + 1);
		}

		if (PlayerPrefs.GetInt ("VIP", 0) == 1 || !bConnectServer) {
			return;
		}
		if (PlayerPrefs.GetInt ("CHS_SERVER", 0) == 0) {
			StartCoroutine (SaveGameData ());
		}
		else {
			StartCoroutine (SaveGameData2 ());
		}
	}

	public virtual void SetGameOver () {
		bGameOver = true;
	}

	public virtual int GetLevelCount () {
		return 0;
	}

	/// <summary>
	/// Sent by Btn_Sound: turns the scene's sounds on or off.
	/// </summary>
	public void SetSoundEffect (bool bOn) {
		bPlaySound = bOn;
	}

	/// <summary>
	/// The base URL of the school account server under which /WebExtraGame.asmx lives; every
	/// account is kept on the same server.
	/// </summary>
	public static string GetServerName (string Account) {
		return "http://www.school.example";
	}

	protected static string GetLastLevelKey () {
		string AccountAndGame;
		if (PlayerPrefs.GetInt ("CHS_SERVER", 0) == 0) {
			AccountAndGame = PlayerPrefs.GetString ("Account", string.Empty);
		}
		else {
			AccountAndGame = PlayerPrefs.GetString ("student_id", string.Empty);
		}
		return AccountAndGame + "_" + PlayerPrefs.GetString ("GameID", string.Empty) + "_LastLevel";
	}

	static string GetGameDataJson () {
		string GameID = PlayerPrefs.GetString ("GameID", string.Empty);
		return "{\"Version\":\"" + PlayerPrefs.GetString (GameID + "_Version", string.Empty)
			+ "\",\"LastLevel\":" + PlayerPrefs.GetInt (GetLastLevelKey (), 0) + "}";
	}

	public IEnumerator SaveGameData () {
		string Account = PlayerPrefs.GetString ("Account", string.Empty);
		string GameID = PlayerPrefs.GetString ("GameID", string.Empty);
		string URL = GetServerName (Account) + "/WebExtraGame.asmx/Game_SetUserData"
			+ "?ACCOUNT_ID=" + Account + "&GAME_ID=" + GameID
			+ "&STATUS=" + System.Uri.EscapeDataString (GetGameDataJson ());
		Debug.Log (URL);
		return Send (URL);
	}

	public IEnumerator SaveGameData2 () {
		string URL = "http://stuapi.example/Student/addTrajectory"
			+ "?member_id=" + PlayerPrefs.GetString ("member_id", string.Empty)
			+ "&student_id=" + PlayerPrefs.GetString ("student_id", string.Empty)
			+ "&token=" + PlayerPrefs.GetString ("token", string.Empty)
			+ "&playtype=" + PlayerPrefs.GetString ("GameID", string.Empty)
			+ "&reason=" + System.Uri.EscapeDataString (GetGameDataJson ());
		print (URL);
		return Send (URL);
	}

	IEnumerator Send (string URL) {
		WWW Writer = new WWW (URL);
		yield return Writer;

		if (Writer.error == null) {
			print ("Save game data: " + Writer.text);
		}
		else {
			print ("Connecting failed! " + Writer.error);
		}
	}
}
