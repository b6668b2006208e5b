/*
 * Main menu: Play opens the level grid, Settings opens settings, back quits the application, and a
 * music object is created when none named Music exists.
 */
using UnityEngine;

public class Menu : MScene {
	public GameObject music;

	protected override void InitGui ()
	{
		base.InitGui ();
		getButton("PlayBtn").onClick 			= delegate(MButton a) { PlayClick(); };
		getButton("SettingsBtn").onClick 		= delegate(MButton a) { SettingClick(); };

		// Naming the clone Music lets this check find it on later visits, so no second copy is
		// made while it exists.
		if(GameObject.Find("Music") == null){
			Instantiate(music).name = "Music";
		}
	}

	public void PlayClick(){
		Application.LoadLevel("Levels");
	}

	public void SettingClick(){
		Application.LoadLevel("Settings");
	}

	protected override void OnBackClick ()
	{
		base.OnBackClick ();
		Application.Quit();
	}


}
