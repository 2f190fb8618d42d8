/*
 * Runs the copter minigame: Start clears the static flags, spawns two walls of one random type and
 * sets up the animator and two audio sources. Other components share state with it through static
 * fields: input sets leftUp, leftDown, gameStart and initGame, a leaving wall sets makeNewWall,
 * and the moving components read gameOver. Update starts the score and difficulty coroutines once,
 * moves the copter, spawns a new wall pair after lastWall on request and, on game over, freezes
 * time and fills the score popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameScene : MonoBehaviour {

    public GameObject copterL;

    /// <summary>
    /// Update moves the copter up when leftUp is set, otherwise down when leftDown is set; with
    /// both false it holds still.
    /// </summary>
    public static bool leftUp;
    public static bool leftDown;
    public static bool gameOver;
    public static bool gameStart;
    public static float speedWall;
    /// <summary>
    /// Vertical copter speed in units per second, used for both directions.
    /// </summary>
    public static float speedDown = 2.5f;
    public static GameObject btnPlay;

    public GameObject WallSingle;
	public GameObject WallDouble;
	private GameObject lastWall;

	public Text scoreText;
	public GameObject bestText;
	private int scoreNum;
	private int bestNum;
	/// <summary>
	/// Raised by a wall that leaves the scene; Update clears it and spawns one new pair for each
	/// frame it finds it true.
	/// </summary>
	public static bool makeNewWall;
	public static bool initGame;

	private float diffY1;							//Diferencia vertical entre muros asimétricos
	private float diffY2;							//Diferencia vertical entre muros asimétricos
	private static int difficultyNum;

	private Animator anim;

	public AudioClip heliClip = null;				//Sonido del helicoptero
	public static AudioSource heliSource;			//Control del helicoptero
	public AudioClip explodeClip;					//Sonido de la explosión
	public static AudioSource explodeSource;		//Control de la explosión

    /// <summary>
    /// Compared with scoreNum, which rises by one per second of play, so 100 needs about 100
    /// seconds.
    /// </summary>
    public int _minScoreToWin = 100;
    public CanvasGroup cgPopupScore;														// Referencias a los popups del tablero

    public Text textSalir;
    public Text textBeforeSalir;
    void Start () {
    
        // Time.timeScale is global and keeps its value across scene loads, so the 0 set at game
        // over must be undone on restart; Update's game-over block also requires it to be 1.
        Time.timeScale = 1;
		leftUp = false;
		leftDown = false;
		initGame = false;
		gameStart = false;
		gameOver = false;

		btnPlay = GameObject.Find("btn-play");
		makeNewWall = false;

		diffY1 = 2.5f;
		diffY2 = 1.0f;
		difficultyNum = 1;
		speedWall = 3.5f;
		scoreNum = 0;
		scoreText.text = "Puntuación " + scoreNum;
		// Random.Range with ints excludes the upper bound, so this yields 1 or 2: 1 picks single
		// walls placed within ±2.5, 2 picks double walls within ±1.0.
		int randomWallSize = Random.Range(1, 3);
		if(randomWallSize <= 1){
			float startHeigth1 = Random.Range(-diffY1, diffY1);
			float startHeigth2 = Random.Range(-diffY1, diffY1);
			GameObject firstWall = Instantiate (WallSingle, new Vector3 (6, startHeigth1, 0), Quaternion.identity) as GameObject;
			// The second wall goes 12 units past the first (x = 6 and 18), and lastWall keeps the
			// farther one so Update can continue the spacing.
			GameObject secondWall = Instantiate (WallSingle, new Vector3 (firstWall.transform.position.x + 12, startHeigth2, 0), Quaternion.identity) as GameObject;
			lastWall = secondWall;
		}else{
			float startHeigth1 = Random.Range(-diffY2, diffY2);
			float startHeigth2 = Random.Range(-diffY2, diffY2);
			GameObject firstWall = Instantiate (WallDouble, new Vector3 (6, startHeigth1, 0), Quaternion.identity) as GameObject;
			GameObject secondWall = Instantiate (WallDouble, new Vector3 (firstWall.transform.position.x + 12, startHeigth2, 0), Quaternion.identity) as GameObject;
			lastWall = secondWall;
		}

        //comienza la animación
        anim = copterL.GetComponent<Animator> ();
		anim.SetTrigger("Play");

		//Audio del helicoptero
		heliSource = gameObject.AddComponent<AudioSource> ();
		heliSource.playOnAwake = false;
		heliSource.rolloffMode = AudioRolloffMode.Linear;
		heliSource.clip = heliClip;
		heliSource.loop = true;

		//Audio de la explosión
		explodeSource = gameObject.AddComponent<AudioSource> ();
		explodeSource.playOnAwake = false;
		explodeSource.rolloffMode = AudioRolloffMode.Linear;
		explodeSource.clip = explodeClip;

        //Muteo todos los audios del sonido de efectos fx
        if (PlayerPrefsManager.getPlayerPrefs("SonidoFX") == "false")
        {
            // Only the exact stored string "false" mutes; any other value leaves both sources
            // audible.
            heliSource.mute = true;
            explodeSource.mute = true;
        }
	}
	void Update () {
	
		// initGame is raised together with gameStart at the first click and cleared here, so the
		// coroutines and rotor sound start once per game.
		if ( gameStart && initGame) {
			initGame = false;
            btnPlay.GetComponent<GUIText> ().text = string.Empty;
			StartCoroutine(changeDifficulty ());
			StartCoroutine(changeScore());
			heliSource.Play ();
		}
		
		if (!gameOver && gameStart) {
			if(leftUp){
				Vector3 up = new Vector3(0, 1, 0);
				copterL.transform.Translate(up * speedDown * Time.deltaTime);
			}else if(leftDown){
				Vector3 down = new Vector3(0, -1, 0);
				copterL.transform.Translate(down * speedDown * Time.deltaTime);
			}
		}
		// Continues the wall chain from lastWall's current x, e.g. a lastWall now at 9 puts the
		// new pair at 21 and 33.
		if (makeNewWall) {
			makeNewWall = false;
			int randomWallSize = Random.Range(1, 3);
			if(randomWallSize <= 1){
				float startHeigth1 = Random.Range(-diffY1, diffY1);
				float startHeigth2 = Random.Range(-diffY1, diffY1);
				GameObject firstWall = Instantiate (WallSingle, new Vector3 (lastWall.transform.position.x + 12, startHeigth1, 0), Quaternion.identity) as GameObject;
				GameObject secondWall = Instantiate (WallSingle, new Vector3 (firstWall.transform.position.x + 12, startHeigth2, 0), Quaternion.identity) as GameObject;
				lastWall = secondWall;
			}else{
				float startHeigth1 = Random.Range(-diffY2, diffY2);
				float startHeigth2 = Random.Range(-diffY2, diffY2);
				GameObject firstWall = Instantiate (WallDouble, new Vector3 (lastWall.transform.position.x + 12, startHeigth1, 0), Quaternion.identity) as GameObject;
				GameObject secondWall = Instantiate (WallDouble, new Vector3 (firstWall.transform.position.x + 12, startHeigth2, 0), Quaternion.identity) as GameObject;
				lastWall = secondWall;
			}
		}	

		// Setting timeScale to 0 below makes this block run only once per game over.
		if (gameOver && Time.timeScale == 1) {
			heliSource.Stop();
			//reproduce explodeSource
			explodeSource.Play();

			// With timeScale 0, Time.deltaTime becomes 0 and WaitForSeconds stops advancing, so
			// movement, score and difficulty all freeze.
			Time.timeScale = 0;
			anim.SetTrigger("Stop");
            checkFinalScore();

            cgPopupScore.interactable = true;
            cgPopupScore.blocksRaycasts = true;
            cgPopupScore.alpha = 1;
		}

	}

	/// <summary>
	/// Adds one point per second of scaled time; checkFinalScore reads the result.
	/// </summary>
	IEnumerator changeScore(){
		while (gameStart && !gameOver) {
			yield return new WaitForSeconds (1);
			scoreNum++;
			scoreText.text = "Puntuación " + scoreNum;
		}
	}

	/// <summary>
	/// Every 4 seconds raises difficulty, ten times at most (difficultyNum 1 to 11): diffY2 goes
	/// from 1.0 to about 2.0, WallMovement.diffY from 0 to about 1.0 and speedWall from 3.5 to
	/// about 4.0.
	/// </summary>
	IEnumerator changeDifficulty(){
		while (difficultyNum <= 10 && !gameOver) {
			yield return new WaitForSeconds (4);
			difficultyNum++;
			diffY2 += 0.1f;
			WallMovement.diffY += 0.1f;
			speedWall += 0.05f;
		}
	}

    public void restartLevel()
    {
        Application.LoadLevel(Application.loadedLevel);
	}

	public void comeBackToCityScene(){
        textBeforeSalir.text = "Cargando";
        textSalir.text = "Cargando";
        Application.LoadLevel("_Carbono2050");
	}

    /// <summary>
    /// Finds popup elements by name: children starting with "t_" are texts, the others are checked
    /// for the restart button.
    /// </summary>
    public void checkFinalScore()
    {

        //Tengo todos los campos del Popup Win

        Transform[] childs = cgPopupScore.GetComponentsInChildren<Transform>();
        //Si la puntuación està por encima del min -> Felicidades!
        foreach (Transform child in childs)
        {
            if (child.name.StartsWith("t_"))
            {
                if (child.name.IndexOf("t_quiz-result") != -1)
                {
                    //IS THE TEXT RESULT

                    Text txtResult = child.GetComponent<Text>();

                    if (scoreNum >= _minScoreToWin)
                        txtResult.text = "¡Muy bien Presidente " + PlayerPrefsManager.getPlayerPrefs("username") + "! Has superado esta prueba del sector.\nSi tienes créditos suficientes, es el momento de tomar una importante decisión que ayude a tu país a reducir las emisiones producidas. A continuación puedes ir a la Presidencia y elegir entre varias opciones que te ayudarán a disminuir en mayor o menor cantidad las emisiones de gases contaminantes que afectan el medio ambiente y causan el cambio climático.";
                    else
                        txtResult.text = "¡Uy! Casi lo consigues Presidente " + PlayerPrefsManager.getPlayerPrefs("username") + ". Inténtalo de nuevo y consigue tus 50 créditos oprimiendo el botón Reiniciar, o elige Salir para intentar otras misiones. Si tienes créditos suficientes, también puedes ir a la Presidencia y elegir entre varias opciones que te ayudarán a disminuir en mayor o menor cantidad, las emisiones de gases contaminantes que afectan el medio ambiente y causan el cambio climático.";
   
                }
                else if (child.name.IndexOf("t_quiz-puntuacion-numero") != -1)
                {
                    // IS THE TEXT SCORE
                    Text txtScore = child.GetComponent<Text>();

                    // A win shows 50, adds 50 coins to the stored total and marks this game's B
                    // mission done under "game" + GameIndex + "B".
                    if (scoreNum >= _minScoreToWin)
                    {
                        txtScore.text = "50";
                        //HEMOS GANADO! 50 PUNTOS A "totalCoins" -> MOSTRAR MENSAJE DE FELICIDADES

                        //GUARDAR LOS 50 PUNTOS EN TOTALCOINS
                        int totalCoins = (int)float.Parse(PlayerPrefsManager.getPlayerPrefs("totalCoins"));
                        // totalCoins is kept as text and parsed as a float, then truncated, e.g.
                        // "120.7" becomes 120 and 170 is saved.
                        int sumaCoins = totalCoins + 50;
                        PlayerPrefsManager.setPlayerPrefs("totalCoins", sumaCoins.ToString());

						//SET MISSION A DONE!!!
						PlayerPrefsManager.setPlayerPrefs("game"+PlayerPrefsManager.getPlayerPrefs("GameIndex")+"B","1");

                    }
                    else
                    {
                        txtScore.text = "0";

						// A loss writes "0", replacing a "1" saved by an earlier win of the same
						// game.
						PlayerPrefsManager.setPlayerPrefs("game"+PlayerPrefsManager.getPlayerPrefs("GameIndex")+"B","0");
                    }
                }
            }
            else
            {
                if (child.name.IndexOf("b_reiniciar") != -1)
                {
                    // After a win the restart button is greyed out and cannot be pressed.
                    if (scoreNum >= _minScoreToWin)
                    {
                        child.GetComponent<Image>().color = new Color(200f/255f, 200f/255f, 200f/255f, 0.65f);
                        child.GetComponent<Button>().interactable = false;
                    }
                }
            }
        }
    }
}
