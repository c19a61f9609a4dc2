using UnityEngine;

public class Piece : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// This destroys the parent, so the piece must sit under a wrapper object; it is likely called
    /// by an animation event.
    /// </summary>
    void KillSelf()
    {
        Destroy(transform.parent.gameObject);
    }
}
