/*
 * Hides every active CanvasGroup under containerPopups, refreshes the session text inside
 * preferencesPanel, then shows that panel and darkPopup; showing comes last, so both stay visible
 * even if they sit inside the container.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenPreferences : MonoBehaviour {

	public GameObject containerPopups;
	public CanvasGroup preferencesPanel;
	public CanvasGroup darkPopup;

	public void openPreferencias(){
		foreach(CanvasGroup  cg in containerPopups.GetComponentsInChildren<CanvasGroup>()){
			cg.alpha=0;
			cg.interactable=false;
			cg.blocksRaycasts=false;
		}		
		preferencesPanel.GetComponentInChildren<SessionTextHandler>().UpdateSessionText();
		ShowGroup(preferencesPanel);
		ShowGroup(darkPopup);
	}
	
	void ShowGroup(CanvasGroup cg){
		cg.alpha=1;
		cg.interactable=true;
		cg.blocksRaycasts=true;
	}
}
