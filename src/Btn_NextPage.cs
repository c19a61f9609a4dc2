/*
 * Moves the level-select page to the next group of levels for the current game. It reads the game
 * index and saved group position from PlayerPrefs and asks LevelSelectScene for the group count.
 * When a later group exists, it stores the new position, rebuilds the buttons and shows the
 * previous-page button. Once the last group is on screen, the button hides itself.
 */
using UnityEngine;

public class Btn_NextPage : MonoBehaviour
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
        int GameIdx = PlayerPrefs.GetInt("GameIdx", 0);			//目前的game idx
        int CurGameUnitCount = PlayerPrefs.GetInt(GameIdx + "-GameUnit", 0);	//目前是而個group中的第幾個group(意即要跳到第幾組)
        int MaxGameUnitCount = GameObject.Find("Scene").GetComponent<LevelSelectScene>().GetCurGameUnitCount();	//同個遊戲最多個group數
        // With three groups, positions 0 and 1 can advance and position 2 changes nothing.
        if (CurGameUnitCount + 1 < MaxGameUnitCount)//Down Page
        {    
            CurGameUnitCount++;
			// This must be saved before GenLevelButtons runs, because GenLevelButtons reads the
			// group position from this same key.
			PlayerPrefs.SetInt(GameIdx+"-GameUnit", CurGameUnitCount);					//記錄目前這個遊戲是第幾個group
            GameObject.Find("Scene").GetComponent<LevelSelectScene>().GenLevelButtons();//重新產生這第幾個Unit新的group
            GameObject.Find("Scene").GetComponent<LevelSelectScene>().ActiveBtnPrePage();	//目前這個unit不是第一個unit所以要打開上一頁
        }
        // This uses the possibly updated position: going from 1 to 2 with three groups gives 2 >=
        // 2, so the button hides.
        if (CurGameUnitCount >= MaxGameUnitCount - 1)//再下一頁之後就沒有了，所l把下一頁關閉
        {
            gameObject.SetActive(false);
        }
        
    }

}
