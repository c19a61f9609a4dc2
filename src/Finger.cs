/*
 * Drags this object to follow the pointer while the left mouse button is held, and on release asks
 * the J4_1_Scene to check the string built so far. Input is ignored while the scene is paused,
 * complete, over, or not pickable.
 */
using UnityEngine;

public class Finger : MonoBehaviour {

    public bool bMouseDown = false;

    J4_1_Scene Scene;

	// Use this for initialization
	void Start () {
        Scene = GameObject.Find("Scene").GetComponent<J4_1_Scene>();
	}
	
	// Update is called once per frame
	void Update () {
        if (Scene.bPause == true)
        {
            return;
        }

        if (Scene.bLevelComplete == true)
        {
            return;
        }

        if (Scene.bGameOver == true)
        {
            return;
        }

        if (Scene.bPickable == false)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            bMouseDown = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            bMouseDown = false;
            // During the drag, letter tiles append their text on trigger contact, so release
            // submits that whole string as one attempt.
            Scene.CheckString();
        }

        if (bMouseDown)
        {
            float z = transform.position.z;

            Vector3 Mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // Keeps the finger's own depth in place of the z that ScreenToWorldPoint returns.
            Mouse.z = z;

            transform.position = Mouse;
        }
	}

    void OnMouseDown()
    { }
}
