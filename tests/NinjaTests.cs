/*
 * Plays the ninja whack game through Play commands; a ninja counts as up while its sprite renderer
 * is enabled. The helpers watch only n10 to n16, polling a frame at a time for a pop or tapping
 * every up ninja until the score popup shows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class NinjaTests {

	const string ninjas = "T1_Ninjas";

	static bool IsUp(string ninja) {
		return Play.Get<SpriteRenderer>(ninja).enabled;
	}

	/// <summary>The ninjas of the round's type (1) that are up.</summary>
	static string[] Up() {
		return Enumerable.Range(0, 7).Select(hole => "n1" + hole).Where(IsUp).ToArray();
	}

	/// <summary>Waits, a frame at a time, for a ninja to pop and returns it.</summary>
	static string WaitForAPop() {
		string[] popped;
		do {
			string[] before = Up();
			Play.Run("wait 0.02");
			// Only a ninja that was down before the wait and up after it counts as a pop.
			popped = Up().Except(before).ToArray();
		} while (popped.Length == 0);
		return popped[0];
	}

	/// <summary>Taps every ninja that is up, ten times a second, until the summary shows.</summary>
	static void HitAllUntilTheEnd() {
		while (!Play.Shown("PopupScore")) {
			foreach (string ninja in Up()) {
				Play.Run("down " + ninja);
			}
			Play.Run("wait 0.1");
		}
	}

	[Fact]
	public void ARoundCountsDownScoresHitsOnNinjasThatAreUpAndEndsAt0s() {
		Play.Load(ninjas, "GameIndex", "5", "totalCoins", "30");
		Assert.False(IsUp("hammer") || IsUp("blam"));
		Assert.DoesNotContain(Engine.Roots(), go => go.name.StartsWith("n") && IsUp(go.name));
		Play.Run("click b_comenzar", "wait 1");
		Assert.True(TimerGameScene.musicSource.isPlaying);
		// Reading 59 s one second after the start means the round runs for 60 s.
		Assert.Equal("59 s.", Play.Text("t_time"));

		string popped = WaitForAPop();
		Play.Run("wait 1.1");
		Assert.False(IsUp(popped));
		string ninja = WaitForAPop();
		Vector3 position = GameObject.Find(ninja).transform.position;
		// A hit scores out of 60, hides the ninja, shows blam where it stood, plays the first
		// AudioSource and puts the hammer 0.3 to the right.
		Play.Run("down " + ninja);
		Assert.Equal("Puntuación 1/60", Play.Text("t_text-score"));
		Assert.False(IsUp(ninja));
		Assert.True(IsUp("blam"));
		Assert.Equal(position, GameObject.Find("blam").transform.position);
		Assert.True(GameObject.Find("TimerGameScene").GetComponents<AudioSource>()[0].isPlaying);
		Assert.True(IsUp("hammer"));
		Assert.InRange(GameObject.Find("hammer").transform.position.x, position.x + 0.29f, position.x + 0.31f);
		// Tapping the now hidden ninja again scores nothing.
		Play.Run("down " + ninja, "wait 0.6");
		Assert.Equal("Puntuación 1/60", Play.Text("t_text-score"));
		Assert.False(IsUp("blam"));

		while (!Play.Shown("PopupScore")) {
			Play.Run("wait 0.5");
		}
		Assert.Equal("0 s.", Play.Text("t_time"));
		Assert.True(Play.Shown("Background"));
		Play.AssertResult(false, "game5B", "30");
		// Once the round is over, no ninja comes up again.
		Play.Run("wait 1.6");
		Assert.Empty(Up());
		Play.Run("wait 1");
		Assert.Empty(Up());

		Play.Run("click b_reiniciar", "wait 0.02");
		Assert.Equal(0, MenuScene.scoreNum);
		Assert.True(Play.Shown("PopupBeforeGame"));
		Assert.False(Play.Shown("PopupScore"));
		Play.AssertWayOut("b_salir-antes");
	}

	[Fact]
	public void SixtyHitsPay50AndDimReiniciar() {
		Play.Load(ninjas, "GameIndex", "5", "totalCoins", "30");
		Play.Run("click b_comenzar");
		HitAllUntilTheEnd();
		// Sixty hits win, paying 50 on top of the seeded 30.
		Assert.True(MenuScene.scoreNum >= 60);
		Play.AssertResult(true, "game5B", "80");
	}

	[Fact]
	public void SoundPrefsMuteTheHitsAndTheMusic() {
		// Each sound pref set to false mutes its source: effects on the first AudioSource, music
		// on the static one.
		Play.Load(ninjas, "SonidoFX", "false", "SonidoMusica", "false");
		AudioSource[] sources = GameObject.Find("TimerGameScene").GetComponents<AudioSource>();
		Assert.True(sources[0].mute);
		Assert.True(TimerGameScene.musicSource.mute);
	}
}
