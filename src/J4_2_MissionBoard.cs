using UnityEngine;

public class J4_2_MissionBoard : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}


	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Switches the mascot to its bubble-blowing animation.
	/// </summary>
	void BlowBubble()
	{
		GameObject CVD = GameObject.Find("CVD");
		CVD.GetComponent<J4_2_CVD>().ChangeToBubbleSpriteList();
	}	
	
	/// <summary>
	/// Starts the bubble level's game and then removes the board.
	/// </summary>
	void StartGame()
	{
		GameObject.Find("Scene").GetComponent<Scene>().StartGame();
		DestroyObject(this.gameObject);
	}
	

}
