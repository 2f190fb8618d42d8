/*
 * Sets this RectTransform's local position so it sits 15 units in from the left and 10 down from
 * the top of screen space.
 */
using UnityEngine;

public class DebugPosition : MonoBehaviour {

    const int marginX = 15;
    const int marginY = 10;
    RectTransform debugTr;

	// Use this for initialization
	void Start () {
        debugTr = GetComponent<RectTransform>();

        debugTr.localPosition = new Vector3(Screen.width * -0.5f + debugTr.sizeDelta[0] * 0.5f + marginX, Screen.height * 0.5f - debugTr.sizeDelta[1] * 0.5f - marginY,0);
    }
}
