using System.Collections.Generic;

/// <summary>
/// The texts the player reads, by key.
/// </summary>
public class Localization {

	private static Dictionary<string, string> texts = new Dictionary<string, string>() {
		{ "win", "You win!" },
		{ "lose", "You lose!" },
		{ "pause", "Pause" }
	};

	public static string getText(string key) {
		return texts.ContainsKey(key) ? texts[key] : key;
	}
}
