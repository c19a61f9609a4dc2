/*
 * Swaps in the pressed sprite on mouse down, then loads NextScene when the mouse is released over
 * the object.
 */
using UnityEngine;
using UnityEngine.UI;
using MiniJSON;

public class Btn_MyStart : MonoBehaviour {
	
	public Sprite BtnUp;
	public Sprite BtnDown;
	public string NextScene;

	void Start () {
		
	}
	
	void Update () {
		
	}
	
	void OnMouseUp()
	{
		Application.LoadLevel(NextScene);		
	}
	void OnMouseDown()
	{
		GetComponent<SpriteRenderer>().sprite = BtnDown;
	}
}
