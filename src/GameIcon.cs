/*
 * Stores its version under its GameID on start. When clicked, it stops the other icons'
 * animations, shows its parent's highlight and plays the parent's animation.
 */
using UnityEngine;

public class GameIcon : MonoBehaviour {

    public int GameIdx;
    public string GameID;
    public string Version = "1.0";

    // Use this for initialization
    void Start () {
        PlayerPrefs.SetString(GameID + "_Version", Version);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnMouseDown()
    {
        GameSelectScene Scene = GameObject.Find("Scene").GetComponent<GameSelectScene>();
        Scene.StopAllAnimations();

        ST_Util.FindDescendantObject(transform.parent.gameObject, "Icon_bk").GetComponent<Renderer>().enabled = true;
        transform.parent.GetComponent<Animation>().Play();

        // Btn_PlaySelectGame reads this index to choose the scene it loads.
        PlayerPrefs.SetInt("GameIdx", GameIdx);
        PlayerPrefs.SetString("GameID", GameID);
    }
}
