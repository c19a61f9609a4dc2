/*
 * Moves the level-select page back one group for the current game. The saved group position in
 * PlayerPrefs is decremented, the buttons are rebuilt and the next-page button is shown again. The
 * button hides itself on the first group.
 */
using UnityEngine;

public class Btn_PrePage : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    

    public void OnMouseDown()
    {
        int GameIdx = PlayerPrefs.GetInt("GameIdx", 0);				//目前遊戲遊戲代號
        int CurGameUnitCount = PlayerPrefs.GetInt(GameIdx + "-GameUnit", 0);	//目前遊戲所在group數
        int MaxGameUnitCount = GameObject.Find("Scene").GetComponent<LevelSelectScene>().GetCurGameUnitCount();	//同個遊戲最多group數
        if (CurGameUnitCount > 0)														//Up Page
        {
            CurGameUnitCount--;
			// This is stored before GenLevelButtons, which reads the group position from this key
			// to pick the levels to lay out.
			PlayerPrefs.SetInt(GameIdx+"-GameUnit", CurGameUnitCount);					//記錄目前這個遊戲是第幾個group
            GameObject.Find("Scene").GetComponent<LevelSelectScene>().GenLevelButtons();//重新產生這第幾個Unit新的group
            GameObject.Find("Scene").GetComponent<LevelSelectScene>().ActiveBtnNextPage();//目前這個unit不是最後一個unit所以要打開下一頁
        }
        // This checks the updated value, so stepping from 1 to 0 hides the button in the same
        // click.
        if (CurGameUnitCount == 0)//如果是第一頁就把上一頁的圖案關掉
        {
            gameObject.SetActive(false);
        }
    }
   
}
