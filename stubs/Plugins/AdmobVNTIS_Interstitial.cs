// Stand-in for the ad service's interstitial: shows no ad, only says that one was asked for, and
// lives across scenes.
using UnityEngine;

public class AdmobVNTIS_Interstitial : MonoBehaviour
{
	void Awake() {
		DontDestroyOnLoad(gameObject);
	}

	public void showInterstitial() {
		Debug.Log("interstitial asked for (ad stand-in: no ad shown)");
	}
}
