using UnityEngine;

public class J4_3_MissionBoard : MonoBehaviour {
	private Scene Scene;

	// Use this for initialization
	void Start () {
		Scene = GameObject.Find("Scene").GetComponent<Scene>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Called by an animation event when the mission board intro ends. This starts play.
	/// </summary>
	void StartGame() {
		Scene.StartGame ();
	}
}
