using UnityEngine;

/// <summary>
/// The application-wide state, there before any scene: chosen level, profile and pause.
/// </summary>
public class MApplication {
	public static MApplication instance = new MApplication();

	/// <summary>
	/// Zero-based.
	/// </summary>
	public int currentLevel;

	public BaseProfile profile = new BaseProfile();

	private bool paused;

	/// <summary>
	/// Pausing stops time; going on lets it run again.
	/// </summary>
	public bool pause {
		get { return paused; }
		set {
			paused = value;
			Time.timeScale = value ? 0 : 1;
		}
	}

	/// <summary>
	/// The world rectangle the orthographic main camera shows, centred on it.
	/// </summary>
	public Rect worldViewArea {
		get {
			Camera camera = Camera.main;
			float height = camera.orthographicSize * 2;
			float width = height * Screen.width / Screen.height;
			Vector3 center = camera.transform.position;
			return new Rect(center.x - width / 2, center.y - height / 2, width, height);
		}
	}
}
