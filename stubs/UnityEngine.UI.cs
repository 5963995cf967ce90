/*
 * Stand-in for Unity's UI module (UnityEngine.UI): images, texts and buttons, with only the
 * members that src/, the example start and the other stand-ins call. Nothing is drawn.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	/// <summary>A drawn UI element; the EventSystem finds the pointer over an enabled one.</summary>
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public float fillAmount = 1;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Button : Behaviour
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent
		{
			List<Action> calls = new List<Action>();
			public void AddListener(Action call) => calls.Add(call);
			public void Invoke() => calls.ForEach(c => c());
		}
	}
}
