using UnityEngine;

public class MissionBoard : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Starts the scene's game and then destroys the board.
	/// </summary>
	void StartGame()
	{
		GameObject.Find("Scene").GetComponent<Scene>().StartGame();
		DestroyObject(this.gameObject);
	}
}
