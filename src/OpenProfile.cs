/*
 * Opens the profile popup and fills its labels from saved preferences. openPerfil collects the
 * CanvasGroups under containerPopups afresh on every call, hides open popups and shows the profile
 * popup with its darker layer. It then walks itemsContainer's descendants to show the saved
 * emissions percentage and the coin total. For each of eight sector buttons it shows progress of
 * 0, 50 or 100 out of 100, taken from two saved game flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenProfile : MonoBehaviour {

	public GameObject containerPopups;
	public Transform itemsContainer;
	CanvasGroup[] _cgInPopupContainer;

	public void openPerfil(){
		// Re-read on each call, so groups activated since the last call are included; inactive
		// ones are still skipped by default.
		_cgInPopupContainer=containerPopups.GetComponentsInChildren<CanvasGroup>();
		foreach(CanvasGroup cg in _cgInPopupContainer){
			// ImagePopupProfile also contains ImagePopup, so it reaches the showing branch only
			// while its alpha is 0.
			if(cg.name.IndexOf("ImagePopup")!=-1 && cg.alpha>0){
				cg.alpha=0;
				cg.interactable=false;
				cg.blocksRaycasts=false;
			}else if(cg.name.IndexOf("ImagePopupProfile")!=-1){
				cg.alpha=1;
				cg.interactable=true;
				cg.blocksRaycasts=true;
			}else if(cg.name.IndexOf("PopupDarker")!=-1){
				cg.alpha=1;
				cg.interactable=true;
				cg.blocksRaycasts=true;
			}
		}
		Transform[] transformArray = itemsContainer.GetComponentsInChildren<Transform>();
		int totalElements=0; //Contador que cuenta cuantas categorías están activas (0,50,100)							
		foreach(Transform t in transformArray) {							
			if(t.name.IndexOf("t_profile-emisiones-numero")!=-1){					
				string percent = PlayerPrefsManager.getPlayerPrefs("Percent");				
				Debug.Log(string.Format("Percent: '{0}'",percent));
				// int.Parse throws if Percent is not a whole-number string. Example: "35" becomes
				// 0.35, and the P0 format shows it as 35 percent with no decimals, in the current
				// culture's style.
				float percentValue = int.Parse(percent)/100f;
				t.GetComponent<Text>().text = percentValue.ToString("P0");
					
			}else if(t.name.IndexOf("t_profile-total-dinero-numero")!=-1){
				// The cast truncates: "7.9" parses to 7.9, becomes 7, and D3 pads it to "007";
				// values of 1000 or more show all their digits.
				int total = (int)float.Parse(PlayerPrefsManager.getPlayerPrefs("totalCoins"));
				t.GetComponent<Text>().text = total.ToString("D3");
				
			}else if(t.name.IndexOf("b_alcaldia-transporte")!=-1){
				// Each of the two flags adds 50, so the label reads 0/100, 50/100 or 100/100.
				// game1A and game1B feed transporte, and the later branches use game2 to game8 in
				// order.
				totalElements=0;
				if(PlayerPrefsManager.getPlayerPrefs("game1A")=="1"){totalElements+=50;}
				if(PlayerPrefsManager.getPlayerPrefs("game1B")=="1"){totalElements+=50;}
				getButtonText(t).text = totalElements.ToString() + "/100";
			}else if(t.name.IndexOf("b_alcaldia-energias-limpias")!=-1){
				totalElements=0;
				if(PlayerPrefsManager.getPlayerPrefs("game2A")=="1"){totalElements+=50;}
				if(PlayerPrefsManager.getPlayerPrefs("game2B")=="1"){totalElements+=50;}
				getButtonText(t).text = totalElements.ToString() + "/100";
			}else if(t.name.IndexOf("b_alcaldia-residuos")!=-1){
				totalElements=0;
				if(PlayerPrefsManager.getPlayerPrefs("game3A")=="1"){totalElements+=50;}
				if(PlayerPrefsManager.getPlayerPrefs("game3B")=="1"){totalElements+=50;}
				getButtonText(t).text = totalElements.ToString() + "/100";
			}else if(t.name.IndexOf("b_alcaldia-industria")!=-1){
				totalElements=0;
				if(PlayerPrefsManager.getPlayerPrefs("game4A")=="1"){totalElements+=50;}
				if(PlayerPrefsManager.getPlayerPrefs("game4B")=="1"){totalElements+=50;}
				getButtonText(t).text = totalElements.ToString() + "/100";
			}else if(t.name.IndexOf("b_alcaldia-bosques")!=-1){
				totalElements=0;
				if(PlayerPrefsManager.getPlayerPrefs("game5A")=="1"){totalElements+=50;}
				if(PlayerPrefsManager.getPlayerPrefs("game5B")=="1"){totalElements+=50;}
				getButtonText(t).text = totalElements.ToString() + "/100";
			}else if(t.name.IndexOf("b_alcaldia-agricultura-ganaderia")!=-1){
				totalElements=0;
				if(PlayerPrefsManager.getPlayerPrefs("game6A")=="1"){totalElements+=50;}
				if(PlayerPrefsManager.getPlayerPrefs("game6B")=="1"){totalElements+=50;}
				getButtonText(t).text = totalElements.ToString() + "/100";
			}else if(t.name.IndexOf("b_alcaldia-casas-edificios")!=-1){
				totalElements=0;
				if(PlayerPrefsManager.getPlayerPrefs("game7A")=="1"){totalElements+=50;}
				if(PlayerPrefsManager.getPlayerPrefs("game7B")=="1"){totalElements+=50;}
				getButtonText(t).text = totalElements.ToString() + "/100";
			}else if(t.name.IndexOf("b_alcaldia-bono")!=-1){
				totalElements=0;
				if(PlayerPrefsManager.getPlayerPrefs("game8A")=="1"){totalElements+=50;}
				if(PlayerPrefsManager.getPlayerPrefs("game8B")=="1"){totalElements+=50;}
				getButtonText(t).text = totalElements.ToString() + "/100";
			}
		}
	}
	/// <summary>
	/// Returns the Text of the last active object under i_transform whose name contains t_number,
	/// or null if none, in which case the caller's assignment throws.
	/// </summary>
	Text getButtonText(Transform i_transform){		
		Text buttonText = null;
		Transform[] transformArray = i_transform.GetComponentsInChildren<Transform>();
		foreach(Transform t in transformArray) {							
			if(t.name.IndexOf("t_number")!=-1){
				buttonText = t.GetComponent<Text>();
			}
		}
		return buttonText;
	}
}
