using UnityEngine;
using UnityEngine.UI;

public class DelayObjForGenBalls : MonoBehaviour {
	private J4_3_Scene Scene;

	// Use this for initialization
	void Start () {
		Scene = GameObject.Find("Scene").GetComponent<J4_3_Scene>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Called by name from an animation event. It has no caller in code.
	/// </summary>
	void GenBalls() {
		Scene.GenBalls ();
	}
}
