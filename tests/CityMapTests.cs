/*
 * Drives the city map scene through Play: each test loads it from PlayerPrefs holding only the
 * given key/value pairs, runs click and type commands, then checks widgets found by slash paths
 * and the prefs the scene wrote back.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CityMapTests {

	const string map = "_Carbono2050";

	[Fact]
	public void NameEntryWarnsOnEmptyNameThenWipesPrefsAndHidesThePopup() {
		// With game2B set, the second minigame button starts disabled; accepting a name wipes the
		// prefs, so the button comes back and totalCoins reads 0.
		Play.Load(map, "game2B", "1", "totalCoins", "80");
		Assert.False(Play.Get<Button>("b_Minijuego-2").interactable);

		Play.Run("click b_aceptar");
		Assert.Equal("Debes introducir un nombre para poder jugar", Play.Text("t_juego-libre-check-answer"));
		Assert.Equal(1, Play.Get<Text>("t_juego-libre-check-answer").color.a);
		Assert.True(Play.Shown("JuegoLibre"));

		Play.Run("type input_nombre Ana", "click b_aceptar");
		Assert.Equal("Ana", PlayerPrefsManager.getPlayerPrefs("username"));
		Assert.Equal("0", PlayerPrefsManager.getPlayerPrefs("totalCoins"));
		Assert.True(Play.Get<Button>("b_Minijuego-2").interactable);
		Assert.False(Play.Shown("JuegoLibre"));
		Assert.False(Play.Shown("PopupDarker"));
		// A hidden popup must also stop blocking raycasts, or it would still swallow clicks meant
		// for the map.
		Assert.False(Play.Get<CanvasGroup>("JuegoLibre").blocksRaycasts);
	}

	[Fact]
	public void DoneMissionsAreGreyedAndASectorOpensItsPopup() {
		// Only the done game of each sector is dimmed to alpha 0.65 and disabled; its sibling in
		// the same sector stays active.
		Play.Load(map, "game3B", "1", "game5A", "1");
		Assert.Equal("Juego", Play.Text("b_Minijuego-3/Text"));
		Assert.Equal(0.65f, Play.Get<Image>("b_Minijuego-3").color.a);
		Assert.False(Play.Get<Button>("b_Minijuego-3").interactable);
		Assert.True(Play.Get<Button>("b_GameQuiz-3").interactable);
		Assert.False(Play.Get<Button>("b_GameQuiz-5").interactable);
		Assert.True(Play.Get<Button>("b_Minijuego-5").interactable);

		// The sector number lands in GameIndex, the same key the minigame tests seed to choose
		// which game a round records.
		Play.Run("click b_sector-3");
		Assert.Equal("3", PlayerPrefsManager.getPlayerPrefs("GameIndex"));
		Assert.True(Play.Shown("ImagePopupMision-3"));
		Assert.False(Play.Shown("ImagePopupMision-4"));
		Assert.True(Play.Shown("PopupDarker"));
		Assert.False(Play.Get<CanvasGroup>("CityMap").interactable);
	}

	[Fact]
	public void ProfileShowsPercentCreditsAndSectorProgress() {
		Play.Load(map);
		Play.Run("click b_perfil");
		// The expected text uses the same P0 format, so the check follows the current culture's
		// percent style.
		Assert.Equal(0f.ToString("P0"), Play.Text("t_profile-emisiones-numero"));
		Assert.Equal("000", Play.Text("t_profile-total-dinero-numero"));

		// Percent 37 shows as 0.37 in P0, and totalCoins 50.9 as 050: the fraction is dropped and
		// the number padded to three digits. A sector with both games done reads 100/100, and one
		// with a single game done reads 50/100.
		Play.Load(map, "Percent", "37", "totalCoins", "50.9", "game3A", "1", "game8A", "1", "game8B", "1");
		Play.Run("click b_perfil");
		Assert.True(Play.Shown("ImagePopupProfile"));
		Assert.Equal(0.37f.ToString("P0"), Play.Text("t_profile-emisiones-numero"));
		Assert.Equal("050", Play.Text("t_profile-total-dinero-numero"));
		Assert.Equal("50/100", Play.Text("ProfileItems/b_alcaldia-residuos/t_number"));
		Assert.Equal("100/100", Play.Text("ProfileItems/b_alcaldia-bono/t_number"));
		Assert.Equal("0/100", Play.Text("ProfileItems/b_alcaldia-transporte/t_number"));
	}

	[Fact]
	public void AlcaldiaCountsEachSectorsMeasuresAndPicksItsLever() {
		// Counts follow the sector number in each element key; element4A holds 2, yet sector 4
		// counts 0, so only a value of 1 is counted.
		Play.Load(map, "totalBonus", "120", "element1A", "1", "element1B", "1",
			"element2A", "1", "element2B", "1", "element2C", "1", "element3C", "1", "element4A", "2");
		Play.Run("click b_alcaldia");
		Assert.True(Play.Shown("ImagePopupAlcaldia"));
		// The trailing space must match the child's name exactly, since Play.At compares names
		// with ==.
		Assert.Equal("120", Play.Text("AlcaldiaItems/t_profile-emisiones-numero "));
		string[] counts = { "2", "3", "1", "0", "0", "0", "0", "0" };
		for (int i = 0; i < 8; i++) {
			string item = "AlcaldiaItems/b_alcaldia-" + Scenes.sectors[i];
			Assert.Equal(counts[i], Play.Text(item + "/t_number"));
			Assert.Equal("palanca" + counts[i], Play.Get<Image>(item + "/i_palanca").overrideSprite.name);
		}
	}

	[Fact]
	public void PreferencesHideOtherPopupsAndShowThePlayersName() {
		Play.Load(map);
		Play.Run("type input_nombre Luz", "click b_aceptar", "click b_sector-2", "click b_preferencias");
		Assert.False(Play.Shown("ImagePopupMision-2"));
		Assert.True(Play.Shown("ImagePopupPreferencias"));
		Assert.True(Play.Shown("PopupDarker"));
		Assert.Equal("Luz", Play.Text("t_usuario"));
	}

	[Fact]
	public void MapPointHandsItsAddressToThePlatform() {
		Play.Load(map);
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		// The platform call is seen only as console output; finally restores the writer even if
		// the click throws.
		Console.SetOut(output);
		try {
			Play.Run("click b_punto-mapa");
		} finally {
			Console.SetOut(console);
		}
		Assert.Contains("OpenURL: https://es.wikipedia.org/wiki/Cambio_climático", output.ToString());
	}

	[Fact]
	public void DebugLabelSitsTopLeftAndMusicIsSetUpButSilent() {
		Play.Load(map);
		Vector3 position = Play.Get<RectTransform>("DebugPosition").localPosition;
		Assert.Equal(new Vector3(-335, 270, 0), position);
		Assert.True(ModesScene.musicSource.loop);
		Assert.False(ModesScene.musicSource.isPlaying);
	}
}
