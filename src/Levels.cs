/*
 * Static integer fields numbered 0 to 5, one per named screen or game mode.
 */
using UnityEngine;

public class Levels : MonoBehaviour {

	public static int Menu = 0;
	public static int Modes = 1;
	public static int NormalMode = 2;
	public static int HostageMode = 3;
	public static int TimerMode = 4;
	public static int GameOver = 5;
}
