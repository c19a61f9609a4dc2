/*
 * Marks the game icon at the index saved under GameIdx as selected when the scene starts, saves
 * its ID under GameID, shows its Icon_bk and plays its animation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI; // グラフィックUIを作成するときに必要になるよ

public class GameSelectScene : Scene
{
    public GameObject[] GameIcon;
    private int GameIdx;
    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        // A missing key yields 0, so the first icon is chosen by default; the stored value must be
        // a valid index into GameIcon.
        GameIdx = PlayerPrefs.GetInt("GameIdx");
        string GameID = GameIcon[GameIdx].transform.GetChild(0).GetComponent<GameIcon>().GameID;
        PlayerPrefs.SetString("GameID", GameID);

        ST_Util.FindDescendantObject(GameIcon[GameIdx], "Icon_bk").GetComponent<Renderer>().enabled = true;

        GameIcon[GameIdx].GetComponent<Animation>().Play();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void StopAllAnimations()
    {
        for(int i = 0; i < GameIcon.Length; i++)
        {
            // Hiding each Icon_bk undoes the highlight that Start turned on.
            ST_Util.FindDescendantObject(GameIcon[i], "Icon_bk").GetComponent<Renderer>().enabled = false;
            GameIcon[i].GetComponent<Animation>().Stop();
            GameIcon[i].GetComponent<Animation>().Rewind();
        }
    }
}
