/*
 * Holds object data; J4_2_Bubble reads its text from a parent, and Start caches the scene.
 */
using UnityEngine;

public class J4_2_Obj : MonoBehaviour {

	public int Type;

	public string text;
	public int QuizIdx;
	public int SortOrder;
	public bool bActive;

	J4_2_Scene Scene;

	void Start () 
	{
		Scene = GameObject.Find("Scene").GetComponent<J4_2_Scene>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	

}
