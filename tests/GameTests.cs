/*
 * Drives the example's game through a scripted engine loop and checks what the scene's components
 * show afterwards. The constructor clears the engine and the input devices, builds the registered
 * "scene", keeps its game in m_game and runs one frame, so every test starts from the same freshly
 * built game. Time only moves through Run, which steps fixed 0.02 s frames with a set of held
 * keys; StartGame holds K for one such frame. Set makes every wave entry's random wait and drag a
 * single value, so timings can be asserted to the frame.
 */
using System;
using System.IO;
using System.Linq;
using InControl;
using UnityEngine;
using Xunit;

// Score.m_score, Lives.m_lives and the stand-in's scene are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a fresh game scene of the example's, frame by frame, as the host would; contacts
/// are sent with SendMessage, as the engine's physics would.
/// </summary>
public class GameTests {
	/// <summary>
	/// The game built by the constructor; a test that rebuilds the scene reads Scenes.s_game
	/// instead.
	/// </summary>
	Scenes m_game;

	public GameTests() {
		// Engine and device lists are static and outlive a test instance, so they are emptied
		// before the scene is built.
		Engine.Clear();
		InputManager.Devices.Clear();
		Scenes.Register();
		Engine.scenes["scene"]();
		m_game = Scenes.s_game;
		// One frame lets the new scene run once before the test acts on it.
		Run(0.02f);
	}

	//-----------------------------------------------Jobs-----------------------------------------//
	[Fact]
	public void TheSplashLoadsTheGameAndGoesAfterItsWaitTime() {
		// Clearing again drops the constructor's scene, so any game scene found later can only
		// come from the splash.
		Engine.Clear();
		Scenes.Register();
		SplashScreen splash = Scenes.BuildSplash();
		// 1.9 s is 95 frames: by then the game is loaded but the splash is still alive; the next
		// 10 frames remove it, placing the splash's wait between 1.9 and 2.1 s.
		Run(1.9f);
		Assert.False(Screen.showCursor);
		Assert.NotSame(m_game, Scenes.s_game);
		Assert.True(Scenes.s_game.m_gameController);
		Assert.True(splash);
		Run(0.2f);
		Assert.False(splash);
	}

	[Fact]
	public void AKeyStartsAGameWithTheFirstWave() {
		StartGame();
		// One K frame starts a game with score 0 and three lives.
		Assert.Equal("Score: 0", m_game.m_score.m_text.text);
		Assert.Equal("Lives: 3", m_game.m_lives.m_livesText.text);
		// The only wave of difficulty 0..0 has two asteroids and one target; the other slots finish.
		Assert.Equal(new[] { false, false, true, true }, m_game.m_asteroids.Select(a => a.IsFinished));
		Assert.Equal(new[] { false, true, true }, m_game.m_targets.Select(t => t.IsFinished));
	}

	[Fact]
	public void TheNextWaveWaitsForEveryoneToFinishAndExplode() {
		// Asteroids wait 0.3 s, targets not at all, and each wave lasts 0.5 s.
		Set(0.3f, 0, 0.5f);
		StartGame();
		Run(2.2f);
		// All fell off after the wave ended; the target's explosion is over, the asteroids' are not.
		Assert.True(m_game.m_asteroids[0].transform.position.y < -5);
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<MissileExplosion>());
		// At 2.2 s progress is still 0 while asteroid explosions run; 0.3 s later it reaches 1 and
		// the asteroid slots are refilled.
		Assert.Equal(0, m_game.m_waveController.GetProgress());
		Run(0.3f);
		Assert.Equal(1, m_game.m_waveController.GetProgress());
		Assert.False(m_game.m_asteroids[0].IsFinished);
	}

	[Fact]
	public void ArrowsPushTheShipThatStaysAboveTheBottomLine() {
		// No K frame is sent, yet the ship answers the arrows; the third Assert.Equal argument is
		// decimal places, so x is checked to 1 place and y to 2.
		Run(2f, KeyCode.RightArrow, KeyCode.DownArrow);
		Vector3 pos = m_game.m_ship.transform.position;
		Vector2 velocity = m_game.m_ship.rigidbody2D.velocity;
		Assert.Equal(3, pos.x, 1);
		Assert.Equal(3, velocity.x, 1);
		// The line is m_minYOffset of the view's height above its bottom edge.
		Assert.Equal(-4, pos.y, 2);
		Assert.True(Math.Abs(velocity.y) < 0.1);
	}

	[Fact]
	public void ATurnsTheTurretAndSpaceFiresAMissileThatEndsAfterItsLifeTime() {
		StartGame();
		// Ten frames of A leave the turret's up as (-sin 200°, cos 200°), the up vector of a 200°
		// turn about z.
		Run(0.2f, KeyCode.A);
		Vector3 up = m_game.m_turret.transform.up;
		Assert.Equal(-Math.Sin(200 * Math.PI / 180), up.x, 3);
		Run(0.02f, KeyCode.Space);
		Missile missile = UnityEngine.Object.FindObjectsOfType<Missile>().Single();
		Assert.Equal(m_game.m_turret.m_missileSpawn.position, missile.transform.position);
		// The missile starts at the spawn point and moves at speed 10 opposite the turret's up.
		Assert.Equal(-10 * up.x, missile.m_rigidbody.velocity.x, 3);
		Assert.Equal(-10 * up.y, missile.m_rigidbody.velocity.y, 3);
		// Still active 1.9 s after firing but gone 0.2 s later, so its life time lies between
		// those.
		Run(1.9f);
		Assert.True(missile.gameObject.activeSelf);
		Run(0.2f);
		Assert.False(missile.gameObject.activeSelf);
	}

	[Fact]
	public void AMissileThatHitsAnAsteroidScoresAndExplodesWhereItHit() {
		// Targets wait 100 s, so only asteroids take part.
		Set(0, 100);
		StartGame();
		Run(0.5f, KeyCode.Space);
		Missile missile = UnityEngine.Object.FindObjectsOfType<Missile>().Single();
		Asteroid asteroid = m_game.m_asteroids[0];
		Assert.True(asteroid.transform.position.y < 5);
		Vector3 hit = missile.transform.position;
		// The contact is delivered by message with a Collision2D naming the asteroid, as physics
		// would.
		missile.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = asteroid.gameObject });
		Assert.Equal("Score: 1", m_game.m_score.m_text.text);
		// The hit asteroid goes straight back to y = 6, and the explosion appears where the
		// missile was.
		Assert.Equal(6, asteroid.transform.position.y, 3);
		Assert.False(missile.gameObject.activeSelf);
		MissileExplosion explosion = UnityEngine.Object.FindObjectsOfType<MissileExplosion>().Single();
		Assert.Equal(hit, explosion.transform.position);
		// The explosion lasts between 0.4 and 0.6 s.
		Run(0.4f);
		Assert.True(explosion.gameObject.activeSelf);
		Run(0.2f);
		Assert.False(explosion.gameObject.activeSelf);
	}

	[Fact]
	public void AnAsteroidSleepsFallsAndRespawnsButHittingTheShipEndsTheGame() {
		// Asteroids wait 0.5 s: at 0.4 s the collision object is off and the asteroid sits at y =
		// 6; at 0.6 s it falls with collision on.
		Set(0.5f, 100);
		StartGame();
		Asteroid asteroid = m_game.m_asteroids[0];
		Run(0.4f);
		Assert.False(asteroid.m_collision.activeSelf);
		Assert.Equal(6, asteroid.transform.position.y, 3);
		Run(0.2f);
		Assert.True(asteroid.m_collision.activeSelf);
		Assert.True(asteroid.transform.position.y < 6);
		Run(1.6f);
		// Fallen off and back above the screen, its explosion on, no life lost.
		Assert.Equal(6, asteroid.transform.position.y, 3);
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<MissileExplosion>());
		Assert.Equal("Lives: 3", m_game.m_lives.m_livesText.text);
		// One ship hit takes all three lives, and the popup shows on the next frame.
		HitTheShip();
		Assert.Equal("Lives: 0", m_game.m_lives.m_livesText.text);
		Run(0.02f);
		Assert.True(m_game.m_popup.gameObject.activeSelf);
	}

	[Fact]
	public void JTurnsTheArmAndIKExtendItWithinItsSegmentsRange() {
		StartGame();
		// J turns the arm to the same angle that A gives the turret.
		Run(0.2f, KeyCode.J);
		Assert.Equal(-Math.Sin(200 * Math.PI / 180), m_game.m_arm.transform.up.x, 3);
		Transform segment = m_game.m_arm.m_armSegments[0].transform;
		Run(2.5f, KeyCode.I);
		Assert.Equal(-1, segment.localPosition.y, 3);
		// Held at 1, 25 steps of m_armSpeed back leave 0.75 of the way.
		Run(0.5f, KeyCode.K);
		Assert.Equal(-0.875, segment.localPosition.y, 3);
		// Further K stops at -0.5, the retracted end of the range.
		Run(2.5f, KeyCode.K);
		Assert.Equal(-0.5, segment.localPosition.y, 3);
	}

	[Fact]
	public void ATargetHeldByTheArmForItsHoldTimeIsRescued() {
		// Targets fall at once with drag 10; asteroids wait 100 s.
		Set(100, 0, 10, 10);
		StartGame();
		Run(0.1f);
		Target target = m_game.m_targets[0];
		float distance = (target.transform.position - m_game.m_armEnd.position).y;
		// The arm end's collider is sent as the trigger, which grabs the target and starts its
		// grab sound at once.
		target.gameObject.SendMessage("OnTriggerEnter2D", m_game.m_armEnd.GetComponent<Collider2D>());
		Assert.True(target.m_grabSound.isPlaying);
		Run(0.9f);
		// After 0.9 s the target has been pulled over 1 unit toward the arm end but not scored; by
		// 1.1 s it scores 5 and sits above y = 5, so the hold time lies between.
		Assert.True((target.transform.position - m_game.m_armEnd.position).y < distance - 1);
		Assert.Equal("Score: 0", m_game.m_score.m_text.text);
		Run(0.2f);
		Assert.Equal("Score: 5", m_game.m_score.m_text.text);
		Assert.True(target.m_pointSound.isPlaying);
		Assert.True(target.transform.position.y > 5);
	}

	[Fact]
	public void ATargetThatFallsOffScreenCostsOneLife() {
		// With no wait and no drag the target falls off within 80 frames, costing a life, playing
		// its dying sound and leaving an explosion.
		Set(100, 0);
		StartGame();
		Run(1.6f);
		Assert.Equal("Lives: 2", m_game.m_lives.m_livesText.text);
		Assert.True(m_game.m_targets[0].m_dyingSound.isPlaying);
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<MissileExplosion>());
	}

	[Fact]
	public void GameOverShowsTheScoreAndAKeyThenRestarts() {
		StartGame();
		HitTheShip();
		Run(0.02f);
		Assert.True(m_game.m_popup.gameObject.activeSelf);
		Assert.Equal("You scored 0!\n\nNew High Score!", m_game.m_popup.m_text.text);
		Assert.True(m_game.m_gameController.m_highscoreSound.isPlaying);
		Assert.True(m_game.m_gameController.m_gameOverSound.isPlaying);
		Assert.False(m_game.m_score.m_text.gameObject.activeSelf);
		Assert.False(m_game.m_lives.m_livesText.gameObject.activeSelf);
		Assert.False(m_game.m_ship.gameObject.activeSelf);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<GameObject>(), g => g.name == "ShipExplosion(Clone)");
		// Holding K for 1.9 s neither restarts nor shows the button; 0.2 s later the button shows
		// and the next K frame restarts with three lives.
		Run(1.9f, KeyCode.K);
		Assert.False(m_game.m_popup.m_button.activeSelf);
		Run(0.2f);
		Assert.True(m_game.m_popup.m_button.activeSelf);
		StartGame();
		Assert.True(m_game.m_ship.gameObject.activeSelf);
		Assert.False(m_game.m_popup.gameObject.activeSelf);
		Assert.True(m_game.m_lives.m_livesText.gameObject.activeSelf);
		Assert.Equal("Lives: 3", m_game.m_lives.m_livesText.text);
	}

	[Fact]
	public void EscapeQuitsAndQTurnsTheArmWithoutQuitting() {
		StartGame();
		// Q held 0.2 s turns the arm as J does and leaves Engine.quit false; one Escape frame sets
		// it.
		Run(0.2f, KeyCode.Q);
		Assert.False(Engine.quit);
		Assert.Equal(-Math.Sin(200 * Math.PI / 180), m_game.m_arm.transform.up.x, 3);
		Run(0.02f, KeyCode.Escape);
		Assert.True(Engine.quit);
	}

	//-----------------------------------------------Rules----------------------------------------//
	[Fact]
	public void WaveController_ProgressStopsAtTheLastEntry() {
		// No waits and 0.5 s waves: 450 frames pass many waves, yet progress stops at 2.
		Set(0, 0, 0.5f);
		StartGame();
		Run(9f);
		Assert.Equal(2, m_game.m_waveController.GetProgress());
	}

	[Fact]
	public void WaveController_NoWaveInRangeLogsAnErrorAndTakesTheLastWave() {
		// Difficulty 5 puts the only wave of the first step outside its 0..0 range.
		m_game.m_waveController.m_progressWaves[0].m_minDifficulty = 5;
		var error = new StringWriter();
		// Console.Error is redirected so the logged message can be read back.
		Console.SetError(error);
		StartGame();
		Assert.Contains("No possible wave found!", error.ToString());
		// No slot finishes, so the wave taken is not the two-asteroid one.
		Assert.DoesNotContain(true, m_game.m_asteroids.Select(a => a.IsFinished));
	}

	[Fact]
	public void WaveController_ARestartFinishesTheSlotsThatTheFirstWaveLeavesUnused() {
		// At difficulty 2 the first game takes another wave, which leaves slot 3 active.
		m_game.m_waveController.m_progressWaves[0].m_minDifficulty = 2;
		m_game.m_waveController.m_progressWaves[0].m_maxDifficulty = 2;
		StartGame();
		HitTheShip();
		m_game.m_waveController.m_progressWaves[0].m_minDifficulty = 0;
		m_game.m_waveController.m_progressWaves[0].m_maxDifficulty = 0;
		// 2.1 s lets the popup's button appear, so the next K restarts; the restored wave uses
		// only two asteroid slots, so slot 3 is finished then.
		Run(2.1f);
		Assert.False(m_game.m_asteroids[3].IsFinished);
		StartGame();
		Assert.True(m_game.m_asteroids[3].IsFinished);
	}

	[Fact]
	public void GameController_AnEqualScoreIsNoNewHighScore() {
		// Both games score 0; the second only ties the high score, so the popup uses the plain
		// wording and no high-score sound plays.
		StartGame();
		HitTheShip();
		Run(2.1f);
		StartGame();
		HitTheShip();
		Run(0.02f);
		Assert.Equal("You scored 0.\n\nThe high score is 0.", m_game.m_popup.m_text.text);
		Assert.False(m_game.m_gameController.m_highscoreSound.isPlaying);
	}

	[Fact]
	public void Target_ASleepingTargetIgnoresTheArmAndLeavingItCancels() {
		// Targets wait 0.5 s with drag 10; asteroids wait 100 s.
		Set(100, 0.5f, 10, 10);
		StartGame();
		Target target = m_game.m_targets[0];
		// Touched while still waiting, the target plays no grab sound and scores nothing 1.5 s on.
		target.gameObject.SendMessage("OnTriggerEnter2D", m_game.m_armEnd.GetComponent<Collider2D>());
		Assert.False(target.m_grabSound.isPlaying);
		Run(1.5f);
		Assert.Equal("Score: 0", m_game.m_score.m_text.text);
		target.gameObject.SendMessage("OnTriggerEnter2D", m_game.m_armEnd.GetComponent<Collider2D>());
		Run(0.5f);
		// Grabbed for 0.5 s then left; the next 1 s passes the hold time yet no score comes, so
		// leaving cancels the hold.
		target.gameObject.SendMessage("OnTriggerExit2D", m_game.m_armEnd.GetComponent<Collider2D>());
		Run(1f);
		Assert.Equal("Score: 0", m_game.m_score.m_text.text);
	}

	[Fact]
	public void Asteroid_IsNotRespawnedOnceTheWaveIsEnding() {
		// Asteroids fall at once, targets wait, and the wave lasts 0.5 s.
		Set(0, 100, 0.5f);
		StartGame();
		Run(1.7f);
		// Parked below the bottom-left corner rather than back above the screen.
		Assert.Equal(-6, m_game.m_asteroids[0].transform.position.y, 3);
	}

	[Fact]
	public void Turret_WithAllMissilesInFlightAPressFiresNone() {
		StartGame();
		// Each pressed frame is followed by a keyless one, so every pass is a separate press and
		// adds one missile.
		for (int i = 1; i <= 8; i++) {
			Run(0.02f, KeyCode.Space);
			Run(0.02f);
			Assert.Equal(i, UnityEngine.Object.FindObjectsOfType<Missile>().Length);
		}
		// A ninth press with all eight in flight adds none, and no missile sits at the spawn
		// point.
		Run(0.02f, KeyCode.Space);
		Missile[] missiles = UnityEngine.Object.FindObjectsOfType<Missile>();
		Assert.Equal(8, missiles.Length);
		Assert.DoesNotContain(missiles, m => m.transform.position.Equals(m_game.m_turret.m_missileSpawn.position));
	}

	[Fact]
	public void InputUtils_TheRightStickIsReadOnlyWhileTheLeftIsAtRest() {
		// A bare device added to InputManager.Devices is read as a pad; its RightStickX alone
		// pushes the ship right.
		var device = new InputDevice();
		InputManager.Devices.Add(device);
		device.GetControl(InputControlType.RightStickX).SetValue(1);
		Run(0.5f);
		Vector2 velocity = m_game.m_ship.rigidbody2D.velocity;
		Assert.True(0 < velocity.x);
		// Once LeftStickY is non-zero the x velocity stops changing and the ship moves up.
		device.GetControl(InputControlType.LeftStickY).SetValue(1);
		Run(0.5f);
		Assert.Equal(velocity.x, m_game.m_ship.rigidbody2D.velocity.x);
		Assert.True(0 < m_game.m_ship.rigidbody2D.velocity.y);
	}

	//-----------------------------------------------Helpers--------------------------------------//
	static void Run(float seconds, params KeyCode[] keys) {
		// Frames are seconds / 0.02 rounded, so 1.9 gives 95 and 0.02 gives one; the keys are held
		// on every frame of the call.
		for (int i = 0; i < Math.Round(seconds / 0.02f); i++) {
			Engine.Frame(0.02f, keys);
		}
	}

	static void StartGame() {
		Run(0.02f, KeyCode.K);
	}

	void HitTheShip() {
		// The first asteroid reports a contact with the ship, as physics would.
		m_game.m_asteroids[0].gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = m_game.m_ship.gameObject });
	}

	/// <summary>
	/// Every wave's entries wait this long and fall with this drag.
	/// </summary>
	void Set(float asteroidWait, float targetWait, float duration = 10, float drag = 0) {
		// Min and max are set equal, so each random range yields one fixed value.
		foreach (Wave wave in m_game.m_waves) {
			wave.m_duration = duration;
			foreach (Wave.Asteroid a in wave.m_asteroids) {
				a.m_minWait = a.m_maxWait = asteroidWait;
				a.m_minDrag = a.m_maxDrag = drag;
			}
			foreach (Wave.Target t in wave.m_targets) {
				t.m_minWait = t.m_maxWait = targetWait;
				t.m_minDrag = t.m_maxDrag = drag;
			}
		}
	}
}
