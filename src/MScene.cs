using UnityEngine;

/// <summary>
/// Base of a scene's script: InitGui once, OnUpdate every frame, the back key to OnBackClick and a
/// change of screen size to OnResize.
/// </summary>
public class MScene : MonoBehaviour {

	private int screenWidth = Screen.width;
	private int screenHeight = Screen.height;

	void Start() {
		InitGui();
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			OnBackClick();
		}
		if (screenWidth != Screen.width || screenHeight != Screen.height) {
			screenWidth = Screen.width;
			screenHeight = Screen.height;
			OnResize();
		}
		OnUpdate();
	}

	protected virtual void InitGui() {
	}

	protected virtual void OnUpdate() {
	}

	protected virtual void OnBackClick() {
		Application.LoadLevel("Menu");
	}

	protected virtual void OnResize() {
	}

	/// <summary>
	/// The scene's button on the active object of that name.
	/// </summary>
	public MButton getButton(string name) {
		GameObject button = GameObject.Find(name);
		return button == null ? null : button.GetComponent<MButton>();
	}
}
