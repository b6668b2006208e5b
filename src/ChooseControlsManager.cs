/*
 * Lets the player pick accelerometer or slide controls. Each button that is wired writes the
 * choice to the shared profile. closeDialog then unpauses the app, hides this dialog and activates
 * the follow-up objects.
 */
using UnityEngine;

public class ChooseControlsManager : MonoBehaviour {

	public MButton accelBtn;
	public MButton slideBtn;

	public GameObject[] toEnableList;

	public bool isEnabled = true;

	// Use this for initialization
	void Start () {
		if(accelBtn != null){
			accelBtn.onClick += delegate (MButton a) {
				MApplication.instance.profile.controls = BaseProfile.Controls.ACCELEROMETR;
				closeDialog();
			};
		}
		if(slideBtn != null){
			slideBtn.onClick += delegate (MButton a) {
				MApplication.instance.profile.controls = BaseProfile.Controls.SLIDE;
				closeDialog();
			};
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	private void closeDialog(){
		MApplication.instance.pause = false;
		gameObject.SetActive(false);
		// The null check lets a dialog with no follow-up objects still close.
		if(toEnableList != null){
			foreach(GameObject o in toEnableList){
				o.SetActive(true);
			}
		}
	}
}
