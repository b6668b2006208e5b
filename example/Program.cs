using System;
using UnityEngine;

/// <summary>
/// The start: plays the engine host's part. It builds the scenes, makes the ad service's object,
/// loads the Menu and carries out the commands read from standard input.
/// </summary>
class Program {
	static void Main() {
		Scenes.Register();
		new GameObject("AdmobVNTISInterstitialObject").AddComponent<AdmobVNTIS_Interstitial>();
		Engine.Load("Menu");
		Engine.Frame();
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null) {
			Host.Execute(line);
		}
	}
}
