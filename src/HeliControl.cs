using UnityEngine;

/// <summary>
/// Press target for the player: pressing lifts the copter, releasing lets it drop.
/// </summary>
public class HeliControl : MonoBehaviour {

    // En caso que sea true, estamos clickando!
    bool down;
    public CanvasGroup cgPopupBeforeGame; 	// Popup de antes del juego (para saber si no estamos!)
    
    // Use this for initialization
    void Start () {
		down = false;
        // Relies on GameScene.Start having already set btnPlay.
        GameScene.btnPlay.GetComponent<GUIText>().text = "Pulsa para comenzar";
    }
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseDown(){
		down = true;

        // Si no hemos acabado el juego, está parado y no hemos empezado y no estamos viendo el popup de antes del juego
        // Significa que se ha de empezar el juego
        if (!GameScene.gameOver && !GameScene.gameStart && (cgPopupBeforeGame.alpha == 0))
        {
            GameScene.initGame = true;
            GameScene.gameStart = true;
        }

		GameScene.leftUp = true;
        GameScene.leftDown = false;
	}

	void OnMouseUp(){
		down = false;

		GameScene.leftUp = false;
		GameScene.leftDown = true;

	}
}
