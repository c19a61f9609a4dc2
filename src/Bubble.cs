using UnityEngine;

public class Bubble : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// This destroys the parent, so the bubble must sit under a wrapper object.
    /// </summary>
    void KillSelf()
    {
        Destroy(transform.parent.gameObject);
    }
}
