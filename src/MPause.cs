/*
 * Drives the pause popup: Start wires menu, resume and replay buttons, localises the title, moves
 * the sprites to the popup sorting layer, centres the popup and dims the backdrop. Resume hides
 * the popup, re-enables the pause button's collider, clears the pause flag and unmutes every
 * object tagged Sounds at that time.
 */
using UnityEngine;

public class MPause : MonoBehaviour {
	
	/// <summary>
	/// Static, so other code can see whether a pause popup is alive; set in Start and cleared in
	/// OnDestroy.
	/// </summary>
	public static bool shown = false;

	public tk2dTextMesh label;
	
	public GameObject back;
	public MButton menuBtn, resumeBtn, replayBtn;
	
	void Start()
	{
		shown = true;
		menuBtn.onDown = delegate(MButton a) {};
		menuBtn.onClick = delegate(MButton target)
		{
			Application.LoadLevel("Menu");
		};
		
		resumeBtn.onDown = delegate(MButton a) {};
		resumeBtn.onClick = delegate(MButton target)
		{
			this.active = false;
			GameObject.Find("PauseBtn").GetComponent<MButton>().collider2D.enabled = true;
			MApplication.instance.pause = false;
			
			foreach (GameObject audiSources in GameObject.FindGameObjectsWithTag("Sounds")) {
				audiSources.audio.mute = false;
			}
		};
		
		replayBtn.onDown = delegate(MButton a) {};
		replayBtn.onClick = delegate(MButton target)
		{
			Application.LoadLevel("Game");
		};
		
		label.text = Localization.getText("pause");
		
		back.renderer.sortingLayerName = "popup";
		menuBtn.renderer.sortingLayerName = "popup";
		resumeBtn.renderer.sortingLayerName = "popup";
		replayBtn.renderer.sortingLayerName = "popup";
		
		
		MSprite backSprite = back.GetComponent(typeof(MSprite)) as MSprite;
		backSprite.scaleX = backSprite.scaleY = 1;

		// Centres the popup at x and y zero while keeping its depth.
		Vector3 pos = transform.position;
		pos.x = 0;
		pos.y = 0;
		transform.position = pos;
		
		backSprite.alpha = 0.5f;
	}

	void OnDestroy(){
		shown = false;
		MApplication.instance.pause = false;
		
	}
	
}
