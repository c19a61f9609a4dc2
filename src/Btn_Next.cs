using UnityEngine;

public class Btn_Next : MonoBehaviour {

	public Sprite BtnUp = null;
	public Sprite BtnDown = null;
	public string NextSceneName;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//放开按钮
	void OnMouseUp(){
		GetComponent<SpriteRenderer>().sprite = BtnUp;
		// Sprite is reset before loading, so the button is not left showing the pressed picture.
		Application.LoadLevel(NextSceneName);
	}

	//按下按钮
	void OnMouseDown(){
		GetComponent<SpriteRenderer>().sprite = BtnDown;
	}
}
