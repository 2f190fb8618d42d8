/*
 * Builds each scene in code as a tree of GameObjects and registers the builders with Engine in the
 * order of names, so a scene's place in names is its build index. Load looks a name up, has Engine
 * rebuild that scene and runs one frame. Small helpers create, parent, hide and label objects and
 * give them colliders, so each builder reads as the scene's hierarchy. The builders also set the
 * fields the game scripts read and add the buttons' listeners, so a script's later lookups by name
 * find these objects.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, in build order. Each builder makes the objects that the scripts look up or
/// are given, sets the values that Unity's inspector would set and wires the buttons.
/// </summary>
public static class Scenes {

	public static readonly string[] names = { "_Carbono2050", "T1_Ninjas", "T2_Helicoptero" };
	public static readonly string[] sectors = { "transporte", "energias-limpias", "residuos", "industria", "bosques", "agricultura-ganaderia", "casas-edificios", "bono" };

	/// <summary>
	/// This runs before the first use of any static member of Scenes, such as names in the host.
	/// The builders are therefore registered before SceneIndex is asked, and scene i of names gets
	/// build index i.
	/// </summary>
	static Scenes() {
		Engine.AddScene(names[0], CityMap);
		Engine.AddScene(names[1], Ninjas);
		Engine.AddScene(names[2], Copter);
	}

	/// <summary>Loads the scene and runs its first frame; false when there is no such scene.</summary>
	public static bool Load(string name) {
		int index = Engine.SceneIndex(name);
		if (index < 0) {
			return false;
		}
		Engine.Load(index);
		// Engine.Load only calls Awake; this frame runs each new script's Start before the first
		// command.
		Engine.Frame();
		return true;
	}

	static void CityMap() {
		Transform canvas = Make("Canvas", null).transform;
		CanvasGroup map = Group("CityMap", canvas, true);
		GameObject popups = Make("Popups", canvas);
		CanvasGroup darker = Group("PopupDarker", popups.transform, true);
		// Sector button i, mission popup i and that popup's two buttons are made together. Names
		// end in -1 to -8, while sectors[i - 1] picks the label; for example, i = 1 gives
		// "transporte".
		for (int i = 1; i <= 8; i++) {
			CanvasGroup popup = Group("ImagePopupMision-" + i, popups.transform, false);
			MakeButton("b_Minijuego-" + i, popup.transform, "Minijuego", null);
			MakeButton("b_GameQuiz-" + i, popup.transform, "Quiz", null);
			Button sector = MakeButton("b_sector-" + i, map.transform, sectors[i - 1], null);
			MissionButtonClick mission = sector.gameObject.AddComponent<MissionButtonClick>();
			mission.index = i;
			mission.imagePopupCanvasGroup = popup;
			mission.imageCityMap = map;
			mission.imagePopupDarker = darker;
			// mission is declared inside the loop body, so each lambda captures its own component
			// and reads its index at click time.
			sector.onClick.AddListener(() => mission.missionSelected(mission.index));
		}

		Transform profileItems = Make("ProfileItems", Group("ImagePopupProfile", popups.transform, false).transform).transform;
		Label("t_profile-emisiones-numero", profileItems, "");
		Label("t_profile-total-dinero-numero", profileItems, "");
		Transform alcaldiaItems = Make("AlcaldiaItems", Group("ImagePopupAlcaldia", popups.transform, false).transform).transform;
		Label("t_profile-emisiones-numero ", alcaldiaItems, "");
		// Both panels get one child per sector with the same name b_alcaldia-sector; only the
		// alcaldia child also holds an i_palanca Image.
		foreach (string sector in sectors) {
			Label("t_number", Make("b_alcaldia-" + sector, profileItems).transform, "");
			Transform lever = Make("b_alcaldia-" + sector, alcaldiaItems).transform;
			Make("i_palanca", lever, typeof(Image));
			Label("t_number", lever, "");
		}
		CanvasGroup preferences = Group("ImagePopupPreferencias", popups.transform, false);
		Make("t_usuario", preferences.transform, typeof(Text), typeof(SessionTextHandler));

		Transform menu = Make("Menu", canvas).transform;
		Button profileButton = MakeButton("b_perfil", menu, "Perfil", null);
		OpenProfile profile = profileButton.gameObject.AddComponent<OpenProfile>();
		profile.containerPopups = popups;
		profile.itemsContainer = profileItems;
		profileButton.onClick.AddListener(profile.openPerfil);
		Button alcaldiaButton = MakeButton("b_alcaldia", menu, "Alcaldía", null);
		OpenAlcaldia alcaldia = alcaldiaButton.gameObject.AddComponent<OpenAlcaldia>();
		alcaldia.containerPopups = popups;
		alcaldia.itemsContainer = alcaldiaItems;
		alcaldiaButton.onClick.AddListener(alcaldia.openAlcaldia);
		Button preferencesButton = MakeButton("b_preferencias", menu, "Preferencias", null);
		OpenPreferences openPreferences = preferencesButton.gameObject.AddComponent<OpenPreferences>();
		openPreferences.containerPopups = popups;
		openPreferences.preferencesPanel = preferences;
		openPreferences.darkPopup = darker;
		preferencesButton.onClick.AddListener(openPreferences.openPreferencias);
		Button mapPoint = MakeButton("b_punto-mapa", map.transform, "Más información", null);
		OpenURL url = mapPoint.gameObject.AddComponent<OpenURL>();
		mapPoint.onClick.AddListener(() => url.mapPointOpenURL("https://es.wikipedia.org/wiki/Cambio_climático"));

		CanvasGroup namePopup = Group("JuegoLibre", canvas, true);
		JuegoLibreCheckInput nameCheck = namePopup.gameObject.AddComponent<JuegoLibreCheckInput>();
		nameCheck.darkerCG = darker;
		nameCheck.Popups = popups;
		Make("input_nombre", namePopup.transform, typeof(InputField));
		// The label is red at alpha 0, so it starts invisible.
		Label("t_juego-libre-check-answer", namePopup.transform, "").color = new Color(1, 0, 0, 0);
		MakeButton("b_aceptar", namePopup.transform, "Aceptar", nameCheck.checkInputName);

		// Because RectTransform is among the types, it becomes the object's transform, so
		// GetComponent<RectTransform> finds it and its size can be set to 100 by 40.
		Make("DebugPosition", canvas, typeof(RectTransform), typeof(Text), typeof(DebugPosition)).GetComponent<RectTransform>().sizeDelta = new Vector2(100, 40);
		Make("ModesScene", null, typeof(ModesScene));
	}

	static void Ninjas() {
		Make("Main Camera", null, typeof(Camera)).transform.position = new Vector3(0, 0, -10);
		Transform canvas = Make("Canvas", null).transform;
		TimerGameScene game = Make("TimerGameScene", null, typeof(TimerGameScene)).GetComponent<TimerGameScene>();
		game.textTime = Label("t_time", canvas, "60 s.");
		game.img = Make("img", canvas, typeof(Image)).GetComponent<Image>();
		Label("t_text-score", game.img.transform, "Puntuación 0/60");
		Make("hammer", null, typeof(SpriteRenderer), typeof(Animator));
		Make("blam", null, typeof(SpriteRenderer));
		// Seven holes in two rows; each holds one ninja of every type.
		for (int type = 1; type <= 4; type++) {
			for (int hole = 0; hole < 7; hole++) {
				GameObject ninja = Make("n" + type + hole, null, typeof(SpriteRenderer), typeof(Animator), typeof(Ninja));
				// Holes 0 to 3 sit at x -3, -1, 1 and 3 with y 0. Holes 4 to 6 sit at x -2, 0 and
				// 2 with y -2.5.
				ninja.transform.position = hole < 4 ? new Vector3(2 * hole - 3, 0, 0) : new Vector3(2 * hole - 10, -2.5f, 0);
			}
		}
		game.cgBackground = Group("Background", canvas, false);
		game.cgPopupScore = ScorePopup(canvas, game.restartLevel, game.comeBackToCityScene, out game.textSalir);
		CanvasGroup before = Group("PopupBeforeGame", canvas, true);
		// The popup is hidden before startGame runs, so it takes no clicks once the game has
		// started.
		MakeButton("b_comenzar", before.transform, "Comenzar", () => {
			Hide(before);
			game.startGame();
		});
		// GetComponentInChildren checks the button's own components first. These are only a
		// Transform, an Image and a Button, so the child label named Text is returned.
		game.textBeforeSalir = MakeButton("b_salir-antes", before.transform, "Salir", game.comeBackToCityScene).GetComponentInChildren<Text>();
	}

	static void Copter() {
		Make("Main Camera", null, typeof(Camera)).transform.position = new Vector3(0, 0, -10);
		Transform canvas = Make("Canvas", null).transform;
		GameScene game = Make("GameScene", null, typeof(GameScene)).GetComponent<GameScene>();
		game._minScoreToWin = 100;
		// The copter gets a 1 by 0.5 box centred on itself and is placed at x -3.
		game.copterL = Box(Make("Copter", null, typeof(Animator), typeof(HeliCollision)), 0, 1, 0.5f);
		game.copterL.transform.position = new Vector3(-3, 0, 0);
		// Prefab takes the wall out of the scene's object list, so it is neither updated nor
		// collided with; only copies made by Instantiate take part.
		game.WallSingle = Engine.Prefab(Box(Make("WallSingle", null, typeof(WallSmall)), 0, 1, 4));
		GameObject wallDouble = Make("WallDouble", null, typeof(WallSmall));
		// Offsets of 4 and -4 with a height of 5 give boxes from 1.5 to 6.5 and from -6.5 to -1.5
		// about the wall's position, leaving a gap 3 high around its centre.
		Box(Make("WallDoubleUp", wallDouble.transform), 4, 1, 5);
		Box(Make("WallDoubleDown", wallDouble.transform), -4, 1, 5);
		game.WallDouble = Engine.Prefab(wallDouble);
		// The ground: two 21-wide pieces above and two below, leaving a corridor from -5 to 5.
		GameObject ground = Make("Ground", null, typeof(WallMovement));
		foreach (string side in new[] { "L", "R" }) {
			float x = side == "L" ? 0 : 21;
			// Up boxes are centred at y 7 and span 5 to 9. Down boxes sit at y -13 with offset 6,
			// so they are centred at -7 and span -9 to -5. The L piece covers x -10.5 to 10.5 and
			// the R piece 10.5 to 31.5.
			Box(Make("Wall Up " + side, ground.transform), 7, 21, 4).transform.position = new Vector3(x, 0, 0);
			Box(Make("Wall Down " + side, ground.transform), 6, 21, 4).transform.position = new Vector3(x, -13, 0);
		}
		game.scoreText = Label("t_score", canvas, "Puntuación 0");
		Make("btn-play", null, typeof(GUIText));
		HeliControl press = Make("PressArea", canvas, typeof(HeliControl)).GetComponent<HeliControl>();
		game.cgPopupScore = ScorePopup(canvas, game.restartLevel, game.comeBackToCityScene, out game.textSalir);
		CanvasGroup before = Group("PopupBeforeGame", canvas, true);
		press.cgPopupBeforeGame = before;
		// Jugar only hides the popup; no start method of the game is called from here.
		MakeButton("b_jugar", before.transform, "Jugar", () => Hide(before));
		game.textBeforeSalir = MakeButton("b_salir-antes", before.transform, "Salir", game.comeBackToCityScene).GetComponentInChildren<Text>();
	}

	/// <summary>The result popup of both mini-games, hidden.</summary>
	static CanvasGroup ScorePopup(Transform canvas, UnityAction restart, UnityAction leave, out Text textSalir) {
		CanvasGroup popup = Group("PopupScore", canvas, false);
		Label("t_quiz-result", popup.transform, "");
		Label("t_quiz-puntuacion-numero", popup.transform, "");
		MakeButton("b_reiniciar", popup.transform, "Reiniciar", restart);
		textSalir = MakeButton("b_salir", popup.transform, "Salir", leave).GetComponentInChildren<Text>();
		return popup;
	}

	static GameObject Make(string name, Transform parent, params Type[] components) {
		GameObject go = new GameObject(name, components);
		go.transform.parent = parent;
		return go;
	}

	static CanvasGroup Group(string name, Transform parent, bool shown) {
		CanvasGroup group = Make(name, parent, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
		if (!shown) {
			Hide(group);
		}
		return group;
	}

	/// <summary>What the inspector wires to a close button: alpha 0, no clicks.</summary>
	static void Hide(CanvasGroup group) {
		group.alpha = 0;
		group.interactable = false;
		group.blocksRaycasts = false;
	}

	static Text Label(string name, Transform parent, string text) {
		Text label = Make(name, parent, typeof(Text)).GetComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>A button with an Image and a child Text; onClick may be null for none.</summary>
	static Button MakeButton(string name, Transform parent, string text, UnityAction onClick) {
		Button button = Make(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
		Label("Text", button.transform, text);
		if (onClick != null) {
			button.onClick.AddListener(onClick);
		}
		return button;
	}

	static GameObject Box(GameObject go, float offsetY, float width, float height) {
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.offset = new Vector2(0, offsetY);
		box.size = new Vector2(width, height);
		return go;
	}
}
