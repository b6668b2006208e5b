using UnityEngine;

/// <summary>
/// Base of the UI pieces: world position, local scale, and world size (the art is one unit square).
/// </summary>
public class MUIComponent : MonoBehaviour {

	public float x {
		get { return transform.position.x; }
		set { transform.position = new Vector3(value, transform.position.y, transform.position.z); }
	}

	public float y {
		get { return transform.position.y; }
		set { transform.position = new Vector3(transform.position.x, value, transform.position.z); }
	}

	public float scaleX {
		get { return transform.localScale.x; }
		set { transform.localScale = new Vector3(value, transform.localScale.y, transform.localScale.z); }
	}

	public float scaleY {
		get { return transform.localScale.y; }
		set { transform.localScale = new Vector3(transform.localScale.x, value, transform.localScale.z); }
	}

	public float width {
		get { return transform.lossyScale.x; }
	}

	public float height {
		get { return transform.lossyScale.y; }
	}
}
