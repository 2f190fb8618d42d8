/*
 * Runs a timed round in which characters pop out of seven holes at random. Start finds the scene
 * objects, adds two audio sources and resets the score and flags kept in MenuScene. startGame then
 * runs popNinjas and countDownTimer together until the 60-second timer reaches zero. Setting
 * IsGameOver to true shows the score popup and runs checkFinalScore, which awards 50 coins and
 * saves a result flag when the score reaches 60. updateScore and showBlam are static, so the
 * references they use are static fields filled in Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TimerGameScene : MonoBehaviour {

	/// <summary>
	/// One array per ninjaType, each indexed by hole 0 to 6; Start finds the objects by names built
	/// from n, the type and the hole, so n32 is type 3, hole 2.
	/// </summary>
	private GameObject[] ninjas1, ninjas2, ninjas3, ninjas4;
	/// <summary>
	/// True while a hole is in use; popNinjas sets it on a pop and changeHoleState clears it 1.5
	/// seconds later.
	/// </summary>
	private bool[] isHoleTaken;
	
	/// <summary>
	/// popNinjas treats any value other than 1, 2 or 3 as type 4.
	/// </summary>
	[Range(1,4)]
	public int ninjaType = 1;

	public Text textTime;
	/// <summary>
	/// Static, so the latest Start call sets them for every instance; updateScore and showBlam
	/// cannot work until Start has run.
	/// </summary>
	private static Text textScore;
	private static GameObject textMisses;
	
	private static GameObject hammer, blam;
	public AudioClip hitClip;
	private static AudioSource hitSource;
	public AudioClip musicClip;
	public static AudioSource musicSource;
	/// <summary>
	/// A win needs a score of at least 60; updateScore also shows the total against a fixed 60.
	/// </summary>
	private int _minScoreToWin = 60;
	
	private bool _isGameOver;
	
	private int timeNum;
	public static int missesNum; 
	
	private bool overSceneLoaded;
	
	public Image img;
	public CanvasGroup cgPopupScore;
	public CanvasGroup cgBackground;
	public Text textBeforeSalir, textSalir; //Cuando oprime salir del nivel T1_Ninjas, que aparezca este texto
	/// <summary>
	/// Setting false only stores the flag. Setting true shows the background and the score popup
	/// and runs checkFinalScore, which saves coins, so each assignment of true awards again.
	/// </summary>
	public bool IsGameOver {
		get{
			return _isGameOver;
		}
		set{
			_isGameOver = value;
			if(_isGameOver){
				//---show summary panel----
				cgBackground.interactable=true;
				cgBackground.blocksRaycasts=true;
				cgBackground.alpha=1;							
				cgPopupScore.interactable=true;
				cgPopupScore.blocksRaycasts=true;
				cgPopupScore.alpha=1;
				checkFinalScore();
			}
		}
	}
	
	// Use this for initialization
	void Start() {
		textScore = null;
		// Only a name equal to t_text-score matches, not a substring; if none exists, textScore
		// stays null and updateScore throws.
		Transform[] transformArray = img.GetComponentsInChildren<Transform>(); //Notese que img es igual a popupScore					
		
		foreach(Transform t in transformArray) {
			Debug.Log("SMASH T: " + t.name);
			
			if(t.name == "t_text-score") { //En el Prefab changeable (popupScore)
				textScore = t.GetComponent<Text>();
			}
		}
		
		hitSource = gameObject.AddComponent<AudioSource>();
		hitSource.playOnAwake = false;
		hitSource.rolloffMode = AudioRolloffMode.Linear;
		hitSource.clip = hitClip;
		// Only the exact string false mutes; any other stored value leaves the source audible.
		if(PlayerPrefsManager.getPlayerPrefs("SonidoFX") == "false"){
			hitSource.mute = true;
		}

		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.playOnAwake = false;
		musicSource.rolloffMode = AudioRolloffMode.Linear;
		musicSource.loop = true;
		musicSource.clip = musicClip;
		if(PlayerPrefsManager.getPlayerPrefs("SonidoMusica") == "false"){
			musicSource.mute = true;
		}
		
		// GameObject.Find only returns active objects, so hammer and blam must be active when
		// Start runs; only their renderers are turned off.
		hammer = GameObject.Find("hammer");
		hammer.GetComponent<SpriteRenderer>().enabled = false;

		blam = GameObject.Find("blam");
		blam.GetComponent<SpriteRenderer>().enabled = false;

		// Reset on every scene load, so reloading the level gives a fresh 60-second round with
		// score and misses at zero.
		timeNum = 60;
		MenuScene.scoreNum = 0; 
		missesNum = 0;
		MenuScene.isGameOver = false;
		IsGameOver = false;
		overSceneLoaded = false;
		MenuScene.modeNum = Levels.TimerMode;
		
		isHoleTaken = new bool[7];
		isHoleTaken[0] = false;
		isHoleTaken[1] = false;
		isHoleTaken[2] = false;
		isHoleTaken[3] = false;
		isHoleTaken[4] = false;
		isHoleTaken[5] = false;
		isHoleTaken[6] = false;

		ninjas1 = new GameObject[7];
		ninjas1[0] = GameObject.Find("n10");
		ninjas1[1] = GameObject.Find("n11");
		ninjas1[2] = GameObject.Find("n12");
		ninjas1[3] = GameObject.Find("n13");
		ninjas1[4] = GameObject.Find("n14");
		ninjas1[5] = GameObject.Find("n15");
		ninjas1[6] = GameObject.Find("n16");
		
		ninjas2 = new GameObject[7];
		ninjas2[0] = GameObject.Find("n20");
		ninjas2[1] = GameObject.Find("n21");
		ninjas2[2] = GameObject.Find("n22");
		ninjas2[3] = GameObject.Find("n23");
		ninjas2[4] = GameObject.Find("n24");
		ninjas2[5] = GameObject.Find("n25");
		ninjas2[6] = GameObject.Find("n26");
		
		ninjas3 = new GameObject[7];
		ninjas3[0] = GameObject.Find("n30");
		ninjas3[1] = GameObject.Find("n31");
		ninjas3[2] = GameObject.Find("n32");
		ninjas3[3] = GameObject.Find("n33");
		ninjas3[4] = GameObject.Find("n34");
		ninjas3[5] = GameObject.Find("n35");
		ninjas3[6] = GameObject.Find("n36");
		
		ninjas4 = new GameObject[7];
		ninjas4[0] = GameObject.Find("n40");
		ninjas4[1] = GameObject.Find("n41");
		ninjas4[2] = GameObject.Find("n42");
		ninjas4[3] = GameObject.Find("n43");
		ninjas4[4] = GameObject.Find("n44");
		ninjas4[5] = GameObject.Find("n45");
		ninjas4[6] = GameObject.Find("n46");
	}
	
	public void startGame() {
		// WaitForSeconds uses scaled time, so both coroutines would stall while timeScale is 0;
		// this restores normal speed before they start.
		Time.timeScale = 1f;
		if(MenuScene.musicOn) {			
			musicSource.Play();
		}
		StartCoroutine(popNinjas());
		StartCoroutine(countDownTimer());
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetButtonDown("Fire1")) {
			Vector3 mPos = Input.mousePosition;
			// ScreenToWorldPoint needs a depth; a z of 10 puts the point 10 units in front of the
			// camera, and the hammer is then placed 0.3 units to the right of it.
			mPos.z = 10f;
			Vector3 wPos = Camera.main.ScreenToWorldPoint(mPos);
			Vector2 pos = new Vector2(wPos.x + 0.3f, wPos.y);
			showHammer(pos);			
		}
		if(Input.touchCount == 1) {
			Touch myTouch = Input.touches[0];
			if(myTouch.phase == TouchPhase.Began) {
				Vector3 mPos = myTouch.position;
				mPos.z = 10f;
				Vector3 wPos = Camera.main.ScreenToWorldPoint(mPos);
				Vector2 pos = new Vector2(wPos.x + 0.3f, wPos.y);
				showHammer(pos);
			}
		}
	}
	
	IEnumerator popNinjas() {
		while(!MenuScene.isGameOver) {
			yield return new WaitForSeconds(Random.Range(.2f, .5f));
			int randomHole = 0;
			for(;;) { 
				// The integer Range excludes 8 and gives 1 to 7, so rand - 1 is a hole index from
				// 0 to 6; taken holes are drawn again.
				int rand = Random.Range(1,8);
				if(!isHoleTaken[rand-1]) {
					randomHole = rand-1;
					break;
				}
			}
			Ninja ninjaScript;
			if(ninjaType == 1){
				ninjaScript = (Ninja) ninjas1[randomHole].GetComponent("Ninja");
			} else if(ninjaType == 2){
				ninjaScript = (Ninja) ninjas2[randomHole].GetComponent("Ninja");
			} else if(ninjaType == 3){
				ninjaScript = (Ninja) ninjas3[randomHole].GetComponent("Ninja");
			} else { // ninjaType == 4
				ninjaScript = (Ninja) ninjas4[randomHole].GetComponent("Ninja");
			}
			ninjaScript.pop();
			isHoleTaken[randomHole] = true;
			// Frees the hole after 1.5 seconds whether or not the character was hit.
			StartCoroutine(changeHoleState(randomHole));
		}
	}
	
	IEnumerator changeHoleState(int holeNum) {
		yield return new WaitForSeconds(1.5f);
		isHoleTaken[holeNum] = false;
	}
	
	IEnumerator countDownTimer() {		
		while(timeNum > 0) {
			yield return new WaitForSeconds(1);
			timeNum--;
			textTime.text = timeNum + " s.";
			// At zero, both the shared MenuScene flag and IsGameOver are set; this ends popNinjas
			// at its next loop check and opens the score popup.
			if(timeNum == 0){
				MenuScene.isGameOver = true;
				IsGameOver = true;
			}
		}
	}
	
	public static void updateScore() {		
		MenuScene.scoreNum++;		
		textScore.text = "Puntuación " + MenuScene.scoreNum + "/" + 60; //Acá cambia al puntaje
	}
	
	public void showHammer(Vector2 pos) {		
		hammer.transform.position = pos;
		hammer.GetComponent<SpriteRenderer>().enabled = true;
		hammer.GetComponent<Animator>().SetTrigger("fire");
	}
	
	public static void showBlam(Vector2 pos) {
		blam.transform.position = pos;
		blam.GetComponent<SpriteRenderer>().enabled = true;
		if(MenuScene.soundOn) {
			hitSource.Play();
		}
		// StartCoroutine is an instance method, so this static method goes through StaticCoroutine
		// to hide the blam sprite 0.6 seconds later.
		StaticCoroutine.DoCoroutine(hideBlam());
	}
	
	private static IEnumerator hideBlam() {
		yield return new WaitForSeconds(.6f);
		blam.GetComponent<SpriteRenderer>().enabled = false;
	}

	public void restartLevel(){
		Application.LoadLevel(Application.loadedLevel);		
	}

	public void comeBackToCityScene(){
		textBeforeSalir.text = "Cargando";
		textSalir.text = "Cargando";
		Application.LoadLevel("_Carbono2050");
	}
	
	public void checkFinalScore(){
		Transform[] transformArray = cgPopupScore.GetComponentsInChildren<Transform>();
		foreach(Transform t in transformArray) {			
			if(t.name.StartsWith("t_")){ //Toda la lista de todos los objetos que empiecen por : "t_"
				if(t.name.IndexOf("t_quiz-result")!=-1){					
					Text text = t.GetComponent<Text>();
					// Example: a score of 60 wins and 59 loses.
					if(MenuScene.scoreNum>=_minScoreToWin){
						text.text = "¡Muy bien Presidente "+PlayerPrefsManager.getPlayerPrefs("username")+"! Has superado esta prueba del sector.\nSi tienes créditos suficientes, es el momento de tomar una importante decisión que ayude a tu país a reducir las emisiones producidas. A continuación puedes ir a la Presidencia y elegir entre varias opciones que te ayudarán a disminuir en mayor o menor cantidad las emisiones de gases contaminantes que afectan el medio ambiente y causan el cambio climático.";
					}else{
						text.text = "¡Uy! Casi lo consigues Presidente "+PlayerPrefsManager.getPlayerPrefs("username")+". Inténtalo de nuevo y consigue tus 50 créditos oprimiendo el botón Reiniciar, o elige Salir para intentar otras misiones. Si tienes créditos suficientes, también puedes ir a la Presidencia y elegir entre varias opciones que te ayudarán a disminuir en mayor o menor cantidad, las emisiones de gases contaminantes que afectan el medio ambiente y causan el cambio climático.";
					}
				}else if(t.name.IndexOf("t_quiz-puntuacion-numero")!=-1){
					Text text = t.GetComponent<Text>();					
					if(MenuScene.scoreNum>=_minScoreToWin){
						text.text = "50";
						// The cast truncates the stored coins; "120" becomes 170 after the award.
						// The key is built from GameIndex, so GameIndex 3 writes game3B, which the
						// profile counts as 50 of that sector's 100.
						int totalCoins = (int)float.Parse(PlayerPrefsManager.getPlayerPrefs("totalCoins"));
						int newCoins = totalCoins+50;
						PlayerPrefsManager.setPlayerPrefs("totalCoins", newCoins.ToString());
						PlayerPrefsManager.setPlayerPrefs("game"+PlayerPrefsManager.getPlayerPrefs("GameIndex")+"B","1");						
					}else{
						text.text = "0";
						// A loss writes 0 over whatever that key held.
						PlayerPrefsManager.setPlayerPrefs("game"+PlayerPrefsManager.getPlayerPrefs("GameIndex")+"B","0");
					}
				}
			}else if(t.name.IndexOf("b_reiniciar")!=-1){
				//Deshabilitar este botón sólo si alcanza el puntaje mínimo para ganar.
				if(MenuScene.scoreNum>=_minScoreToWin){
					// Only reached for names not starting with t_; after a win, the restart button
					// is greyed and made non-interactable.
					t.GetComponent<Image>().color = new Color(200f/255f,200f/255f,200f/255f,0.65f);
					t.GetComponent<Selectable>().interactable=false;
				}
			}
		}

	}
}
