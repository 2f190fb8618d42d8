/*
 * Greys out and disables the mini-game and quiz buttons of a mission whose completion flags are
 * stored as "1", then opens the mission popup. On Start it caches every transform under the popup
 * and checks the flags for this component's own index. When a mission is chosen, missionSelected
 * stores that index, repeats the same check for it, and then shows the popup and its darkening
 * overlay while blocking input to the city map. Start must run before missionSelected, because
 * missionSelected walks the cached transform array.
 */
using UnityEngine;

public class MissionButtonClick : MonoBehaviour
{
	public CanvasGroup imagePopupCanvasGroup;
	public CanvasGroup imageCityMap;
	public CanvasGroup imagePopupDarker;
	public int index;

	private Transform[] _allTransformInPopups;

	private void Start ()
	{
		_allTransformInPopups = imagePopupCanvasGroup.GetComponentsInChildren<Transform>();

		foreach(Transform allTransform in _allTransformInPopups)
		{	
			// StartsWith is a prefix match, so for index 1 the name "b_Minijuego-12" also matches.
			if(allTransform.name.StartsWith("b_Minijuego-"+index) && PlayerPrefsManager.getPlayerPrefs("game"+index+"B") == "1")
			{
				allTransform.GetComponentInChildren<UnityEngine.UI.Text>().text = "Juego";
				// Channels of 200/255 are about 0.78, giving a light grey at 65% opacity.
				allTransform.GetComponent<UnityEngine.UI.Image>().color = new Color(200/255f, 200/255f, 200/255f, 0.65f);
				allTransform.GetComponent<UnityEngine.UI.Selectable>().interactable = false;
			}

			// The quiz button uses the "A" flag and keeps its label; only its colour and
			// interactivity change.
			if(allTransform.name.StartsWith("b_GameQuiz-"+index) && PlayerPrefsManager.getPlayerPrefs("game"+index+"A") == "1")
			{
				allTransform.GetComponent<UnityEngine.UI.Image>().color = new Color(200/255f, 200/255f, 200/255f, 0.65f);
				allTransform.GetComponent<UnityEngine.UI.Selectable>().interactable = false;
			}
		}
	}

	public void missionSelected(int i_index)
	{
		Debug.Log("MissionButtonClick > missionSelected: " + i_index);
		// The chosen index is stored as a string under "GameIndex".
		PlayerPrefsManager.setPlayerPrefs("GameIndex", i_index.ToString());
		
		if(PlayerPrefsManager.getPlayerPrefs("game"+i_index.ToString()+"B") == "1")
		{
			foreach(Transform allTransform in _allTransformInPopups)
			{
				if(allTransform.name.StartsWith("b_Minijuego-"+i_index.ToString()))
				{
					allTransform.GetComponentInChildren<UnityEngine.UI.Text>().text = "Juego";
					allTransform.GetComponent<UnityEngine.UI.Image>().color = new Color(200/255f, 200/255f, 200/255f, 0.65f);
					allTransform.GetComponent<UnityEngine.UI.Selectable>().interactable = false;
				}
			}
		}
		
		if(PlayerPrefsManager.getPlayerPrefs("game"+i_index.ToString()+"A") == "1")
		{
			
			foreach(Transform allTransform in _allTransformInPopups)
			{
				if(allTransform.name.StartsWith("b_GameQuiz-"+i_index.ToString()))
				{
					allTransform.GetComponent<UnityEngine.UI.Image>().color = new Color(200/255f, 200/255f, 200/255f, 0.65f);
					allTransform.GetComponent<UnityEngine.UI.Selectable>().interactable = false;
				}
			}
		}

		clickHandleMission();
	}

	private void clickHandleMission()
	{
		// Nothing in this component turns map input back on.
		imageCityMap.interactable = false;
		imageCityMap.blocksRaycasts = false;
		
		imagePopupDarker.alpha = 1;
		imagePopupDarker.interactable = true;
		imagePopupDarker.blocksRaycasts = true;
		
		imagePopupCanvasGroup.alpha = 1;
		imagePopupCanvasGroup.interactable = true;
		imagePopupCanvasGroup.blocksRaycasts = true;
	}
}
