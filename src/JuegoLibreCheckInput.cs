using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Name-entry popup. A non-empty name clears stored prefs, saves the name, re-enables the mission
/// buttons and hides the popup with its dark overlay.
/// </summary>
public class JuegoLibreCheckInput : MonoBehaviour {

    public CanvasGroup darkerCG;
    public GameObject Popups;
    public QuizController quizCtrl;

    private CanvasGroup juegoLibreCG;

    private InputField inputName;	    // Textfield with the input of the player
    private Text textWarning;		    // To warm a constraint in the checking of the inputs box

    void Awake()
    {
        juegoLibreCG = GetComponent<CanvasGroup>();

        // Get the InputField compontent
        InputField[] inputFields = GetComponentsInChildren<InputField>();
        // Si el parentName contiene "input_nombre" -> Podemos capturar ese popup
        foreach (InputField inputField in inputFields)
        {
            // Matching is by substring. If several children match, the last one found is used.
            if (inputField.name.IndexOf("input_nombre") != -1)
            {
                inputName = inputField;
            }
        }

        // Get the WarmText component
        Text[] textFields = GetComponentsInChildren<Text>();
        // Si el nombre contiene "t_juego-libre-check-answer" -> Es el texto de aviso
        foreach (Text textField in textFields)
        {
            if (textField.name.IndexOf("t_juego-libre-check-answer") != -1)
            {
                textWarning = textField;
            }
        }

        ResetPopupButtons();
    }

    private void ResetPopupButtons()
    {
        Debug.Log("Reseteando estado de los botones de las misiones (juego & quiz)");

        // We must recover all the buttons from childs of the Popups GameObject
        Transform[] childs = Popups.GetComponentsInChildren<Transform>();
        // Icon image
        foreach (Transform child in childs)
        {
            // Every button named b_Minijuego- or b_GameQuiz- gets full colour and becomes
            // clickable again.
            if (child.name.StartsWith("b_Minijuego-"))
            {
                // Set the efect to zero
                child.GetComponent<Image>().color = new Color(255f, 255f, 255f, 1f);
                child.GetComponent<Button>().interactable = true;
            } else if (child.name.StartsWith("b_GameQuiz-"))
            {
                // Set the efect to zero
                child.GetComponent<Image>().color = new Color(255f, 255f, 255f, 1f);
                child.GetComponent<Button>().interactable = true;
            }
        }        
    }

    public void checkInputName()
    {
        //Recover the current color of the warnText and save it
        Color warnColor = textWarning.color;

        // Make the comprobation
        if (inputName.text.Length == 0)
        {
            Debug.Log("Debes introducir un nombre para poder jugar");

            // Change the opacity and text of the Warning, to inform to the player of the failure
            warnColor.a = 1f;
            textWarning.text = "Debes introducir un nombre para poder jugar";
            textWarning.color = warnColor;
        }
        else
        {
            // Hacer reset del User actual!
            PlayerPrefsManager.deleteAllPlayerPrefs();
            PlayerPrefsManager.setPlayerPrefs("username", inputName.text);
            PlayerPrefs.SetInt("FirstRun", 1);

			// Run again after the wipe so the new player starts with all mission buttons enabled.
			ResetPopupButtons();
            // Dejar la variable limpia y quitar el Warning
            inputName.text = string.Empty;
            warnColor.a = 0f;
            textWarning.color = warnColor;

            juegolibreFadeOut();
        }
    }
    
    /// <summary>
    /// Hides this popup and the darker overlay and stops both from taking clicks.
    /// </summary>
    private void juegolibreFadeOut()
    {
        
        juegoLibreCG.alpha = 0;
        juegoLibreCG.interactable = false;
        juegoLibreCG.blocksRaycasts = false;

        darkerCG.alpha = 0;
        darkerCG.interactable = false;
        darkerCG.blocksRaycasts = false;
        
    }


}
