/*
 * Toggles sound on or off by flipping the PlayerPrefs key "PlaySound" (missing counts as 1,
 * meaning on), showing the matching sprite and sending the new state as SetSoundEffect to the
 * object named "Scene".
 */
using UnityEngine;
using UnityEngine.UI;

public class Btn_Sound : MonoBehaviour {

	public Sprite SpritePlay;
	public Sprite SpriteStop;

	private GameObject Scene = null;

	// Use this for initialization
	void Start () {
		bool b = PlayerPrefs.GetInt ("PlaySound", 1) == 1;

		GetComponent<Image> ().sprite = b ? SpritePlay : SpriteStop;

		// If no object is named Scene, clicks still save the setting but notify nothing.
		Scene = GameObject.Find ("Scene");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnMouseDown(){
		bool b = PlayerPrefs.GetInt ("PlaySound", 1) == 1;

		// For example, a stored 1 becomes false, which shows SpriteStop and saves 0.
		b = !b;

		if (b) {
			GetComponent<Image> ().sprite = SpritePlay;
			PlayerPrefs.SetInt ("PlaySound", 1);
		} else {
			//声音播放的处理
			GetComponent<Image> ().sprite = SpriteStop;
			PlayerPrefs.SetInt ("PlaySound", 0);
		}

		//发送消息给声音控制的对象使其停止或播放声音
		if (Scene) {
			Scene.SendMessage ("SetSoundEffect", b);
		}
	}
}
