using UnityEngine;

/// <summary>
/// A bar whose fill is as wide as its value, from 0 to 1.
/// </summary>
public class MSlider : MUIComponent {

	public GameObject fill;

	private float current;

	public float value {
		get { return current; }
		set {
			current = value;
			if (fill != null) {
				Vector3 scale = fill.transform.localScale;
				scale.x = value;
				fill.transform.localScale = scale;
			}
		}
	}
}
