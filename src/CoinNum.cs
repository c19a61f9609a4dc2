using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A count shown on the Text beside it (Num0, Num1): it never goes below 0.
/// </summary>
public class CoinNum : MonoBehaviour {

	public int CurCount;
	public int MaxCount;

	void Update () {
		GetComponent<Text> ().text = CurCount.ToString ();
	}

	/// <summary>
	/// With bPlayAnimation the count's own animation, if it has one, plays.
	/// </summary>
	public void Decrease (int n, bool bPlayAnimation = false) {
		CurCount = Mathf.Max (CurCount - n, 0);
		Animation animation = GetComponent<Animation> ();
		if (bPlayAnimation && animation) {
			animation.Play ();
		}
	}

	public void Increase (int n) {
		CurCount += n;
	}
}
