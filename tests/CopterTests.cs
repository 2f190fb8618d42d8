/*
 * Plays the copter minigame frame by frame through Play commands, reading state from the GameScene
 * and WallMovement statics and from scene transforms. Walls are found by name prefix and sorted by
 * x. Gap picks the middle of the next opening, and Steer presses while the copter is below its
 * target and releases otherwise. Start begins the run with the first press after the play button.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class CopterTests {

	const string copter = "T2_Helicoptero";

	static float CopterY { get { return GameObject.Find("Copter").transform.position.y; } }

	static Transform[] Walls() {
		return Engine.Roots().Where(go => go.name.StartsWith("Wall")).Select(go => go.transform).OrderBy(t => t.position.x).ToArray();
	}

	/// <summary>The next wall that the copter (x -3, 1 wide) has not passed yet.</summary>
	static Transform NextWall() {
		return Walls().First(t => t.position.x > -4.1f);
	}

	/// <summary>The middle of the next wall's gap: a double wall's own, or a single block's larger side.</summary>
	static float Gap() {
		Transform wall = NextWall();
		float y = wall.position.y;
		if (wall.name.StartsWith("WallDouble")) {
			return y;
		}
		// The play area narrows by diffY at each edge; with diffY 1 the floor is -4 and the
		// ceiling 4.
		float floor = -5 + WallMovement.diffY, ceiling = 5 - WallMovement.diffY;
		// A single block spans y-2 to y+2 and the wider side wins: for y 1 and diffY 0, the space
		// below is 4 and above is 2, so the target is (-5 - 1)/2 = -3.
		return y - 2 - floor > ceiling - y - 2 ? (floor + y - 2) / 2 : (y + 2 + ceiling) / 2;
	}

	/// <summary>Presses or releases the press area every frame, as a player steering toward target.</summary>
	static void Steer(Func<float> target, float seconds) {
		// Each command counts as one Engine.step, and steering stops once the round is over.
		for (float t = 0; t < seconds && !GameScene.gameOver; t += Engine.step) {
			Play.Run(CopterY < target() ? "down PressArea" : "up PressArea");
		}
	}

	static void Start(params string[] prefs) {
		Play.Load(copter, prefs);
		Play.Run("click b_jugar", "down PressArea");
	}

	[Fact]
	public void ARunStartsOnTheFirstPressAfterThePopupAndEndsOnTheFloor() {
		Play.Load(copter, "GameIndex", "4", "totalCoins", "30");
		Play.Run("down PressArea", "up PressArea");
		Assert.False(GameScene.gameStart);
		Play.Run("click b_jugar");
		Assert.Equal("Pulsa para comenzar", Play.Get<GUIText>("btn-play").text);

		// Holding for 0.1 s lifts the copter to about 0.3; 0.1 s after release it is back near 0.
		Play.Run("down PressArea", "wait 0.1");
		Assert.True(GameScene.gameStart);
		Assert.Equal("", Play.Get<GUIText>("btn-play").text);
		Assert.InRange(CopterY, 0.29f, 0.31f);
		Play.Run("up PressArea", "wait 0.1");
		Assert.InRange(CopterY, -0.01f, 0.01f);

		Play.Run("wait 2");
		Assert.InRange(CopterY, -4.85f, -4.75f);
		Assert.Equal(0, Time.timeScale);
		Assert.True(GameScene.explodeSource.isPlaying);
		Assert.False(GameScene.heliSource.isPlaying);
		Play.AssertResult(false, "game4B", "30");

		// The score counts seconds alive: one second of flight gives 1 point before the copter
		// hits the floor.
		Play.Run("click b_reiniciar", "click b_jugar", "down PressArea", "up PressArea", "wait 1");
		Assert.Equal("Puntuación 1", Play.Text("t_score"));
		Play.Run("wait 1");
		Assert.True(GameScene.gameOver);
		Play.AssertWayOut("b_salir");
	}

	[Fact]
	public void FlyingIntoAWallEndsTheRound() {
		Start();
		Transform wall = NextWall();
		// Aims inside the wall, 2.3 above a double wall's y or at a single block's centre, so the
		// crash happens while the wall is at the copter's x.
		Steer(() => wall.position.y + (wall.name.StartsWith("WallDouble") ? 2.3f : 0), 5);
		Assert.True(GameScene.gameOver);
		Assert.True(CopterY > -4);
		Assert.InRange(wall.position.x, -4.1f, -1.9f);
	}

	[Fact]
	public void WallsScrollAndComeAgainWhileDifficultyRisesEvery4sFor40s() {
		Start();
		// Difficulty steps every 4 s: a speed of 3.55 after one step and 4 after ten gives 0.05
		// per step, and diffY grows 0.1 per step, both capped from 40 s on.
		Steer(Gap, 4.1f);
		Assert.Equal("Puntuación 4", Play.Text("t_score"));
		Assert.Equal(3.55f, GameScene.speedWall, 3);
		Assert.Equal(0.1f, WallMovement.diffY, 3);

		Steer(Gap, 36);
		Assert.Equal("Puntuación 40", Play.Text("t_score"));
		Assert.Equal(4f, GameScene.speedWall, 3);
		Assert.Equal(1f, WallMovement.diffY, 3);
		Steer(Gap, 4);
		Assert.False(GameScene.gameOver);
		Assert.Equal(4f, GameScene.speedWall, 3);

		// Walls past x -10 are gone; the new ones keep coming 12 apart.
		Transform[] walls = Walls();
		Assert.True(walls.Length > 2);
		Assert.True(walls[0].position.x >= -10);
		for (int i = 1; i < walls.Length; i++) {
			// A new wall moves from the frame after the one it is placed in: 12 plus one frame's step.
			Assert.InRange(walls[i].position.x - walls[i - 1].position.x, 11.99f, 12.1f);
		}
		// The ground pieces tile 21 apart and came back narrowed.
		Vector3 upL = GameObject.Find("Wall Up L").transform.position, upR = GameObject.Find("Wall Up R").transform.position;
		Assert.Equal(21, Math.Abs(upL.x - upR.x), 2);
		Assert.True(upL.y < 0 && upR.y < 0);
		Assert.Equal(-13, upL.y + GameObject.Find("Wall Down L").transform.position.y, 3);
	}

	[Fact]
	public void ARoundOf100PointsPays50AndDimsReiniciar() {
		Start("GameIndex", "6", "totalCoins", "30");
		// Just over 100 s of flight scores 100; aiming at -10 then drops the copter to the floor
		// to end the round.
		Steer(Gap, 100.1f);
		Assert.Equal("Puntuación 100", Play.Text("t_score"));
		Steer(() => -10, 3);

		Play.AssertResult(true, "game6B", "80");
		// The round's game is now marked done, so the disabled restart button leaves the round
		// over.
		Play.Run("click b_reiniciar");
		Assert.True(GameScene.gameOver);
		Play.Run("click b_salir", "click b_perfil");
		Assert.Equal("080", Play.Text("t_profile-total-dinero-numero"));
	}

	[Fact]
	public void SoundFxOffMutesTheCopterAndTheExplosion() {
		Play.Load(copter, "SonidoFX", "false");
		Assert.True(GameScene.heliSource.mute);
		Assert.True(GameScene.explodeSource.mute);
	}
}
