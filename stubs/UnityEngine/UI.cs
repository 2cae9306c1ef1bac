// Stand-in for Unity's UI package (namespace UnityEngine.UI): text, fill images and buttons.
using System;

namespace UnityEngine.UI {

	public class Text : Component {
		public string text = "";
	}

	public class Image : Component {
		float fill = 1;
		public float fillAmount { get => fill; set => fill = Math.Clamp (value, 0, 1); }
	}

	public class Button : Component {
		public bool interactable = true;
		public Action onClick;
	}
}
