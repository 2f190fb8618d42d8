using UnityEngine;

/// <summary>
/// Reads and writes the player's progress in PlayerPrefs. A key never set reads "0", so a new
/// player's credits and percent parse as zero.
/// </summary>
public class PlayerPrefsManager {

	public static string getPlayerPrefs(string key){
		return PlayerPrefs.GetString(key, "0");
	}

	public static void setPlayerPrefs(string key, string value){
		PlayerPrefs.SetString(key, value);
	}

	public static void deleteAllPlayerPrefs(){
		PlayerPrefs.DeleteAll();
	}
}
