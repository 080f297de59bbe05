// Stand-in for the HSV colour-picker UI asset: it holds the picked colour, with nothing drawn.
using UnityEngine;

public class HSVPicker : MonoBehaviour {
	public Color currentColor = Color.white;

	public void AssignColor (Color color) {
		currentColor = color;
	}
}
