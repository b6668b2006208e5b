using UnityEngine;

/// <summary>
/// A tappable button: a finger down on it fires onDown, lifted on it onClick, slid off onCancel.
/// A disabled button fires nothing.
/// </summary>
public class MButton : MUIComponent {

	public delegate void ButtonEvent(MButton target);

	public ButtonEvent onDown;
	public ButtonEvent onClick;
	public ButtonEvent onCancel;

	public bool enable = true;

	void OnMouseDown() {
		fire(onDown);
	}

	void OnMouseUpAsButton() {
		fire(onClick);
	}

	void OnMouseExit() {
		fire(onCancel);
	}

	private void fire(ButtonEvent buttonEvent) {
		if (enable && buttonEvent != null) {
			buttonEvent(this);
		}
	}
}
