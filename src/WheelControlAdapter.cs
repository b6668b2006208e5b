/*
 * Connects driving controls to the player and engine: wheel events become SetWheelMove calls,
 * throttle and brake hold 1 while pressed and drop to 0 on cancel or click, reverse toggles a
 * locally kept flag, and gear buttons shift on press and show the resulting gear. Any control left
 * unassigned is skipped.
 */
using UnityEngine;

public class WheelControlAdapter : MonoBehaviour {

	public PlayerController player;

	public EngineController engine;

	public UIWheel uiWheel;
	
	public MButton throttleButton;
	
	public MButton breakButton;
	
	public MButton reverseButton;
	
	public MButton GearUpButton;
	
	public MButton GearDownButton;

	public tk2dTextMesh GearBoxLabel;
	
	private bool reverse;
	
	
	void Start () {
		if (uiWheel != null) {
			uiWheel.wheelMovedEvent += SetWheelMove;
		}
		
		if(throttleButton != null){
			// Handlers are added with +=, so any existing button handlers still run.
			throttleButton.onDown += delegate(MButton obj) {
				player.SetThrottle(1);
			};
			throttleButton.onCancel += delegate(MButton obj) {
				player.SetThrottle(0);
			};
			throttleButton.onClick += delegate(MButton obj) {
				player.SetThrottle(0);
			};
		}
		
		if(breakButton != null){
			breakButton.onDown += delegate(MButton obj) {
				player.SetBreak(1);
			};
			breakButton.onCancel += delegate(MButton obj) {
				player.SetBreak(0);
			};
			breakButton.onClick += delegate(MButton b) {
				player.SetBreak(0);
			};
		}
		
		if(reverseButton != null){
			reverseButton.onClick += delegate(MButton obj) {
				reverse = !reverse;
				player.SetReverse(reverse);
			};
		}
		
		if(GearUpButton != null){
			GearUpButton.onDown += GearUp;
		}
		
		if(GearDownButton != null){
			GearDownButton.onDown += GearDown;
		}
	}
	
	void SetWheelMove(float steer){
		player.SetWheelMove(steer);
	}
	
	void UpdateGearBoxLabel(int gear){
		if(GearBoxLabel != null){
			// Gear -1 shows "R"; other gears are zero-based, so gear 0 shows "1".
			if(gear == -1){
				GearBoxLabel.text = "R";
			}else{
				GearBoxLabel.text = (gear + 1) + "";
			}
		}
	}
	
	void GearUp(MButton button){
		int gear = engine.GearUp();
		UpdateGearBoxLabel(gear);
	}
	
	void GearDown(MButton button){
		int gear = engine.GearDown();
		UpdateGearBoxLabel(gear);
	}

}
