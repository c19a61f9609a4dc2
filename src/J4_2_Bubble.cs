/*
 * Handles a click on a bubble. While the scene is running it accepts each bubble once, passes the
 * parent J4_2_Obj's text to the scene, plays a tone and tints the bubble.
 */
using UnityEngine;

public class J4_2_Bubble : MonoBehaviour {
	J4_2_Scene Scene;
	public bool bPicked;


	// Use this for initialization
	void Start () 
	{
		Scene = GameObject.Find("Scene").GetComponent<J4_2_Scene>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnMouseDown()
	{
		if (Scene.bGameOver) {
			return;
		}
		
		if (Scene.bPause) {
			return;
		}
		
		if (Scene.bLevelComplete) {
			return;
		}
		

		if (bPicked) {
			return;
		}
		// The flag is set before the call, so more clicks on a picked bubble are ignored.
		bPicked = true;


		Scene.AddToCurString(transform.parent.GetComponent<J4_2_Obj>().text, gameObject);
		Scene.PlayDongSound(1.0f);

		GetComponent<SpriteRenderer>().color = new Color32(250,200,250,255);
	}
}
