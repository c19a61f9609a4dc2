using UnityEngine;

public class LevelButton : MonoBehaviour
{
    public int LevelIdx;				//現在等級(要進到哪一個等級),希望進到某一個等級呼叫一個unity gameplay的view
    public string SceneName;			//目前場景(DigitCount...)
    public Sprite BtnUp;				//圖片尚未被按住時的圖片
    public Sprite BtnDown;				//圖片再被按住時的圖
    

    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Clicks are ignored while the scene is paused, such as after a failed server request.
    /// </summary>
    void OnMouseUp()										//鬆開滑鼠按鼠
    {
        if(GameObject.Find("Scene").GetComponent<Scene>().bPause == true)	//在暫停狀態
        {
            return;
        }
        // Stores the chosen level under "CurLevel" before loading, so the next scene can read it.
        PlayerPrefs.SetInt("CurLevel", LevelIdx);		//完成該關後的下一關位置
        Application.LoadLevel(SceneName);				//跳去下一關View
    }
    void OnMouseDown()										//按下滑鼠按鍵
    {
    }
}
