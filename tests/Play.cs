using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine and the scripts keep statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads a scene through the example's builder, from empty PlayerPrefs, and plays it with the
/// example's commands.
/// </summary>
static class Play {

	public static void Load(string scene, params string[] prefs) {
		PlayerPrefs.DeleteAll();
		for (int i = 0; i < prefs.Length; i += 2) {
			PlayerPrefs.SetString(prefs[i], prefs[i + 1]);
		}
		Assert.True(Scenes.Load(scene));
	}

	public static void Run(params string[] commands) {
		foreach (string command in commands) {
			Commands.Run(command);
		}
	}

	/// <summary>The object at a path of names, each found below the one before.</summary>
	public static GameObject At(string path) {
		string[] names = path.Split('/');
		GameObject found = GameObject.Find(names[0]);
		foreach (string name in names.Skip(1)) {
			found = found.GetComponentsInChildren<Transform>().First(t => t.name == name).gameObject;
		}
		return found;
	}

	public static T Get<T>(string path) where T : class {
		return At(path).GetComponent<T>();
	}

	public static string Text(string path) {
		return Get<Text>(path).text;
	}

	public static bool Shown(string path) {
		return Get<CanvasGroup>(path).alpha == 1;
	}

	/// <summary>The result popup and the prefs after a round: a win pays 50, marks the game done and dims Reiniciar.</summary>
	public static void AssertResult(bool won, string gameKey, string totalCoins) {
		Assert.True(Shown("PopupScore"));
		Assert.StartsWith(won ? "¡Muy bien Presidente" : "¡Uy! Casi lo consigues Presidente", Text("t_quiz-result"));
		Assert.Equal(won ? "50" : "0", Text("t_quiz-puntuacion-numero"));
		Assert.Equal(won ? "1" : "0", PlayerPrefsManager.getPlayerPrefs(gameKey));
		Assert.Equal(totalCoins, PlayerPrefsManager.getPlayerPrefs("totalCoins"));
		Assert.Equal(won, !Get<Button>("b_reiniciar").interactable);
		Assert.Equal(won ? 0.65f : 1, Get<Image>("b_reiniciar").color.a);
	}

	/// <summary>The way out shows "Cargando" and loads the city map.</summary>
	public static void AssertWayOut(string button) {
		Text salir = Get<Text>("b_salir/Text");
		Run("click " + button);
		Assert.Equal("Cargando", salir.text);
		Assert.Equal(0, Application.loadedLevel);
	}
}
