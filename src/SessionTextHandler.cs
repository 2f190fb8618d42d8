using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the current player's name in this object's Text.
/// </summary>
public class SessionTextHandler : MonoBehaviour {

	public void UpdateSessionText(){
		GetComponent<Text>().text = PlayerPrefsManager.getPlayerPrefs("username");
	}
}
