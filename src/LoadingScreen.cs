/*
 * A scene that shows only while loading: ShowLoadingScreen tries an interstitial ad and opens this
 * scene, whose Start immediately loads Game.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Application.LoadLevel("Game");
	}

	public static void ShowLoadingScreen(){
		Game.ShowAds();
		Application.LoadLevel("LoadingScreen");
	}
}
