using UnityEngine;

public class DelayObj : MonoBehaviour {

    J4_1_Scene Scene;

	// Use this for initialization
	void Start () {
        Scene = GameObject.Find("Scene").GetComponent<J4_1_Scene>();
        // The animator stays frozen until something outside sets its speed; GenQuiz freezes it
        // again once it fires.
        GetComponent<Animator>().speed = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void GenQuiz()
    {
        Scene.GenQuiz();
        GetComponent<Animator>().speed = 0.0f;
    }
}
