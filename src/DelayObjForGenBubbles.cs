using UnityEngine;

public class DelayObjForGenBubbles : MonoBehaviour {
	J4_2_Scene Scene;
	// Use this for initialization
	void Start () 
	{
		Scene = GameObject.Find("Scene").GetComponent<J4_2_Scene>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// Lets the bubble level create its bubbles when this object's GenBubbles is called.
	/// </summary>
	void GenBubbles() {
		Scene.GenBubbles();	
		}
}
