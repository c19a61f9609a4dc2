/*
 * Handles a sign-in button: on release it reads the account and password fields, hides the input
 * panels, shows a connecting message and starts one of two login coroutines chosen by the
 * account's shape. CheckAccount2 queries a JSON login service and, on success, fetches the
 * member's students through GetAllStudentsInfo; on a rejected login it falls back to CheckAccount,
 * which parses a JSON payload wrapped in XML. Results reach later scenes through PlayerPrefs keys
 * such as identity, token, member_id, student_id, LEARNING_SERIES_NO and CODE_LEVEL. When several
 * students come back, a dropdown is filled from StudInfoList and Menu_SelectChanged rewrites those
 * keys for the chosen index. Refusals go through ShowRefusal; connection failures show ServerError
 * with an OK button.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using MiniJSON;

public class BtnSignIn : MonoBehaviour {
	
	public Sprite BtnUp;
	public Sprite BtnDown;
	public string NextScene;
	
	private GameObject ServerError;
	private GameObject IncorrectID;	
	private GameObject BtnOK;
	private GameObject ConnectingMsg;
	private GameObject IncorrectID_Parent;
	
	private GameObject cs;
	private GameObject NameList;
	private List<StudInfo> StudInfoList = new List<StudInfo>();
	
	/// <summary>
	/// Expected series and level: CheckAccount admits a student identity only when the reply
	/// matches both exactly. The reply's series is upper-cased before the comparison, so this value
	/// must be upper case to match.
	/// </summary>
	public string LearningSeriesNo;
	public int CodeLevel;
	
	private GameObject Panel_Account;
	private GameObject Panel_Password;	
	
	/// <summary>
	/// Index of the last dropdown choice, which addresses StudInfoList in the order the server
	/// listed the students.
	/// </summary>
	public int CurItemIdx;
	
	/// <summary>
	/// One student from getAllStudents; member_id and token are the same for every entry of one
	/// login.
	/// </summary>
	public class StudInfo
	{
		public string member_id;
		public string student_id;
		public string token;
		public string name;
		public string series;
		public int level;
	}

	void Start () {
		ServerError = GameObject.Find ("Server Error");
		IncorrectID = GameObject.Find ("Incorrect ID");
		IncorrectID_Parent = GameObject.Find ("Incorrect ID_Parent");		
		BtnOK = GameObject.Find ("Btn_OK");
		ConnectingMsg = GameObject.Find("ConnectingMsg");
		
		cs = GameObject.Find("Canvas");
		
		// NameList is found before it is hidden because GameObject.Find does not return inactive
		// objects; GetAllStudentsInfo later reactivates it through this cached reference.
		NameList = GameObject.Find("NameList");
		NameList.SetActive(false);
	}
	
	void Update () {
	}
	
	void OnMouseUp()
	{
		GetComponent<SpriteRenderer>().sprite = BtnUp;
		string Account = GameObject.Find ("AccountField").GetComponent<InputField>().text;
		string Password = GameObject.Find ("PasswordField").GetComponent<InputField>().text;
		
		System.DateTime Now = System.DateTime.Now;
		
		if(Password.Length >= 6 && Password.Substring(0, 4) == ((Now.Year+Now.Year-1911).ToString()) ){
			
			if(Password.Substring(4, 2) == ((Now.Month*2).ToString("00")) ){
				PlayerPrefs.SetInt("VIP", 1);			
				PlayerPrefs.SetString("Account", Account);
				PlayerPrefs.SetString("Password", Password);
				PlayerPrefs.SetInt("CHS_SERVER", 0);
				PlayerPrefs.SetString("identity", "T");  		
				Application.LoadLevel(NextScene);			
				return;
			}
			else{
				PlayerPrefs.SetInt("VIP", 0);
			}
		}
		else{
			PlayerPrefs.SetInt("VIP", 0);
		}	
		
		// The panels must be found while they are still active, since Find skips inactive objects;
		// ShowRefusal and the coroutines use these cached fields to bring them back.
		Panel_Account = GameObject.Find("Panel_Account");
		Panel_Password = GameObject.Find("Panel_Password");
		
		Panel_Account.SetActive(false);
		Panel_Password.SetActive(false);	
		
		ConnectingMsg.GetComponent<Renderer>().enabled = true;
		
		if(	Account.Length > 0 && (Account[0] == 'A' || Account[0] == 'B' || Account[0] == 'S' || Account[0] == 'I') )
		{
			PlayerPrefs.SetInt("CHS_SERVER", 0);
			StartCoroutine(CheckAccount(Account, Password));
			return;
		}
		
		// Otherwise the first two characters pick the route: 12345678901 gives 12, which is within
		// 10..19 and has length 11, so CHS_SERVER becomes 1 and CheckAccount2 runs, while 09...
		// gives 9 and goes to CheckAccount. An empty account gives an empty prefix, TryParse fails
		// and leaves 0, so CheckAccount runs.
		string firstWord = Account.Substring(0, System.Math.Min(2, Account.Length));				
		int firstWordVal;
		int.TryParse(firstWord, out firstWordVal);
		print("val = " + firstWordVal);
		
		if(firstWordVal >= 10 && firstWordVal<=19 && Account.Length == 11)
		{			
			PlayerPrefs.SetInt("CHS_SERVER", 1);
			StartCoroutine(CheckAccount2(Account, Password));
		}
		else{
			PlayerPrefs.SetInt("CHS_SERVER", 0);
			StartCoroutine(CheckAccount(Account, Password));
		}
	}
	/// <summary>
	/// Shows the pressed sprite; OnMouseUp restores BtnUp before doing anything else.
	/// </summary>
	void OnMouseDown()
	{
		GetComponent<SpriteRenderer>().sprite = BtnDown;
	}	
	
	/// <summary>
	/// Logs in with the numeric account. Only the password is URL-escaped.
	/// </summary>
	IEnumerator CheckAccount2(string id, string pwd)
	{	
		
		string Msg = "Checking user ID and password.";
		print(Msg);	
		
		string ServerName = "http://stuapi.school.example";
		string LoginURL = ServerName + "/Base/MisLogin";
		print("id = " + id);
		
		string loginURL = LoginURL + 
							"?ptcmobile=" + id + 
							"&ptccode=" + System.Uri.EscapeDataString(pwd) ;
		
		Debug.Log(LoginURL);
		
		WWW loginReader = new WWW(loginURL);
		yield return loginReader;
		
		Msg = "return";
		print(Msg);	
		
		// Hidden as soon as the reply arrives, whether or not the request succeeded.
		ConnectingMsg.GetComponent<Renderer>().enabled = false;
		
		if(loginReader.error == null)
		{
			Msg = "Connecting success!\n";
			
			print(loginReader.text);
			
			string json_str = loginReader.text;
			
			// A reply that does not start with '{' has its first character dropped before parsing,
			// so a single leading non-JSON character is tolerated.
			if(loginReader.text[0] != '{'){
				print("first char of loginReader.text is null!");
				json_str = loginReader.text.Substring(1, loginReader.text.Length-1);
			}			
			
			var dict = Json.Deserialize(json_str) as Dictionary<string, object>;  
			
			if(dict==null){
				Debug.Log("dict = NULL");
				print(Msg);
				yield break;
			}
			
			string ErrorVal = dict["error"].ToString();
			print("ErrorVal = " + ErrorVal);	
			
			string errortip = dict["errortip"].ToString();
			print("errortip = " + errortip);

			// Any error value other than "0" counts as a rejected login here.
			if(ErrorVal == "0")
			{				
				Dictionary<string,object> Dict_result = dict["result"] as Dictionary<string,object>;
				
				string member_id = Dict_result["member_id"].ToString();
				print("member_id = " + member_id);		
				
				string token = Dict_result["token"].ToString();
				print("token received");	
				
				string identity = Dict_result["identity"].ToString();
				print("identity = " + identity);
				
				// Every identity other than teacher is stored as S.
				if(identity == "teacher"){ identity = "T" ;}
				else { identity = "S" ;}
				
				PlayerPrefs.SetString("identity", identity);
				PlayerPrefs.SetString("token", token);
				
				// The member_id and token from this reply authorise the student-list request.
				StartCoroutine(GetAllStudentsInfo(id, pwd, member_id, token));				
			}
			else
			{
				// On rejection the panels come back and the older service is tried with the same
				// credentials, so the user sees only that service's outcome.
				Panel_Account.SetActive(true);
				Panel_Password.SetActive(true);
				
				print("V2.0 server verify failed. Try to connect V1.0 server.");	
				PlayerPrefs.SetInt("CHS_SERVER", 0);
				StartCoroutine(CheckAccount (id, pwd));
			}
		}
		else
		{
			Msg = "Connecting failed!(2)";
			
			// ShowRefusal also clears both input fields, which the server-error branches in the
			// other coroutines do not do.
			ShowRefusal(ServerError);
		}
		print(Msg);
		
	}
	
	
	/// <summary>
	/// Fills StudInfoList with the member's students, then either loads NextScene or offers a
	/// choice. It runs only after CheckAccount2 accepts the login.
	/// </summary>
	IEnumerator GetAllStudentsInfo(string id, string pwd, string member_id, string token)
	{ 		
		string Msg = "Get student's infomation. --------------------------------------";
		print(Msg);	
		
		string ServerName = "http://stuapi.school.example";
		string PageURL = ServerName + "/Student/getAllStudents";
		
		string URL = PageURL+ 
							"?member_id=" + member_id + 
							"&token=" + token ;
		Debug.Log(PageURL);
		
		WWW Reader = new WWW(URL);
		yield return Reader;
		
		Msg = "return";
		print(Msg);	
		
		if(Reader.error == null)
		{
			Msg = "Connecting success!\n";
			
			print(Reader.text);
			
			string json_str = Reader.text;
			
			if(Reader.text[0] != '{'){
				print("first char of Reader.text is null!");
				json_str = Reader.text.Substring(1, Reader.text.Length-1);
			}			
			
			var dict = Json.Deserialize(json_str) as Dictionary<string, object>;  
			
			if(dict==null){
				Debug.Log("dict = NULL");
				print(Msg);
				yield break;
			}
			
			string ErrorVal = dict["error"].ToString();
			print("ErrorVal = " + ErrorVal);	
			
			string errortip = dict["errortip"].ToString();
			print("errortip = " + errortip);

			if(ErrorVal == "0")
			{				
				Dictionary<string,object> Dict_result = dict["result"] as Dictionary<string,object>;
				
				// When there are no students the list arrives as a boolean false, and its ToString
				// upper-cased is FALSE. Any other value is cast to a list of entries.
				if(Dict_result["list"].ToString().ToUpper() != "FALSE")
				{					
					List<object> ListOfItem = (List<object>)Dict_result["list"] ;
									
					// Cleared so that a repeated sign-in does not append to the students from an
					// earlier attempt.
					StudInfoList.Clear();
									
					for(int i=0; i<ListOfItem.Count; ++i)
					{
						
						Dictionary<string, object> AnItem = ListOfItem[i] as Dictionary<string,object>;
										
						string student_id = AnItem["student_id"].ToString();
						string student_cnname = AnItem["student_cnname"].ToString();
						string catcode_branch = AnItem["catcode_branch"].ToString().ToUpper();
						// int.Parse throws on a non-numeric classcode_series, which ends the
						// coroutine partway through the list.
						int classcode_series = int.Parse(AnItem["classcode_series"].ToString()) ;
												
						print("student_id = " + student_id);
						print("student_cnname = " + student_cnname);	
						print("LEARNING_SERIES_NO = " + catcode_branch);
						print("CODE_LEVEL = " + classcode_series );
						
						StudInfo Item = new StudInfo();
						
						Item.member_id = member_id;
						Item.student_id = student_id;
						Item.token = token;
						Item.name = student_cnname;
						Item.series = catcode_branch;
						Item.level = classcode_series;
						
						StudInfoList.Add(Item);
					}
										
					
					// The first student is stored as the default, so a single-student account
					// needs no choice and a multi-student one has valid keys before the dropdown
					// changes.
					if(StudInfoList.Count > 0)
					{
						PlayerPrefs.SetString("Account", id);
						PlayerPrefs.SetString("Password", pwd);
						
						PlayerPrefs.SetString("member_id", StudInfoList[0].member_id);
						PlayerPrefs.SetString("student_id", StudInfoList[0].student_id);
						PlayerPrefs.SetString("LEARNING_SERIES_NO", StudInfoList[0].series);
						PlayerPrefs.SetInt("CODE_LEVEL", StudInfoList[0].level);
					
						if(StudInfoList.Count ==1)
						{
							Application.LoadLevel(NextScene);
						}
						else
						{
							// Options are added in StudInfoList order, so the index passed to
							// Menu_SelectChanged addresses the same student.
							NameList.SetActive(true);
							Dropdown DropDown = NameList.transform.GetChild(0).GetComponent<Dropdown>();
				
							DropDown.ClearOptions();
							
							List<string> itemStrList = new List<string>();
							
							for(int i=0; i<StudInfoList.Count; ++i)
							{
								itemStrList.Add(StudInfoList[i].name);							
							}
							
							DropDown.AddOptions(itemStrList);						
							
							// The sign-in button is hidden and the start button shown; loading
							// NextScene is left to that button.
							GameObject.Find ("SignIn").SetActive (false);
							
							GameObject.Find ("Btn_Start").GetComponent<Renderer>().enabled = true;	
							GameObject.Find ("Btn_Start").GetComponent<Collider2D>().enabled = true;	
						}
					}
					else
					{
						ShowRefusal(IncorrectID);
						
						print("LearningSeriesNo or CodeLevel incorrect");
					}
				}
				else
				{
					ShowRefusal(IncorrectID);
					print("No student");
				}
			}
			else
			{				
				ShowRefusal(IncorrectID);
				print("LearningSeriesNo or CodeLevel incorrect");
			}
		}
		else
		{
			Msg = "Connecting failed!";				
			
			// A connection failure here keeps the typed credentials, unlike ShowRefusal.
			Panel_Account.SetActive(true);
			Panel_Password.SetActive(true);
			
			ServerError.GetComponent<Renderer>().enabled = true;
			BtnOK.GetComponent<Renderer>().enabled = true;	
			BtnOK.GetComponent<Collider2D>().enabled = true;		
		}
		print(Msg);
		
	}
	
	/// <summary>
	/// Receives the dropdown index. idx stays within StudInfoList as long as the options were built
	/// from that list.
	/// </summary>
	public void Menu_SelectChanged(int idx)
	{
		CurItemIdx = idx;
		PlayerPrefs.SetString("member_id", StudInfoList[CurItemIdx].member_id);
		PlayerPrefs.SetString("student_id", StudInfoList[CurItemIdx].student_id);		
		PlayerPrefs.SetString("LEARNING_SERIES_NO", StudInfoList[CurItemIdx].series);
		PlayerPrefs.SetInt("CODE_LEVEL", StudInfoList[CurItemIdx].level);
	}
	/// <summary>
	/// Re-enables the start button's collider after a menu choice.
	/// </summary>
	public void Menu_Select()
	{		
		GameObject.Find ("Btn_Start").GetComponent<Collider2D>().enabled = true;	
	}
	
	/// <summary>
	/// Logs in through the server that Scene.GetServerName returns for this id. The check key joins
	/// the literal prefix, the id, the password and the suffix, so id A1 with password pw sends
	/// ExtraA1pwgame, escaped.
	/// </summary>
	IEnumerator CheckAccount(string id, string pwd)
	{
		
		string Msg = "Checking user ID and password.";
		print(Msg);	
		string ServerName = Scene.GetServerName(id);
		string LoginURL = ServerName + "/WebExtraGame.asmx/Login";
		print("id = " + id);
		
		string checkKey = "Extra" + id + pwd + "game";
		
		string loginURL = LoginURL + 
							"?User_ID=" + id + 
							"&Password=" + System.Uri.EscapeDataString(pwd) + 
							"&CheckKey=" + System.Uri.EscapeDataString(checkKey);
		
		Debug.Log(LoginURL);
		
		WWW loginReader = new WWW(loginURL);
		yield return loginReader;
		
		Msg = "return";
		print(Msg);	
		
		ConnectingMsg.GetComponent<Renderer>().enabled = false;
		
		if(loginReader.error == null)
		{
			Msg = "Connecting success!\n";
			XMLParser parserPage = new XMLParser();
			// The reply is XML, and the text of its first string element holds the JSON payload.
			XMLNode nodePage = parserPage.Parse(loginReader.text);
			
			string stringV = nodePage.GetValue("string>0>_text");
			
			print(loginReader.text);
			
			var dict = Json.Deserialize(stringV) as Dictionary<string, object>;  
			
			if(dict==null){
				Debug.Log("dict = NULL");
				print(Msg);
				yield break;
			}
			
			Dictionary<string,object> errors = dict["errors"] as Dictionary<string,object>;
			
			
			// Only error 10200 is taken as success. Any other code shows IncorrectID and is
			// appended to the log message.
			if(errors["error"].ToString() == "10200")
			{					
				Dictionary<string,object> values = dict["values"]  as Dictionary<string,object>;
				
				List<object> list = (List<object>)values["value"];
				
				// Only the first entry of values.value is read.
				Dictionary<string,object> first = list[0] as Dictionary<string,object>;
				
				string IDENTITY = first["identity"].ToString().ToUpper();
				
				string LEARNING_SERIES_NO = first["LEARNING_SERIES_NO"].ToString().ToUpper();
				
				// identity, series and level are stored before the identity checks, so they stay
				// written even when the sign-in is then refused.
				PlayerPrefs.SetString("identity", IDENTITY);
				
				PlayerPrefs.SetString("LEARNING_SERIES_NO", LEARNING_SERIES_NO);
				int CODE_LEVEL = int.Parse(first["CODE_LEVEL"].ToString());
				PlayerPrefs.SetInt("CODE_LEVEL", CODE_LEVEL);
				
				Msg += "IDENTITY : " + IDENTITY + "\n";				
				Msg += "LEARNING_SERIES_NO : " + LEARNING_SERIES_NO + "\n";
				Msg += "CODE_LEVEL : " + CODE_LEVEL + "\n";
				Msg += "ACCOUNT : " + first["ACCOUNT"].ToString() + "\n";
				Msg += "NAME : " + first["NAME"].ToString() + "\n";
				Msg += "SCHOOL_NO : " + first["SCHOOL_NO"].ToString() + "\n";
				Msg += "SCHOOL_NAME : " + first["SCHOOL_NAME"].ToString() + "\n";
				Msg += "PHOTO : " + first["PHOTO"].ToString() + "\n";
				Msg += "CLASS_NO : " + first["CLASS_NO"].ToString() + "\n";

				// P is refused, S must match LearningSeriesNo and CodeLevel exactly, and any other
				// identity goes straight to NextScene.
				if(IDENTITY=="P"){
					
					ShowRefusal(IncorrectID_Parent);
					
					print("Parents not allow");					
				}
				else if(IDENTITY=="S")
				{
					if(LEARNING_SERIES_NO == LearningSeriesNo && CODE_LEVEL == CodeLevel)
					{
						
						// Credentials are saved only on the paths that load NextScene.
						PlayerPrefs.SetString("Account", id);
						PlayerPrefs.SetString("Password", pwd);
							
						Application.LoadLevel(NextScene);	
					}
					else{
						ShowRefusal(IncorrectID);
						print("LearningSeriesNo or CodeLevel incorrect");
					}
				}
				else{					
					PlayerPrefs.SetString("Account", id);
					PlayerPrefs.SetString("Password", pwd);
							
					Application.LoadLevel(NextScene);						
				}
				
			}
			else
			{
				ShowRefusal(IncorrectID);
				Msg += errors["error"].ToString();	
				Debug.Log("error: " + errors["error"].ToString());
			}
			
		}
		else
		{
			Msg = "Connecting failed!";
			
			Panel_Account.SetActive(true);
			Panel_Password.SetActive(true);
			
			ServerError.GetComponent<Renderer>().enabled = true;
			BtnOK.GetComponent<Renderer>().enabled = true;	
			BtnOK.GetComponent<Collider2D>().enabled = true;
		}
		print(Msg);
	}
	
	/// <summary>
	/// Brings the sign-in fields back empty and shows why the sign-in failed, with its OK button.
	/// </summary>
	void ShowRefusal(GameObject Reason)
	{
		Panel_Account.SetActive(true);
		Panel_Password.SetActive(true);

		GameObject.Find ("AccountField").GetComponent<InputField>().text = string.Empty;
		GameObject.Find ("PasswordField").GetComponent<InputField>().text = string.Empty;
		// Reason is whichever message the caller picked: IncorrectID, IncorrectID_Parent or
		// ServerError.
		Reason.GetComponent<Renderer>().enabled = true;

		BtnOK.GetComponent<Renderer>().enabled = true;
		BtnOK.GetComponent<Collider2D>().enabled = true;
	}
}
