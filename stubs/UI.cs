// Stand-in for Unity's UI components (UnityEngine.UI): their state, with nothing drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class Toggle : Behaviour {
		/// <summary>
		/// Setting isOn here fires no value-changed event, unlike Unity's Toggle, which has
		/// onValueChanged.
		/// </summary>
		public bool isOn;
	}

	public class RawImage : Behaviour { }

	public class Button : Behaviour {
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();

		public class ButtonClickedEvent {
			readonly List<Action> listeners = new List<Action> ();

			public void AddListener (Action call) { listeners.Add (call); }

			public void Invoke () {
				foreach (Action call in listeners) {
					call ();
				}
			}
		}
	}
}
