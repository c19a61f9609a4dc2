using UnityEngine;

/// <summary>
/// Helpers shared by the scenes: finding descendants, the bounds of what an object draws, and
/// words built from letter sprites.
/// </summary>
public static class ST_Util {

	/// <summary>
	/// The first descendant of Root named Name, at any depth, inactive ones included.
	/// </summary>
	public static GameObject FindDescendantObject (GameObject Root, string Name) {
		for (int i = 0; i < Root.transform.childCount; ++i) {
			GameObject Child = Root.transform.GetChild (i).gameObject;
			if (Child.name == Name) {
				return Child;
			}
			GameObject Found = FindDescendantObject (Child, Name);
			if (Found) {
				return Found;
			}
		}
		return null;
	}

	/// <summary>
	/// The bounds that enclose the renderers under Obj; with bIncludeSelf, Obj's own as well.
	/// </summary>
	public static Bounds GetMaxBounds (GameObject Obj, bool bIncludeSelf = true) {
		Bounds b = new Bounds (Obj.transform.position, Vector3.zero);
		bool bFirst = true;
		foreach (Renderer r in Obj.GetComponentsInChildren<Renderer> ()) {
			if (!bIncludeSelf && r.gameObject == Obj) {
				continue;
			}
			if (bFirst) {
				b = r.bounds;
				bFirst = false;
			}
			else {
				b.Encapsulate (r.bounds);
			}
		}
		return b;
	}

	public static Bounds GetRenderBounds (GameObject Obj) {
		return GetMaxBounds (Obj);
	}

	/// <summary>
	/// The word built from letter sprites in one colour, as J4_3_Scene.MakeWord lays it out:
	/// blankOffset is the gap between letters, lowCaseOffset the letters' vertical offset, and
	/// letterUpperCase shows the word in capitals.
	/// </summary>
	public static GameObject MakeWord (GameObject Parent, GameObject ChildObj, string Word, Sprite[] LetterSpriteList,
	                                   Color Color, float lowCaseOffset = 0.0f, float blankOffset = 0.0f,
	                                   bool letterUpperCase = false, bool bTwoRows = false) {
		if (letterUpperCase) {
			Word = Word.ToUpper ();
		}
		return J4_3_Scene.MakeWord (Parent, ChildObj, Word, LetterSpriteList, Color, Word.Length, Color,
		                            blankOffset, lowCaseOffset, bTwoRows);
	}
}
