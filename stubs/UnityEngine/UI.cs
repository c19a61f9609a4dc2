// Stand-in for Unity's UI (UnityEngine.UI) and scene management (UnityEngine.SceneManagement):
// plain components that hold what Unity's UI would show. Not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
		public Font font;
		public int fontSize = 14;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class InputField : Behaviour
	{
		public string text = string.Empty;
	}

	public class Dropdown : Behaviour
	{
		public class DropdownEvent
		{
			readonly List<Action<int>> calls = new List<Action<int>>();
			public void AddListener(Action<int> call) { calls.Add(call); }
			public void Invoke(int value) { foreach (Action<int> call in calls) { call(value); } }
		}

		public List<string> options = new List<string>();
		public DropdownEvent onValueChanged = new DropdownEvent();
		int current;

		// Setting a new value calls the listeners, as picking an item does.
		public int value
		{
			get { return current; }
			set { if (value != current) { current = value; onValueChanged.Invoke(value); } }
		}

		public void ClearOptions() { options.Clear(); current = 0; }
		public void AddOptions(List<string> items) { options.AddRange(items); }
	}
}

namespace UnityEngine.SceneManagement
{
	// Only here so that the scripts' using directive resolves; scenes change through Application.LoadLevel.
	public static class SceneManager { }
}
