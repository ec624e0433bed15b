// Stand-in for Unity's UI package (UnityEngine.UI): Graphic, Text, Image and InputField hold the state the
// scripts set; nothing is drawn.
using System;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		float fill = 1f;
		/// <summary>Held within 0 to 1, as the engine holds it.</summary>
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public class InputField : Behaviour
	{
		public string text = "";
	}
}
