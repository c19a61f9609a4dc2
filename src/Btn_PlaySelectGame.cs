/*
 * Swaps between the down and up sprites on press and release, and on release loads the scene that
 * NextSceneName lists for the saved game index.
 */
using UnityEngine;

public class Btn_PlaySelectGame : MonoBehaviour {

    public Sprite BtnUp;
    public Sprite BtnDown;

    public string[] NextSceneName;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnMouseUp()
    {
        GetComponent<SpriteRenderer>().sprite = BtnUp;
        
        // Falls back to 0 when no game has been chosen yet.
        int GameIdx = PlayerPrefs.GetInt("GameIdx", 0);
        
        Application.LoadLevel(NextSceneName[GameIdx]);
    }

    void OnMouseDown()
    {
        GetComponent<SpriteRenderer>().sprite = BtnDown;
    }
}
