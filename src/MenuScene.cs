using UnityEngine;

/// <summary>
/// Round state and sound switches shared between scenes through statics.
/// </summary>
public class MenuScene : MonoBehaviour {

	public static int scoreNum;
	public static bool isGameOver;
	public static int modeNum;
	public static bool musicOn = true;
	public static bool soundOn = true;
}
