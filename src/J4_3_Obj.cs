/*
 * Turns a tapped letter sprite into input for J4_3_Scene: unless the game is over, paused or
 * complete, a press sends its text and position to the scene, plays a sound, then hides the sprite
 * and disables its collider.
 */
using UnityEngine;

public class J4_3_Obj : MonoBehaviour {
	public int Type;
	public string text;
	public int QuizIdx;

	private J4_3_Scene Scene;

	// Use this for initialization
	void Start () {
		Scene = GameObject.Find("Scene").GetComponent<J4_3_Scene>();
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnMouseDown() {
		if (Scene.bGameOver) {
			return;
		}
		if (Scene.bPause) {
			return;
		}
		if (Scene.bLevelComplete) {
			return;
		}

		Scene.AddToCurString (text, transform.position);
		Scene.PlayDongSound();

		GetComponent<SpriteRenderer>().enabled = false;
		transform.GetChild (0).GetComponent<SpriteRenderer>().enabled = false;
		GetComponent<Collider2D>().enabled = false;
	}

}
