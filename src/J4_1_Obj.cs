/*
 * A letter tile that, while the J4_1_Scene is in play, tints itself yellow and appends its text to
 * the scene's current string whenever a 2D trigger enters it.
 */
using UnityEngine;

public class J4_1_Obj : MonoBehaviour {

    J4_1_Scene Scene;
    public string text;
    public int LetterIdx;

	// Use this for initialization
	void Start () {
        Scene = GameObject.Find("Scene").GetComponent<J4_1_Scene>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (Scene.bPause == true)
        {
            return;
        }

        if (Scene.bLevelComplete == true)
        {
            return;
        }

        if (Scene.bGameOver == true)
        {
            return;
        }

        GetComponent<SpriteRenderer>().color = new Color32(255, 255, 0, 225);

        // Each entry appends again, so passing back over a tile adds its text a second time.
        Scene.AddToCurString(text);
    }
}
