/*
 * Builds the level-select page for the game whose index is stored in PlayerPrefs. Each game is
 * split into groups of levels, and one group at a time is laid out as a grid of numbered buttons:
 * colored up to the last unlocked level and gray beyond it. Start loads local progress, sets the
 * music and side art, then either builds the grid at once or first reconciles progress with a
 * server in a coroutine that builds it when the reply arrives. The page buttons write the group
 * position to PlayerPrefs and call GenLevelButtons, which rereads it, so that key is the state
 * they share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelSelectScene : Scene
{
    /// <summary>
    /// Highest level index that may be entered; buttons whose LevelIdx is at most this value are
    /// colored. It is loaded in Start and may be raised by the server reply before the grid is
    /// built.
    /// </summary>
    private int LastLevel;												//關卡解完的位置，會狀態變灰色
    /// <summary>
    /// Prefabs cloned once per level. The colored clone gets its collider enabled and a row sprite;
    /// the gray clone is used as it is.
    /// </summary>
    public GameObject LevelButton;										//要生成level圖片
    public GameObject LevelButton_Gray;									//要生成的level灰色圖片
    /// <summary>
    /// Chosen by grid row as i % length, so the rows cycle through these sprites.
    /// </summary>
    public Sprite[] ButtonSpriteList;									//level按鍵要使用的圖片
    /// <summary>
    /// Indexed by digit value when a button's number is drawn.
    /// </summary>
    public Sprite[] DigitalPic;											//數字圖(level按鍵上的數字圖(小數字))
    /// <summary>
    /// This, BK_SoundList and SideSpriteList are indexed by GameIdx, so each needs an entry for
    /// every game index in use.
    /// </summary>
    public string[] NextSceneName;										//跳到下個場景
    public AudioClip[] BK_SoundList;									//背景音樂
    public Sprite[] SideSpriteList;										//兩側圖片
    private GameObject Btn_PrePage;										//Back to Previous
    private GameObject Btn_NextPage;										//Next to next
    /// <summary>
    /// Per-game grouping set in the Inspector. UnitLevelCount has one entry per group holding its
    /// level count, so its length is the number of groups; BeginUnitIdx only offsets the unit
    /// number printed on the label.
    /// </summary>
    [System.Serializable]
    public class GameUnitInfo											//一個遊戲中有多組分類
    {
        public int BeginUnitIdx;										//每組中第一個等級要是無個等級
        public int[] UnitLevelCount;									//每一組等級數目
    }
    /// <summary>
    /// Indexed by GameIdx.
    /// </summary>
    public GameUnitInfo[] GameUnitList;									//目前遊戲中有幾組分組

    /// <summary>
    /// Cached in Start; every later lookup into the per-game arrays uses this value.
    /// </summary>
    private int GameIdx;												//目前遊戲ID
    /// <summary>
    /// Sent to the server as the game key and compared with the game key in its reply.
    /// </summary>
    private string GameID;												//遊戲ID

    private GameObject ConnectingMsg;
    /// <summary>
    /// Parent of the current grid; it is destroyed and recreated on every rebuild so the old
    /// buttons disappear.
    /// </summary>
    private GameObject ButtonsGroup;									//level按鍵集合群
    /// <summary>
    /// A value of 0 selects GetGameDataAndGenLevelBtn; any other value selects
    /// GetGameDataAndGenLevelBtn2.
    /// </summary>
    private int CHS_SERVER;

    // Use this for initialization
    public override void Start()
    {
        base.Start();		
        GameIdx = PlayerPrefs.GetInt("GameIdx", 0);						//主畫面的按鍵就是key
        GameID = PlayerPrefs.GetString("GameID", string.Empty);
        
        CHS_SERVER = PlayerPrefs.GetInt("CHS_SERVER", 0);
        LastLevel = PlayerPrefs.GetInt(GetLastLevelKey(), 0);									//找出該遊戲最後完成的位置
        GameObject BK_Music = GameObject.Find("BK_Music");
        // The clip is only swapped when its name differs, so reentering the scene for the same
        // game keeps the music playing without restarting it.
        if (BK_Music && BK_SoundList[GameIdx] && BK_Music.GetComponent<AudioSource>().clip.name != BK_SoundList[GameIdx].name)
        {
            BK_Music.GetComponent<AudioSource>().clip = BK_SoundList[GameIdx];  //Change BK music
            BK_Music.GetComponent<AudioSource>().Play();
        }
        GameObject Side = GameObject.Find("Side");
        Side.GetComponent<UnityEngine.UI.Image>().sprite = this.SideSpriteList[GameIdx];			//兩側圖案
        ConnectingMsg = GameObject.Find("ConnectingMsg");
        // A stored VIP value of 1 skips the server step, so the grid is built from local progress
        // alone.
        if(PlayerPrefs.GetInt("VIP", 0) == 1)
        {
            bConnectServer = false;
        }
            
        // With a connection, the grid is built by the coroutine after the reply, not here, and the
        // connecting message stays visible until then.
        if (bConnectServer)														//開啟連線服務
        {
            ConnectingMsg.GetComponent<Renderer>().enabled = true;
            if (CHS_SERVER == 0)
            {
                StartCoroutine(GetGameDataAndGenLevelBtn());
            }
            else
            {
                StartCoroutine(GetGameDataAndGenLevelBtn2());
            }
        }
        else
        {
            GenLevelButtons();
        }
        
        // Both page buttons are kept in fields so ActiveBtnPrePage and ActiveBtnNextPage can show
        // them again after the page scripts hide them, since GameObject.Find does not return
        // inactive objects.
        Btn_PrePage = GameObject.Find("Btn_PrePage");							//Back to Previous page
        Btn_NextPage = GameObject.Find("Btn_NextPage");							//Next to page
        int CurGameUnitCount = PlayerPrefs.GetInt(GameIdx + "-GameUnit", 0);	//目前該遊戲所在分組
        int MaxGameUnitCount = GetCurGameUnitCount();							//目前遊戲最大分組
        // With three groups, position 0 hides only the previous button, position 2 hides only the
        // next button, and position 1 leaves both visible.
        if (CurGameUnitCount == 0)							
        {
            Btn_PrePage.SetActive(false);										//取消Btn no start grop
        }
        if (CurGameUnitCount == MaxGameUnitCount - 1)			
        {
            Btn_NextPage.SetActive(false);										//取消Btn no end group
        }
        // A single group means there is no paging, so both buttons are hidden whatever the saved
        // position.
        if (GameUnitList[GameIdx].UnitLevelCount.Length == 1)					//按鈕只有一組
        {
            Btn_PrePage.SetActive(false);
            Btn_NextPage.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Escape returns to the GameSelect scene.
        if (Input.GetKeyDown(KeyCode.Escape))									//Back page
        {
            Application.LoadLevel("GameSelect");
        }
    }
    public void GenLevelButtons()
    {
        // Clears the previous grid so a rebuild after paging does not stack buttons.
        if (ButtonsGroup)
        {
            Destroy(ButtonsGroup);
            ButtonsGroup = null;
        }
        ButtonsGroup = new GameObject("ButtonsGroup");
        // Half the height and half the width of the orthographic view, in world units.
        float height = Camera.main.orthographicSize;
        float width = height * Camera.main.aspect;
        //按鈕區域的寬度及高度
        float BtnAreaWidth = GameObject.Find("BoardArea").GetComponent<RectTransform>().rect.width / 640f * 16;
        //先求出主Area的高度及寬度，再求出扣除上下Label高度後可以按鈕的高度
        float UpLabelHeight = GameObject.Find("Unit_Label").GetComponent<RectTransform>().rect.height / 360f * 9;//要再向下移的距離
        // Board height is scaled by 9/360 (the width uses 16/640), minus the label height scaled
        // the same way, so the grid fits below the label.
        float BtnAreaHeight = GameObject.Find("BoardArea").GetComponent<RectTransform>().rect.height / 360f * 9 - UpLabelHeight;
        // Callers must store a new group position under this key before calling.
        int NextUnit = PlayerPrefs.GetInt(GameIdx + "-GameUnit", 0);			//目前該遊戲所在分組
        // The label reads "Levels" for a single group; otherwise it shows the group number plus
        // BeginUnitIdx plus one, so BeginUnitIdx 4 at group 0 shows "Unit 5".
        if (GameUnitList[GameIdx].UnitLevelCount.Length == 1)
        {
            GameObject.Find("Unit_Label").GetComponent<UnityEngine.UI.Text>().text = "Levels";
            GameObject.Find("Unit_Label_Shadow").GetComponent<UnityEngine.UI.Text>().text = "Levels";
        }
        else
        {
            GameObject.Find("Unit_Label").GetComponent<UnityEngine.UI.Text>().text = "Unit " + (NextUnit + GameUnitList[GameIdx].BeginUnitIdx + 1);		
            GameObject.Find("Unit_Label_Shadow").GetComponent<UnityEngine.UI.Text>().text = "Unit " + (NextUnit + GameUnitList[GameIdx].BeginUnitIdx + 1);
        }
        //以上先是計算主Lable中的Unit出現位置及根據目前分組顯示Unit幾

        //以下部分為複雜的按鈕生成數量及位置的計算
        //依據CSV檔計算該組要生成多少按鈕數量
        int UnitIdxRow = 5;			//初始: 目前一行幾顆按鈕
        int UnitIdxCol = 5;			//用來計算依CSV檔按鈕最多可以有幾行幾列排行
        int CurLevelNum = 25;		//目前關卡數
        print("GameIdx = " + GameIdx + "  CurUnit = " + NextUnit);
        // Both sides start at the floor of the square root, then columns and then rows grow by one
        // while the grid is too small. For 10 levels: 3×3 is 9, columns become 4, and 3×4 is 12.
        // For 7 levels: 2×2, then 2×3, then 3×3.
        CurLevelNum = GameUnitList[GameIdx].UnitLevelCount[NextUnit];
        UnitIdxCol = (int)Mathf.Sqrt(CurLevelNum);
        UnitIdxRow = UnitIdxCol;
        if (UnitIdxRow * UnitIdxCol < CurLevelNum)			//如果長寬推估完按鈕數量不足該分組的關卡數量
        {
            UnitIdxCol++;			//就透過延長列的方式增加按鈕生成總數
        }
        if (UnitIdxRow * UnitIdxCol < CurLevelNum)			//如果長寬推估完按鈕數量不足該分組的關卡數量
        {
            UnitIdxRow++;			//就透過延長行的方式增加按鈕生成總數
        }

       
        //計算完按鈕數量則要開始計算每個按鈕應該擺在什麼位置
        float WidthDistBtn = BtnAreaWidth / UnitIdxCol;//每個按鈕間及兩側的距離
        // Each cell is an equal share of the area, so rows times HeightDistBtn equals
        // BtnAreaHeight.
        float HeightDistBtn = BtnAreaHeight / UnitIdxRow;//每個按鈕間及上下的距離
        // The area's left edge is BtnAreaWidth plus one unit left of x = width, which puts its
        // right edge one unit inside that limit.
        float xShift = width - BtnAreaWidth - 1f;//須左移的距離
        // The top edge is half the area height minus one unit; the rows go down from there.
        float yShift = HeightDistBtn * UnitIdxRow / 2f - 1f;//須上移的距離
        // The first button is centered half a cell in from that corner.
        Vector2 ButtonPos = new Vector2(xShift + WidthDistBtn / 2f, yShift - HeightDistBtn/2f);
        
        //按鈕位置計算完畢，接下來開始產生按鈕
        int Count = 0;
        // LevelIdx continues across groups, so later groups get global indexes, while the printed
        // number restarts at 1 in each group.
        int LevelIdx =  GetStartLevelIdx(NextUnit);			//目前關卡位置
        print("StartLevelIdx = " + LevelIdx);
        // Rows are the outer loop and columns the inner. Count ends the inner loop once every
        // level is placed, so 10 levels in a 3×4 grid leave 2 buttons in the last row.
        for (int i = 0; i < UnitIdxRow; i++)				//先往下再往右
        {
            for (int j = 0; j < UnitIdxCol && Count < CurLevelNum; j++)			//總共要跑幾個關卡位置(Count)，往右探
            {
                GameObject GO;
                // Levels up to LastLevel get a clickable colored button; later ones get the gray
                // prefab.
                if (LevelIdx <= LastLevel)					//如位置<=LastLevel則為彩色按鈕可以按入到下一關
                {
                    GO = Instantiate(LevelButton);
                    GO.GetComponent<Collider2D>().enabled = true;
                    GO.GetComponent<SpriteRenderer>().sprite = ButtonSpriteList[i % ButtonSpriteList.Length];
                }
                else//如為位置>LastLevel則為灰色按鈕無法按入到下一關
                {
                     GO = Instantiate(LevelButton_Gray);
                }
                //生成等級圖片
                Vector3 OL_Scale = GO.transform.localScale;//lavel生成圖片的大小
                // Factor that makes the rendered height 70% of a row, measured at the clone's
                // current scale; both axes use it to keep the proportions.
                float xScale = HeightDistBtn * 0.7f / GO.GetComponent<Renderer>().bounds.size.y;//大小縮小為0.7倍
                GO.transform.localScale = new Vector3(OL_Scale.x * xScale, OL_Scale.y * xScale, 1);


                // LevelButton reads these on release to store CurLevel and load the scene.
                GO.GetComponent<LevelButton>().LevelIdx = LevelIdx;			//button上的key值可以step到(call)unity中的level(LevelIdx)
                GO.GetComponent<LevelButton>().SceneName = NextSceneName[GameIdx];//button上的場景 ex: DigitCountNum
                //計算位置並且生成
                GO.transform.position = new Vector3(ButtonPos.x, ButtonPos.y, GO.transform.position.z);			//往右位置的累加依據剛前面計算的ButtomPos在往右生成
                GameObject FirstChange = ST_Util.FindDescendantObject(GO, "Num0");//找出place value前半部的字
                GameObject SecondChange = ST_Util.FindDescendantObject(GO, "Num1");//找出place value後半部的字
                // The shown number is Count + 1. Up to 9 it is one digit: Num0 is hidden and Num1
                // is moved to their midpoint. From 10 on, Count 11 shows 12, with DigitalPic[1] in
                // Num0 and DigitalPic[2] in Num1.
                if (Count < 9)
                {
                    FirstChange.GetComponent<Renderer>().enabled = false;
                    SecondChange.GetComponent<SpriteRenderer>().sprite= DigitalPic[Count + 1];//被改變place value圖
                    Vector3 NewPos = SecondChange.transform.position;
                    NewPos.x = (FirstChange.transform.position.x + SecondChange.transform.position.x) / 2;
                    SecondChange.transform.position = NewPos;
                }
                else
                {
                    FirstChange.GetComponent<SpriteRenderer>().sprite = DigitalPic[(Count + 1) / 10];//被改變place value圖前半部
					SecondChange.GetComponent<SpriteRenderer>().sprite = DigitalPic[(Count + 1) % 10];//被改變place value後半部
                }
                // With worldPositionStays false, the position set above becomes the local
                // position; the new group sits at the origin untransformed, so the button stays
                // where it was computed.
                GO.transform.SetParent(ButtonsGroup.transform, false);
                 
                ButtonPos.x += WidthDistBtn;
                Count++;
                LevelIdx++;
            }
            // Starts the next row: x returns to the first column's center and y drops one cell.
            ButtonPos.x = xShift + WidthDistBtn / 2f;
            ButtonPos.y -= HeightDistBtn;
        }
    }

    /// <summary>
    /// Reads saved progress from the second server and reconciles it with LastLevel before building
    /// the grid. The credentials from PlayerPrefs go into the query string of a GET request.
    /// </summary>
    IEnumerator GetGameDataAndGenLevelBtn2()
    {
        string Msg = "Connecting server to get last level of " + GameID;
        print(Msg);

        string member_id = PlayerPrefs.GetString("member_id", string.Empty);
        string token = PlayerPrefs.GetString("token", string.Empty);
        string student_id = PlayerPrefs.GetString("student_id", string.Empty);

        string ServerName = "http://stuapi.example";
        string PageURL = ServerName + "/Student/getTrajectory";
        string URL = PageURL + "?member_id=" + member_id + "&student_id=" + student_id + "&token=" + token + "&playtype=" + GameID ;
        print(PageURL);

        WWW Reader = new WWW(URL);
        // Execution resumes here in a later frame, once the request has finished.
        yield return Reader;

        // The connecting message is hidden on success and on failure alike.
        ConnectingMsg.GetComponent<Renderer>().enabled = false;
        if (Reader.error == null)
        {
            print("Connecting success!");

            string json_str = Reader.text;
            // A reply that does not start with '{' has its first character dropped before parsing.
            if (Reader.text[0] != '{')
            {
                print("first char of Reader.text is null!");
                json_str = Reader.text.Substring(1, Reader.text.Length - 1);
            }

            print("json_str = " + json_str);
            Dictionary<string, object> dict = MiniJSON.Json.Deserialize(json_str) as Dictionary<string, object>;
            if (dict == null)
            {
                Debug.Log("dict = NULL");
            }
            else
            {
                string ErrorVal = dict["error"].ToString();
                print("ErrorVal = " + ErrorVal);

                string errortip = dict["errortip"].ToString();
                print("errortip = " + errortip);
                // Only an error value of "0" is processed further.
                if(ErrorVal == "0")
                {
                    Dictionary<string, object> result = (dict["result"] as Dictionary<string, object>);
                    if (result["list"].ToString().ToUpper() != "FALSE")
                    {
                        // list is either the text false (case ignored) or a list whose first entry
                        // must match GameID.
                        List<object> list = (List<object>)result["list"];
                        Dictionary<string, object> first = list[0] as Dictionary<string, object>;
                        if(first["trajectory_playtype"].ToString() == GameID)
                        {
                            string GameData = first["trajectory_reason"].ToString();
                            print("GameData = " + GameData);
                            // trajectory_reason holds a second JSON text; MiniJSON yields integers
                            // as long, hence the cast through long.
                            dict = (MiniJSON.Json.Deserialize(GameData) as Dictionary<string, object>);
                            string Version = (string)dict["Version"];
                            int tmpLastLevel = (int)((long)dict["LastLevel"]);

                            print("GAME_ID = " + first["trajectory_playtype"].ToString());
                            print("Version = " + Version);
                            print("Last level(Server) = " + tmpLastLevel);

                            // The larger value wins. A higher server value is saved locally (local
                            // 12, server 15 gives 15); a higher local value is sent with
                            // SaveGameData2; equal values change nothing.
                            if(tmpLastLevel > LastLevel)
                            {
                                LastLevel = tmpLastLevel;
                                PlayerPrefs.SetInt(GetLastLevelKey(), LastLevel);
                            }
                            else if (tmpLastLevel < LastLevel)
                            {
                                print("Current last level is bigger, save last level to server");
                                StartCoroutine(SaveGameData2());
                            }

                        }
                        else
                        {
                            print("No server data for this game. (" + GameID + ")");
                            print("Create new data on server for this game. (" + GameID + ")");
                            // With no matching record, local progress is sent to create one.
                            StartCoroutine(SaveGameData2());
                        }
                    }
                    else
                    {
                        print("No server data for this game. (" + GameID + ")");
                        print("Create new data on server for this game. (" + GameID + ")");
                        StartCoroutine(SaveGameData2());
                    }
                }
            }
        }
        else
        {
            print("Connecting failed!");
            // Shows the error panel and OK button and sets bPause, which LevelButton.OnMouseUp
            // checks to ignore level clicks.
            ServerError.GetComponent<Renderer>().enabled = true;
            BtnOK.GetComponent<Renderer>().enabled = true;
            BtnOK.GetComponent<Collider2D>().enabled = true;
            bPause = true;
        }
        // Reached on every path, so the grid appears even after an error, built from whatever
        // LastLevel holds.
        GenLevelButtons();
    }

    /// <summary>
    /// Same flow for the server chosen by Account through Scene.GetServerName, except that the
    /// reply is XML wrapping the JSON.
    /// </summary>
    IEnumerator GetGameDataAndGenLevelBtn()
    {
        string Msg = "Connecting server to get last level of " + GameID;
        print(Msg);

        string Account = PlayerPrefs.GetString("Account", string.Empty);
        string ServerName = Scene.GetServerName(Account);
        string PageURL = ServerName + "/WebExtraGame.asmx/Game_GetUserData";
        string URL = PageURL + "?ACCOUNT_ID=" + Account + "&GAME_ID=" + GameID;
        Debug.Log(PageURL);

        WWW Reader = new WWW(URL);
        yield return Reader;

        ConnectingMsg.GetComponent<Renderer>().enabled = false;
        if (Reader.error == null)
        {
            print("Connecting success!");
            XMLParser xmlParser = new XMLParser();
            XMLNode xmlNode = xmlParser.Parse(Reader.text);
            // Text of the first string element, which carries the JSON payload.
            string json_str = xmlNode.GetValue("string>0>_text");
            
            Dictionary<string, object> dict = MiniJSON.Json.Deserialize(json_str) as Dictionary<string, object>;
            if (dict == null)
            {
                Debug.Log("dict = NULL");
            }
            else
            {
                Dictionary<string, object> errors = (dict["errors"] as Dictionary<string, object>);

                print("errors = " + errors["error"].ToString());
                // Code 10200 reads values.value, code 10300 creates server data with SaveGameData,
                // and any other code keeps the locally loaded LastLevel.
                if(errors["error"].ToString() == "10200")
                {
                    Dictionary<string, object> values = (dict["values"] as Dictionary<string, object>);
                    List<object> list = (List<object>)values["value"];
                    Dictionary<string, object> first = list[0] as Dictionary<string, object>;
                    // The record is used only when both account and game match; STATUS then holds
                    // the nested JSON with Version and LastLevel.
                    if (first["ACCOUNT"].ToString() == Account && first["GAME_ID"].ToString() == GameID)
                    {
                        string GameData = first["STATUS"].ToString();
                        print("GameData = " + GameData);
                        dict = (MiniJSON.Json.Deserialize(GameData) as Dictionary<string, object>);
                        string Version = (string)dict["Version"];
                        int tmpLastLevel = (int)((long)dict["LastLevel"]);

                        print("GAME_ID = " + first["GAME_ID"].ToString());
                        print("Version = " + Version);
                        print("Last level(Server) = " + tmpLastLevel);

                        // Same reconciliation as in the other loader: the larger value is kept on
                        // both sides.
                        if (tmpLastLevel > LastLevel)
                        {
                            LastLevel = tmpLastLevel;
                            PlayerPrefs.SetInt(GetLastLevelKey(), LastLevel);
                        }
                        else if (tmpLastLevel < LastLevel)
                        {
                            print("Current last level is bigger, save last level to server");
                            StartCoroutine(SaveGameData());
                        }
                    }
                }
                else if(errors["error"].ToString() == "10300")
                {
                    print("No server data for this game. (" + GameID + ")");
                    print("Create new data on server for this game. (" + GameID + ")");
                    StartCoroutine(SaveGameData());
                }
            }
        }
        else
        {
            print("Connecting failed!");
            ServerError.GetComponent<Renderer>().enabled = true;
            BtnOK.GetComponent<Renderer>().enabled = true;
            BtnOK.GetComponent<Collider2D>().enabled = true;
            bPause = true;
        }
        GenLevelButtons();
    }

    /// <summary>
    /// Asks the same server to delete this account's data for GameID and only logs the outcome; a
    /// values.value above zero is logged as success. It neither builds buttons nor changes
    /// LastLevel.
    /// </summary>
    IEnumerator DelGameData()
    {
        string Msg = "Connecting server to delete last level of " + GameID;
        print(Msg);

        string Account = PlayerPrefs.GetString("Account", string.Empty);
        string ServerName = Scene.GetServerName(Account);
        string PageURL = ServerName + "/WebExtraGame.asmx/Game_DelUserData";
        string URL = PageURL + "?ACCOUNT_ID=" + Account + "&GAME_ID=" + GameID;
        Debug.Log(PageURL);

        WWW Reader = new WWW(URL);
        yield return Reader;
        if (Reader.error == null)
        {
            print("Connecting success!\n");
            XMLParser xmlParser = new XMLParser();
            XMLNode xmlNode = xmlParser.Parse(Reader.text);
            string json_str = xmlNode.GetValue("string>0>_text");

            Dictionary<string, object> dict = MiniJSON.Json.Deserialize(json_str) as Dictionary<string, object>;
            if (dict == null)
            {
                Debug.Log("dict = NULL");
            }
            else
            {
                Dictionary<string, object> errors = (dict["errors"] as Dictionary<string, object>);

                print("errors = " + errors["error"].ToString());
                if (errors["error"].ToString() == "10200")
                {
                    print("errors = " + errors["error"].ToString());
                    Dictionary<string, object>  values = (dict["values"] as Dictionary<string, object>);
                    int val = (int)((long)values["value"]);
                    if (val > 0)
                    {
                        print("Delete game data successful!");
                    }
                    else
                    {
                        print("Delete game data failed!");
                    }
                }
                else if (errors["error"].ToString() == "10300")
                {
                    print("Delete game data failed!(10300)");
                }
            }
        }
        else
        {
            print("Connecting failed!");
            ServerError.GetComponent<Renderer>().enabled = true;
            BtnOK.GetComponent<Renderer>().enabled = true;
            BtnOK.GetComponent<Collider2D>().enabled = true;
        }
    }

    /// <summary>
    /// Sums the level counts of the earlier groups. With counts {10, 12, 8}, group 2 starts at 22,
    /// so its buttons get 22 to 29; with LastLevel 25, levels 22 to 25 are colored.
    /// </summary>
    private int GetStartLevelIdx(int CurUnit)//獲取目前世放組別的第一個按鈕位置
    {
        int Pos = 0;											
        for (int i = 0; i < CurUnit; i++)						//關卡數扣掉該組之前都有
        {
            Pos += GameUnitList[GameIdx].UnitLevelCount[i];
        }
        return Pos;
    }
    /// <summary>
    /// Number of groups, which is the length of UnitLevelCount; the page scripts compare the saved
    /// position against it.
    /// </summary>
    public int GetCurGameUnitCount()						//按下下一頁時
    {
        return GameUnitList[GameIdx].UnitLevelCount.Length;
    }
    /// <summary>
    /// These rely on the references stored in Start.
    /// </summary>
    public void ActiveBtnPrePage()							//返回第二頁時
    {
        Btn_PrePage.SetActive(true);
    }
    public void ActiveBtnNextPage()							//需要前往下一頁時
    {
        Btn_NextPage.SetActive(true);
    }
}
