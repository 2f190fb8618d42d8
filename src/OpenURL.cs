/*
 * Hands the string from a UI event straight to Application.OpenURL.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour {

	public void mapPointOpenURL(string i_url){
		Application.OpenURL(i_url);
	}
}
