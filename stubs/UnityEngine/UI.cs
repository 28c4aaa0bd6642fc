// Stands in for the Unity engine's UI: texts, images and buttons, drawn by nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;

		internal override void CopyFrom(Component original)
		{
			base.CopyFrom(original);
			text = ((Text)original).text;
			color = ((Text)original).color;
		}
	}

	public class Image : Behaviour
	{
		public Sprite sprite;

		internal override void CopyFrom(Component original)
		{
			base.CopyFrom(original);
			sprite = ((Image)original).sprite;
		}
	}

	public class Button : Behaviour
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent
		{
			List<Action> listeners = new List<Action>();

			public void AddListener(Action listener)
			{
				listeners.Add(listener);
			}

			public void Invoke()
			{
				foreach (Action listener in listeners.ToArray())
				{
					listener();
				}
			}
		}
	}
}
