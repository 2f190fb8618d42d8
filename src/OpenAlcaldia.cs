/*
 * Opens the Alcaldia popup and fills its sector buttons from saved preferences. Start caches the
 * CanvasGroups found under containerPopups, and openAlcaldia reuses that cache to hide open popups
 * and show the Alcaldia popup with its darker layer, so Start must have run first. It then walks
 * every descendant of itemsContainer and writes the saved totalBonus into the emissions label. For
 * each of eight sector buttons it counts how many of its three saved element flags equal "1". That
 * count, from 0 to 3, picks a lever sprite and is written as the button's number, and both targets
 * are found through getButtonPalanca and getButtonText.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenAlcaldia : MonoBehaviour {

	public GameObject containerPopups;
	public Transform itemsContainer;
	/// <summary>
	/// Filled once in Start. GetComponentsInChildren includes containerPopups itself and, by
	/// default, only active objects, so groups inactive at that moment are never touched by
	/// openAlcaldia.
	/// </summary>
	CanvasGroup[] _cgInPopupContainer;

	void Start(){
		_cgInPopupContainer=containerPopups.GetComponentsInChildren<CanvasGroup>();
	}

	public void openAlcaldia(){		
		// Branches are tried in order and the first match wins. ImagePopupAlcaldia also contains
		// ImagePopup, so the first branch catches it whenever its alpha is above 0, and it reaches
		// the branch that shows it only at alpha 0.
		foreach(CanvasGroup  cg in _cgInPopupContainer){
			if(cg.name.IndexOf("ImagePopup")!=-1 && cg.alpha>0){
				// Hiding also clears interactable and blocksRaycasts, so the hidden popup stops
				// taking clicks rather than just becoming transparent.
				cg.alpha=0;
				cg.interactable=false;
				cg.blocksRaycasts=false;
			}else if(cg.name.IndexOf("ImagePopupAlcaldia")!=-1){
				cg.alpha=1;
				cg.interactable=true;
				cg.blocksRaycasts=true;
			}else if(cg.name.IndexOf("PopupDarker")!=-1){
				cg.alpha=1;
				cg.interactable=true;
				cg.blocksRaycasts=true;
			}
		}		
		// The array holds itemsContainer and all its active descendants, so the children of each
		// button are visited as well; they are skipped unless their names contain one of the keys
		// below.
		Transform[] transformArray = itemsContainer.GetComponentsInChildren<Transform>();
		int totalElements=0; //Contador que cuenta cuantos elementos están activos (A,B,C)
		foreach(Transform t in transformArray) {							
			// The key includes a trailing space, so only a name containing that space matches; the
			// saved totalBonus string is written as is, with no parsing.
			if(t.name.IndexOf("t_profile-emisiones-numero ")!=-1){							
				t.GetComponent<Text>().text = PlayerPrefsManager.getPlayerPrefs("totalBonus");
				
			}else if(t.name.IndexOf("b_alcaldia-transporte")!=-1){
				// Reset for each button, so counts never carry over from the previous match. Keys
				// element1A to element1C belong to transporte; the later branches use element2 to
				// element8 in the same pattern.
				totalElements=0;
				if(PlayerPrefsManager.getPlayerPrefs("element1A")=="1"){totalElements++;}
				if(PlayerPrefsManager.getPlayerPrefs("element1B")=="1"){totalElements++;}
				if(PlayerPrefsManager.getPlayerPrefs("element1C")=="1"){totalElements++;}
				// Only the exact string "1" counts. Example: element1A "1", element1B "1",
				// element1C "0" gives 2, so UI/palanca2 is loaded from a Resources folder and the
				// label shows 2.
				if(totalElements==0){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca0");
				}else if(totalElements==1){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca1");
				}else if(totalElements==2){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca2");
				}else if(totalElements==3){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca3");
				}
				// ToString gives the same 0 to 3 count that chose the sprite, so picture and
				// number stay in step.
				getButtonText(t).text = totalElements.ToString();
			}else if(t.name.IndexOf("b_alcaldia-energias-limpias")!=-1){
				totalElements=0;
				if(PlayerPrefsManager.getPlayerPrefs("element2A")=="1"){totalElements++;}
				if(PlayerPrefsManager.getPlayerPrefs("element2B")=="1"){totalElements++;}
				if(PlayerPrefsManager.getPlayerPrefs("element2C")=="1"){totalElements++;}
				if(totalElements==0){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca0");
				}else if(totalElements==1){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca1");
				}else if(totalElements==2){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca2");
				}else if(totalElements==3){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca3");
				}
				getButtonText(t).text = totalElements.ToString();
			}else if(t.name.IndexOf("b_alcaldia-residuos")!=-1){
				totalElements=0;
				if(PlayerPrefsManager.getPlayerPrefs("element3A")=="1"){totalElements++;}
				if(PlayerPrefsManager.getPlayerPrefs("element3B")=="1"){totalElements++;}
				if(PlayerPrefsManager.getPlayerPrefs("element3C")=="1"){totalElements++;}
				if(totalElements==0){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca0");
				}else if(totalElements==1){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca1");
				}else if(totalElements==2){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca2");
				}else if(totalElements==3){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca3");
				}
				getButtonText(t).text = totalElements.ToString();
			}else if(t.name.IndexOf("b_alcaldia-industria")!=-1){
				totalElements=0;
				if(PlayerPrefsManager.getPlayerPrefs("element4A")=="1"){totalElements++;}
				if(PlayerPrefsManager.getPlayerPrefs("element4B")=="1"){totalElements++;}
				if(PlayerPrefsManager.getPlayerPrefs("element4C")=="1"){totalElements++;}
				if(totalElements==0){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca0");
				}else if(totalElements==1){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca1");
				}else if(totalElements==2){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca2");
				}else if(totalElements==3){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca3");
				}
				getButtonText(t).text = totalElements.ToString();
			}else if(t.name.IndexOf("b_alcaldia-bosques")!=-1){
				totalElements=0;
				if(PlayerPrefsManager.getPlayerPrefs("element5A")=="1"){totalElements++;}
				if(PlayerPrefsManager.getPlayerPrefs("element5B")=="1"){totalElements++;}
				if(PlayerPrefsManager.getPlayerPrefs("element5C")=="1"){totalElements++;}
				if(totalElements==0){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca0");
				}else if(totalElements==1){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca1");
				}else if(totalElements==2){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca2");
				}else if(totalElements==3){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca3");
				}
				getButtonText(t).text = totalElements.ToString();
			}else if(t.name.IndexOf("b_alcaldia-agricultura-ganaderia")!=-1){
				totalElements=0;
				if(PlayerPrefsManager.getPlayerPrefs("element6A")=="1"){totalElements++;}
				if(PlayerPrefsManager.getPlayerPrefs("element6B")=="1"){totalElements++;}
				if(PlayerPrefsManager.getPlayerPrefs("element6C")=="1"){totalElements++;}
				if(totalElements==0){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca0");
				}else if(totalElements==1){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca1");
				}else if(totalElements==2){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca2");
				}else if(totalElements==3){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca3");
				}
				getButtonText(t).text = totalElements.ToString();
			}else if(t.name.IndexOf("b_alcaldia-casas-edificios")!=-1){
				totalElements=0;
				if(PlayerPrefsManager.getPlayerPrefs("element7A")=="1"){totalElements++;}
				if(PlayerPrefsManager.getPlayerPrefs("element7B")=="1"){totalElements++;}
				if(PlayerPrefsManager.getPlayerPrefs("element7C")=="1"){totalElements++;}
				if(totalElements==0){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca0");
				}else if(totalElements==1){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca1");
				}else if(totalElements==2){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca2");
				}else if(totalElements==3){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca3");
				}
				getButtonText(t).text = totalElements.ToString();
			}else if(t.name.IndexOf("b_alcaldia-bono")!=-1){
				// element8A to element8C feed the bono button, the last of the eight sectors
				// matched by name.
				totalElements=0;
				if(PlayerPrefsManager.getPlayerPrefs("element8A")=="1"){totalElements++;}
				if(PlayerPrefsManager.getPlayerPrefs("element8B")=="1"){totalElements++;}
				if(PlayerPrefsManager.getPlayerPrefs("element8C")=="1"){totalElements++;}
				if(totalElements==0){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca0");
				}else if(totalElements==1){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca1");
				}else if(totalElements==2){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca2");
				}else if(totalElements==3){
					getButtonPalanca(t).overrideSprite= Resources.Load<Sprite>("UI/palanca3");
				}
				getButtonText(t).text = totalElements.ToString();
			}
		}
	}
	/// <summary>
	/// Scans i_transform and all its active descendants and keeps the last object whose name
	/// contains t_number. If none matches it returns null, and the caller's .text assignment throws
	/// a NullReferenceException. Each call logs a line.
	/// </summary>
	Text getButtonText(Transform i_transform){
		Debug.Log("getButtonText");		
		Text buttonText = null;
		Transform[] transformArray = i_transform.GetComponentsInChildren<Transform>();
		foreach(Transform t in transformArray) {							
			if(t.name.IndexOf("t_number")!=-1){
				buttonText = t.GetComponent<Text>();
			}
		}
		return buttonText;
	}
	/// <summary>
	/// Same search as getButtonText, but for a name containing i_palanca and its Image; each
	/// matched sector button calls it once per openAlcaldia, since only one count branch runs.
	/// </summary>
	Image getButtonPalanca(Transform i_transform){
		Debug.Log("getButtonPalanca");		
		Image buttonPalanca = null;
		Transform[] transformArray = i_transform.GetComponentsInChildren<Transform>();
		foreach(Transform t in transformArray) {							
			if(t.name.IndexOf("i_palanca")!=-1){
				buttonPalanca = t.GetComponent<Image>();
			}
		}
		return buttonPalanca;
	}
}
