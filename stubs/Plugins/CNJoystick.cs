// Stand-in for the on-screen joystick plug-in: a finger held reports its offset from where it went
// down, over the stick's radius and at most 1 long; a finger lifted says so.
using UnityEngine;

public delegate void JoystickMoveEventHandler(Vector3 relativeVector);
public delegate void FingerLiftedEventHandler();

public class CNJoystick : MonoBehaviour
{
	/// <summary>Screen pixels for a full push.</summary>
	public float radius = 100;

	public event JoystickMoveEventHandler JoystickMovedEvent;
	public event FingerLiftedEventHandler FingerLiftedEvent;

	private bool held;
	private Vector3 downPosition;

	void Update() {
		if (Input.touchCount == 0) {
			if (held) {
				held = false;
				if (FingerLiftedEvent != null) {
					FingerLiftedEvent();
				}
			}
			return;
		}
		Vector3 position = Input.touches[0].position;
		if (!held) {
			held = true;
			downPosition = position;
		}
		Vector3 offset = (position - downPosition) / radius;
		if (offset.magnitude > 1) {
			offset = offset.normalized;
		}
		if (JoystickMovedEvent != null) {
			JoystickMovedEvent(offset);
		}
	}
}
