using UnityEngine;
using UnityEngine.UI;

public class Btn_Start : MonoBehaviour
{
	private Scene Scene;
	// Use this for initialization
	void Start ()
	{
        Scene = GameObject.Find("Scene").GetComponent<Scene>();
	}

	// Update is called once per frame
	void Update ()
	{

	}

	public void OnMouseUp()
	{

	}
	public void OnMouseDown()
	{
        // Fires on press, not release; Scene is null if no object named "Scene" existed at Start.
        Scene.StartGame();
	}
}
