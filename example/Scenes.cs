// The Unity host's part: the scenes the scripts load, built in code as the editor would have
// saved them (scenes are not files here), and the Window2 prefab for Resources.
using UnityEngine;

public static class Scenes
{
	// Each environment's rows: what its missions name to smash, as many as they ask for; the first
	// stands in front of the goat. "Crate" fills up environment 3's "any 100 Objects".
	static readonly string[][] rows = {
		new[] { "Fence:20", "People:10", "Signboard:20", "Bench:6", "Car:12", "Hydrant:30", "Wall:30", "Gas Tank:5", "Tree:40" },
		new[] { "People:40", "Metal Fence:10", "Car:5", "Container:10", "Streetlight:10", "Trashcan:10", "Barrel:15", "Tree:30", "Hydrant:30", "Gas Tank:1" },
		new[] { "Carrot:5", "Tractor:2", "Helicopter:4", "Horse:7", "Tree:40", "People:8", "Gas Tank:1", "Crate:41" },
		new[] { "Pack:10", "Train:1", "Plane:12", "Container:9", "Gas Tank:10", "Tree:20", "Barrel:10", "Car:5" },
	};

	/// <summary>
	/// Registers a builder for each scene the scripts load by name, then the Window2 prefab.
	/// Gameplay levels 1 to 5 map onto the four environments in rows through (level - 1) % 4, so
	/// level 5 rebuilds environment 1: (5 - 1) % 4 = 0.
	/// </summary>
	public static void Register(bool pro)
	{
		Host.RegisterScene("FirstScene", () => FirstScene(pro));
		Host.RegisterScene("MainMenuScene", MainMenuScene);
		Host.RegisterScene("ProfileScene", ProfileScene);
		for(int level = 1; level <= 5; level++) {
			string[] envRows = rows[(level - 1) % 4];
			// The lambda captures envRows, which is declared fresh on each pass. It does not
			// capture level: C# shares that one variable across the loop's passes, so every
			// builder would read it as 6 once the loop ends.
			Host.RegisterScene("GamePlayScene" + level, () => GamePlayScene(envRows));
		}
		// Window2 is built once, here, not per scene. Its messageLabel is a child label that
		// Window.Init fills for a video ad.
		GameObject window = new GameObject("Window2");
		window.AddComponent<Window>().messageLabel = Label("WindowMessage", window);
		Host.Prefab(window, "Window2");
	}

	/// <summary>
	/// Creates a named object under parent. Label and the windows below build their UI trees with
	/// it.
	/// </summary>
	static GameObject Child(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static UILabel Label(string name, GameObject parent) { return Child(name, parent).AddComponent<UILabel>(); }

	/// <summary>
	/// Puts a world object on the ground plane at (x, 0, z) with a Collider, so the goat's
	/// HitInFront, which walks through colliders, and RocketScript's collision handler have
	/// something to find.
	/// </summary>
	static GameObject Thing(string name, float x, float z)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, 0f, z);
		go.AddComponent<Collider>();
		return go;
	}

	/// <summary>
	/// Builds the boot scene. One Controller object holds its audio, the store, leaderboard and
	/// product ids, and the pro flag given to Register. A separate object carries the FirstScene
	/// script.
	/// </summary>
	static void FirstScene(bool pro)
	{
		GameObject go = new GameObject("Controller");
		Controller c = go.AddComponent<Controller>();
		c.isProVersion = pro;
		c.source = go.AddComponent<AudioSource>();
		c.listener = go.AddComponent<AudioListener>();
		c.startingClip = new AudioClip("StartingTheme", 2f);
		c.androidFreePackageName = "com.example.goat.free";
		c.androidProPackageName = "com.example.goat.pro";
		c.iosFreeAppId = "900000001";
		c.iosProAppleId = "900000002";
		c.freeHighScoreGCId = "free.highscore";
		c.proHighScoreGCId = "pro.highscore";
		c.freeTotalScoreGCId = "free.totalscore";
		c.proTotalScoreGCId = "pro.totalscore";
		c.freeTotalKillsGCId = "free.totalkills";
		c.proTotalKillsGCId = "pro.totalkills";
		c.freeEnergyRefillId = "free.energyrefill";
		c.proEnergyRefillId = "pro.energyrefill";
		c.androidFreeEnergyRefillId = "free.android.energyrefill";
		c.androidProEnergyRefillId = "pro.android.energyrefill";
		c.androidHighScore = "board.highscore";
		c.androidTotalScore = "board.totalscore";
		c.androidTotalKills = "board.totalkills";
		new GameObject("FirstScene").AddComponent<FirstScene>();
	}

	static void MainMenuScene()
	{
		GameObject go = new GameObject("MainMenu");
		MainMenuScript menu = go.AddComponent<MainMenuScript>();
		menu.energyLabel = Label("EnergyLabel", go);
		menu.rankLabel = Label("RankLabel", go);
		menu.messageLabel = Label("MessageLabel", go);
		// Twelve labels, Mission1 to Mission12. SelectEnvironment writes one line per label, so
		// this count sets how many missions the menu lists.
		menu.missionLabels = new UILabel[12];
		for(int i = 0; i < 12; i++) menu.missionLabels[i] = Label("Mission" + (i + 1), go);
	}

	static void ProfileScene()
	{
		GameObject go = new GameObject("Profile");
		ProfileScript profile = go.AddComponent<ProfileScript>();
		profile.levelLabel = Label("LevelLabel", go);
		profile.highScoreLabel = Label("HighScoreLabel", go);
		profile.totalScoreLabel = Label("TotalScoreLabel", go);
		profile.totalKillsLabel = Label("TotalKillsLabel", go);
		profile.highScoreRankLabel = Label("HighScoreRankLabel", go);
		profile.killingsRankLabel = Label("KillsRankLabel", go);
		profile.totalScoreRankLabel = Label("TotalScoreRankLabel", go);
	}

	/// <summary>
	/// Builds one round for an environment's rows. The scene holds the GameController with its
	/// labels, windows, clips and skyboxes, the bomb and the rocket, the sound and ad managers, the
	/// camera, the goat, the rows of smashable objects and a dinosaur.
	/// </summary>
	static void GamePlayScene(string[] envRows)
	{
		GameObject go = new GameObject("GameController");
		GameController game = go.AddComponent<GameController>();
		game.scoreLabel = Label("ScoreLabel", go);
		game.timeLabel = Label("TimeLabel", go);
		game.msgLabel = Label("MsgLabel", go);
		game.bonusLabel = Label("BonusLabel", go);
		game.cheerLabel = Label("CheerLabel", go);
		game.loadingLabel = Label("LoadingLabel", go);
		game.countingLabel = Label("CountingLabel", go);
		game.killsLabel = Label("KillsLabel", go);
		game.bombsLabel = Label("BombsLabel", go);
		game.healthBar = Child("HealthBar", go).AddComponent<UISlider>();
		game.explosionEffect = new GameObject("ExplosionEffect");
		game.trainGroup = new GameObject("TrainGroup");
		game.coinsSprite = new GameObject("CoinsSprite");
		game.pausePanel = Child("PausePanel", go);
		game.gameOverBox = Child("GameOverBox", go);
		// The text is set while the box is still active, and the box is hidden afterwards, so it
		// already reads Game Over whenever it is shown.
		Label("GameOverLabel", game.gameOverBox).text = "Game Over";
		game.gameOverBox.SetActive(false);
		game.successTone = new AudioClip("SuccessTone", 2f);
		game.failTone = new AudioClip("FailTone", 2f);
		game.seconds30Clip = new AudioClip("ThirtySecondsLeft", 1.5f);
		game.nightSkybox = new Material { name = "NightSkybox" };
		RenderSettings.skybox = new Material { name = "DaySkybox" };

		GameObject bomb = new GameObject("GoatBomb");
		bomb.AddComponent<Collider>();
		bomb.AddComponent<GoatBombScript>().effect = Child("BombEffect", bomb);
		game.goatBomb = Host.Prefab(bomb);
		// The rocket stands at (-6, 0, 3) with a Collider from Thing, so the tagged goat can
		// trigger RocketScript.OnCollisionEnter.
		game.rocket = Thing("Rocket", -6f, 3f).AddComponent<RocketScript>();

		GameObject start = Child("MissionStartWindow", go);
		game.missionStartWindow = start.AddComponent<MissionStartWindow>();
		game.missionStartWindow.titleLabel = Label("MissionTitle", start);
		game.missionStartWindow.messageLabel = Label("MissionMessage", start);
		GameObject end = Child("MissionEndWindow", go);
		MissionEnd missionEnd = game.missionEndWindow = end.AddComponent<MissionEnd>();
		missionEnd.titleLabel = Label("MissionResult", end);
		missionEnd.killedLabel = Label("MissionKilled", end);
		missionEnd.objectsLabel = Label("MissionObjects", end);
		missionEnd.scoreLabel = Label("MissionScore", end);
		missionEnd.leftStar = Child("LeftStar", end);
		missionEnd.middleStar = Child("MiddleStar", end);
		missionEnd.rightStar = Child("RightStar", end);

		GameObject sound = new GameObject("SoundManager");
		SoundManager sounds = sound.AddComponent<SoundManager>();
		sounds.effectsSource = sound.AddComponent<AudioSource>();
		sounds.explosionClip = new AudioClip("Explosion", 1f);
		sounds.timeIncrementClip = new AudioClip("TimeIncrement", 1f);
		sounds.poopClip = new AudioClip("Poop", 1f);
		sounds.cheerClip = new AudioClip("Cheer", 2f);
		sounds.gameOverClip = new AudioClip("GameOver", 2f);
		new GameObject("AdManager").AddComponent<AdManager>();

		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().farClipPlane = 40f;
		cam.AddComponent<CameraScript>();
		new GameObject("CenterAnchor").tag = "CenterAnchor";

		// The goat sits at the origin and is tagged Player, which RocketScript checks for. Its
		// rain effect starts inactive.
		GameObject goat = Thing("Goat", 0f, 0f);
		goat.tag = "Player";
		goat.AddComponent<GoatController>().rainEffect = new GameObject("Rain");
		goat.GetComponent<GoatController>().rainEffect.SetActive(false);

		// Rows along z, 3 apart in x, the goat at the start of the first.
		for(int row = 0; row < envRows.Length; row++) {
			// Each entry reads "Name:count". Row r lies at x = 3r, and its objects lie at z = 3 +
			// 1.5i. For example, environment 1's "Fence:20" puts 20 fences at x = 0, from z = 3 to
			// z = 31.5, along the goat's starting forward axis.
			string[] kind = envRows[row].Split(':');
			// Environment 3's other non-person rows hold 5 + 2 + 4 + 7 + 40 + 1 = 59 objects, so
			// its 41 crates make exactly 100 for an any-objects mission, which does not count
			// people.
			for(int i = 0; i < int.Parse(kind[1]); i++) {
				// People entries become objects named Person with HumanScript, an ObjectScript
				// worth 15 points, so smashing one scores it and counts a kill. Every other kind
				// keeps its own name, which is what missions match against.
				GameObject thing = Thing(kind[0].Equals("People") ? "Person" : kind[0], row * 3f, 3f + i * 1.5f);
				if(kind[0].Equals("People")) thing.AddComponent<HumanScript>();
				else thing.AddComponent<ObjectScript>();
				if(kind[0].Equals("Gas Tank")) thing.AddComponent<ExplosiveScript>();
				if(kind[0].Equals("Tree")) {
					thing.AddComponent<Renderer>();
					thing.AddComponent<EnableDisable>();
				}
			}
		}
		// At x = 30 the dinosaur stands beyond every row, since the widest environment,
		// environment 2 with ten rows, reaches x = 27.
		GameObject dinosaur = Thing("Dinosaur", 30f, 0f);
		dinosaur.AddComponent<Animation>().Play("walk");
		dinosaur.AddComponent<DinosourScript>();
		new GameObject("Dust").AddComponent<DestroyEffect>();
	}
}
