/*
 * Builds the two scenes in code instead of from scene files. Register stores a builder under the
 * name "scene" in Engine.scenes; Engine.Frame runs it after an Application.LoadLevelAsync of that
 * name, once root objects not kept by DontDestroyOnLoad are removed. The constructor creates each
 * object, adds its components and fills their public fields with objects made earlier, so the
 * order of its blocks matters. Objects that serve only as prefabs are made inactive, so the frame
 * loop neither wakes nor updates them.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the host's part that the engine's scene files did: makes the splash scene, and the game
/// scene that it loads by name, every public field wired as the scene would.
/// </summary>
public class Scenes {
	//-----------------------------------------------State----------------------------------------//
	/// <summary>
	/// The game scene built last.
	/// </summary>
	public static Scenes s_game;

	public Camera m_camera;
	public Ship m_ship;
	public Turret m_turret;
	public Arm m_arm;
	public Transform m_armEnd;
	/// <summary>
	/// The pool sizes match the largest wave built below: wave 2 asks for 2 + 2 = 4 asteroids and 1
	/// + 2 = 3 targets.
	/// </summary>
	public Asteroid[] m_asteroids = new Asteroid[4];
	public Target[] m_targets = new Target[3];
	public Wave[] m_waves = new Wave[3];
	public WaveController m_waveController;
	public Score m_score;
	public Lives m_lives;
	public Popup m_popup;
	public GameController m_gameController;

	//-----------------------------------------------Methods--------------------------------------//
	public static void Register() {
		// The lambda runs on every load of "scene", so s_game points at the newest game scene, and
		// Program reads score, lives and popup through it.
		Engine.scenes["scene"] = () => s_game = new Scenes();
	}

	/// <summary>
	/// The first scene.
	/// </summary>
	public static SplashScreen BuildSplash() {
		return Make("Splash").AddComponent<SplashScreen>();
	}

	Scenes() {
		// Camera.ScreenToWorldPoint reads these; with an orthographic size of 5 and 800 by 600,
		// the view spans 5 × 800/600 ≈ 6.67 units each side of the camera in x and 5 in y.
		Screen.width = 800;
		Screen.height = 600;
		m_camera = Make("Camera", null, 0, 0, -10).AddComponent<Camera>();
		m_camera.orthographicSize = 5;

		// Score and Lives are made first because the asteroids, targets and game controller below
		// take references to them.
		GameObject score = Make("Score");
		m_score = score.AddComponent<Score>();
		m_score.m_text = Make("ScoreText").AddComponent<Text>();
		GameObject lives = Make("Lives");
		m_lives = lives.AddComponent<Lives>();
		m_lives.m_livesText = Make("LivesText").AddComponent<Text>();
		m_lives.m_textAnim = lives.AddComponent<TextAnimation>();

		GameObject ship = Make("Ship", null, 0, -2);
		Movement movement = ship.AddComponent<Movement>();
		movement.m_shipT = ship.transform;
		movement.m_rigidBody = ship.AddComponent<Rigidbody2D>();
		// Rigidbody2D.Step adds gravity times gravityScale each step, so 0 keeps the ship from
		// falling; the default is 1.
		movement.m_rigidBody.gravityScale = 0;
		movement.m_camera = m_camera;
		m_ship = ship.AddComponent<Ship>();
		m_ship.m_explosionPrefab = Make("ShipExplosion");
		m_ship.m_explosionPrefab.AddComponent<ParticleSystem>().duration = 1;
		m_ship.m_explosionPrefab.SetActive(false);

		// The turret and the arm point along their -up, so both are turned to point up.
		GameObject turret = Make("Turret", ship.transform);
		turret.transform.Rotate(0, 0, 180);
		m_turret = turret.AddComponent<Turret>();
		m_turret.m_turretT = turret.transform;
		// After the turret's 180° turn, the local -0.5 lies half a unit above the turret in the
		// world: with the ship at (0, -2) the spawn point is at (0, -1.5).
		m_turret.m_missileSpawn = Make("MissileSpawn", turret.transform, 0, -0.5f).transform;
		GameObject missile = Make("Missile");
		Missile m = missile.AddComponent<Missile>();
		m.m_rigidbody = missile.AddComponent<Rigidbody2D>();
		m.m_rigidbody.gravityScale = 0;
		missile.AddComponent<Collider2D>();
		missile.SetActive(false);
		m_turret.m_missilePrefab = missile;
		m_turret.m_missileExplosionPrefab = Explosion("MissileExplosion");

		GameObject arm = Make("Arm", ship.transform);
		arm.transform.Rotate(0, 0, 180);
		m_arm = arm.AddComponent<Arm>();
		m_arm.m_armT = arm.transform;
		m_arm.m_armSegments = new ArmSegment[3];
		Transform t = arm.transform;
		// t walks down the chain: each segment is parented to the one before, one unit along its
		// local -y, and ArmEnd hangs half a unit beyond the last.
		for (int i = 0; i < m_arm.m_armSegments.Length; i++) {
			ArmSegment segment = Make("ArmSegment", t, 0, -1).AddComponent<ArmSegment>();
			segment.m_transform = t = segment.transform;
			m_arm.m_armSegments[i] = segment;
		}
		GameObject end = Make("ArmEnd", t, 0, -0.5f);
		end.AddComponent<Collider2D>().isTrigger = true;
		m_armEnd = end.transform;

		// One shared explosion template; each asteroid and target gets its own AttachedExplosion
		// that refers to it.
		GameObject explosion = Explosion("Explosion");
		for (int i = 0; i < m_asteroids.Length; i++) {
			GameObject go = Make("Asteroid");
			Asteroid a = m_asteroids[i] = go.AddComponent<Asteroid>();
			a.m_camera = m_camera;
			a.m_transform = go.transform;
			a.m_rigidbody = go.AddComponent<Rigidbody2D>();
			a.m_lives = m_lives;
			a.m_score = m_score;
			a.m_collision = Make("Collision", go.transform);
			a.m_collision.AddComponent<Collider2D>();
			a.m_explosion = Attach(go, explosion);
		}
		for (int i = 0; i < m_targets.Length; i++) {
			GameObject go = Make("Target");
			Target target = m_targets[i] = go.AddComponent<Target>();
			target.m_camera = m_camera;
			target.m_transform = go.transform;
			target.m_rigidbody = go.AddComponent<Rigidbody2D>();
			go.AddComponent<Collider2D>();
			// Three AudioSources on one object, each playing for 0.5 s after Play; they are told
			// apart only through these fields, as GetComponent would give the first.
			target.m_grabSound = Sound(go, 0.5f);
			target.m_pointSound = Sound(go, 0.5f);
			target.m_dyingSound = Sound(go, 0.5f);
			target.m_score = m_score;
			target.m_lives = m_lives;
			target.m_spriteT = Make("Sprite", go.transform).transform;
			target.m_vacuumEndT = m_armEnd;
			target.m_explosion = Attach(go, explosion);
		}

		// Wave i has difficulty i, 2 + i asteroids and 1 + i targets.
		m_waveController = Make("WaveController").AddComponent<WaveController>();
		// Three progress steps with difficulty ranges 0 to 0, 0 to 1 and 1 to 2, within the
		// difficulties 0 to 2 that the waves get below.
		m_waveController.m_progressWaves = new[] { Progress(0, 0), Progress(0, 1), Progress(1, 2) };
		for (int i = 0; i < m_waves.Length; i++) {
			Wave wave = m_waves[i] = Make("Wave").AddComponent<Wave>();
			wave.m_difficulty = i;
			wave.m_asteroids = new Wave.Asteroid[2 + i];
			for (int j = 0; j < wave.m_asteroids.Length; j++) {
				wave.m_asteroids[j] = new Wave.Asteroid();
			}
			wave.m_targets = new Wave.Target[1 + i];
			for (int j = 0; j < wave.m_targets.Length; j++) {
				wave.m_targets[j] = new Wave.Target();
			}
		}
		m_waveController.m_waves = m_waves;
		m_waveController.m_asteroids = m_asteroids;
		m_waveController.m_targets = m_targets;

		GameObject popup = Make("Popup");
		m_popup = popup.AddComponent<Popup>();
		m_popup.m_text = Make("PopupText", popup.transform).AddComponent<Text>();
		m_popup.m_button = Make("Button", popup.transform);
		// The button is turned off on its own as well, so activating the popup alone does not show
		// it; Program reports the button separately when it becomes active in the hierarchy.
		m_popup.m_button.SetActive(false);
		popup.SetActive(false);

		GameObject controller = Make("GameController");
		m_gameController = controller.AddComponent<GameController>();
		m_gameController.m_lives = m_lives;
		m_gameController.m_popup = m_popup;
		m_gameController.m_ship = m_ship;
		m_gameController.m_gameOverSound = Sound(controller, 1);
		m_gameController.m_highscoreSound = Sound(controller, 1);
		Make("Quit").AddComponent<Quit>();
	}

	//-----------------------------------Private-----------------------------------------//
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		// The parent is set before localPosition because the parent setter rewrites localPosition
		// to keep the world position; assigning it afterwards makes (x, y, z) relative to the
		// parent.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static AudioSource Sound(GameObject go, float length) {
		AudioSource sound = go.AddComponent<AudioSource>();
		sound.clipLength = length;
		return sound;
	}

	/// <summary>
	/// An inactive object whose sound and particles end by themselves.
	/// </summary>
	static GameObject Explosion(string name) {
		GameObject go = Make(name);
		Sound(go, 0.3f);
		MissileExplosion explosion = go.AddComponent<MissileExplosion>();
		explosion.m_ps = go.AddComponent<ParticleSystem>();
		// The particles live 0.5 s from the moment the object is enabled, outlasting the 0.3 s
		// sound.
		explosion.m_ps.duration = 0.5f;
		go.SetActive(false);
		return go;
	}

	static AttachedExplosion Attach(GameObject go, GameObject prefab) {
		AttachedExplosion explosion = go.AddComponent<AttachedExplosion>();
		explosion.m_explosionPrefab = prefab;
		return explosion;
	}

	static WaveController.ProgressWave Progress(int min, int max) {
		return new WaveController.ProgressWave { m_minDifficulty = min, m_maxDifficulty = max };
	}
}
