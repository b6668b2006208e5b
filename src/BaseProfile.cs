using UnityEngine;

/// <summary>
/// The player's saved progress, kept in PlayerPrefs so it survives a restart.
/// </summary>
public class BaseProfile {
	public enum Controls { ACCELEROMETR, SLIDE }

	public Controls controls {
		get { return (Controls)PlayerPrefs.GetInt("controls", (int)Controls.ACCELEROMETR); }
		set { PlayerPrefs.SetInt("controls", (int)value); }
	}

	public bool isFirstTime {
		get { return PlayerPrefs.GetInt("isFirstTime", 1) == 1; }
		set { PlayerPrefs.SetInt("isFirstTime", value ? 1 : 0); }
	}

	/// <summary>
	/// How many levels are unlocked; the first one always is.
	/// </summary>
	public int levels {
		get { return PlayerPrefs.GetInt("levels", 1); }
		set { PlayerPrefs.SetInt("levels", value); }
	}

	/// <summary>
	/// 0 when not rated yet, else 1 to 5.
	/// </summary>
	public int rating {
		get { return PlayerPrefs.GetInt("rating", 0); }
		set { PlayerPrefs.SetInt("rating", value); }
	}

	public int getStars(int level) {
		return PlayerPrefs.GetInt("stars" + level, 0);
	}

	public void setStars(int level, int stars) {
		PlayerPrefs.SetInt("stars" + level, stars);
	}
}
