// The start: the main scene, built in code as Unity would load it from the scene file. Blank art
// and placeholder prefabs; every scene component of src/ wired as the scripts read them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class MainScene {

	// Sections a pool, enough for every score band of a long run (a band's sections don't repeat).
	static readonly string[] Pools = { "Tutorial", "Sky1", "Sky2", "Sky3", "Space0", "Space1", "Space2", "Space3", "Space4", "SpaceForever" };
	/// <summary>
	/// Read in step with Pools by the same index, so both arrays must keep the same length and
	/// order. They give 86 sections in all; for example, "Space3" gets 32.
	/// </summary>
	static readonly int[] PoolSizes = { 1, 8, 8, 8, 3, 6, 7, 32, 10, 3 };
	/// <summary>
	/// Build reads five entries: the y of each milestone mark and the "reach" number in each shop
	/// milestone's name.
	/// </summary>
	static readonly float[] MilestoneHeights = { 25, 50, 100, 200, 400 };

	/// <summary>
	/// Register fills this and Pool reads it, so Register has to run before Build, or Pool
	/// dereferences null.
	/// </summary>
	static Dictionary<string, GameObject[]> sections;
	/// <summary>
	/// Made once in Register and shared by every section and by the ReviveController.
	/// </summary>
	static GameObject collisionParticle, cloudSky, cloudSpace;

	/// <summary>
	/// Creates the prefabs and registers Build as level 0 without running it. The character loop
	/// plus the first character give 59 characters, one per skin in SkinsController.SKINS_AMOUNT.
	/// </summary>
	public static void Register() {
		Engine.RegisterResource("Characters/kosmo1", Character("kosmo1"));
		for (int skin = 1; skin <= 58; skin++) {
			Engine.RegisterResource("Characters/skin" + skin, Character("skin" + skin));
		}
		Engine.RegisterResource("WallParticle", Particle("WallParticle"));
		Engine.RegisterResource("WallSpaceParticle", Particle("WallSpaceParticle"));
		// Has to exist before the section loop below, because Section hands it to each Obstacle.
		collisionParticle = Particle("CollisionParticle");
		cloudSky = Cloud("ReviveCloudSky");
		cloudSpace = Cloud("ReviveCloudSpace");
		sections = new Dictionary<string, GameObject[]>();
		for (int p = 0; p < Pools.Length; p++) {
			// ToArray runs the Select in this iteration. If it were deferred, the lambda would see
			// the shared p after the loop (10) and index past the arrays. Example: p = 1 builds
			// "Sky1-0" to "Sky1-7".
			sections[Pools[p]] = Enumerable.Range(0, PoolSizes[p]).Select(i => Section(Pools[p] + "-" + i, i)).ToArray();
		}
		// The engine calls Build when level 0 loads.
		Engine.RegisterLevel(0, Build);
	}

	/// <summary>
	/// x and y are local to the parent (world when there is none), z is always 0, and the default
	/// tag stays unless one is given.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = null) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			// With false, the local position set next is kept as given, relative to the parent.
			go.transform.SetParent(parent.transform, false);
		}
		go.transform.localPosition = new Vector3(x, y, 0);
		if (tag != null) {
			go.tag = tag;
		}
		return go;
	}

	/// <summary>
	/// Unity does not wake an inactive object's scripts until something activates it.
	/// </summary>
	static GameObject Hidden(string name, GameObject parent = null) {
		GameObject go = Obj(name, parent);
		go.SetActive(false);
		return go;
	}

	// A canvas the UIController fades with its Animator.
	static GameObject Screen(string name, bool active = false) {
		// Only MainMenuCanvas passes true; every other screen starts hidden.
		GameObject go = Obj(name);
		go.AddComponent<Animator>();
		go.SetActive(active);
		return go;
	}

	static Text Label(string name, GameObject parent) {
		return Obj(name, parent).AddComponent<Text>();
	}

	/// <summary>
	/// A trigger reports overlaps without blocking; stars, spawner strips and marks use that, while
	/// walls, enemies and clouds stay solid.
	/// </summary>
	static T Collider<T>(GameObject go, bool trigger) where T : Collider2D {
		T collider = go.AddComponent<T>();
		collider.isTrigger = trigger;
		return collider;
	}

	/// <summary>
	/// The size is in local units; every object here keeps scale 1, so it is also the world size.
	/// </summary>
	static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false) {
		BoxCollider2D box = Collider<BoxCollider2D>(go, trigger);
		box.size = new Vector2(width, height);
		return box;
	}

	#region Prefabs
	/// <summary>
	/// PlayerAnimator receives the controller directly. The sprite and its Animator sit on a child
	/// Body, apart from the root's Animator, and the jet particles sit 0.2 to each side.
	/// </summary>
	static GameObject Character(string name) {
		GameObject prefab = Engine.CreatePrefab(name);
		prefab.tag = "Player";
		prefab.AddComponent<Rigidbody2D>();
		Collider<CircleCollider2D>(prefab, false).radius = 0.3f;
		PlayerController player = prefab.AddComponent<PlayerController>();
		player.flapPower = 350f;
		player.speed = 100f;
		player.gravityScale = 1.5f;
		player.playerAnimator = prefab.AddComponent<Animator>();
		GameObject body = Obj("Body", prefab);
		body.AddComponent<SpriteRenderer>();
		player.playerBodyAnimator = body.AddComponent<Animator>();
		player.playerBodyTransform = body.transform;
		player.jetpackParticleLeft = Obj("JetLeft", prefab, -0.2f).AddComponent<ParticleSystem>();
		player.jetpackParticleRight = Obj("JetRight", prefab, 0.2f).AddComponent<ParticleSystem>();
		player.materialActive = new PhysicsMaterial2D();
		player.materialInactive = new PhysicsMaterial2D();
		prefab.AddComponent<PlayerAnimator>().playerController = player;
		return prefab;
	}

	static GameObject Particle(string name) {
		GameObject prefab = Engine.CreatePrefab(name);
		prefab.AddComponent<ParticleSystem>();
		prefab.AddComponent<Renderer>();
		prefab.AddComponent<ParticleOrderLayer>();
		prefab.AddComponent<ParticleDestroy>();
		return prefab;
	}

	/// <summary>
	/// A solid 1.5 by 0.3 platform, given to the ReviveController as the sky and space clouds.
	/// </summary>
	static GameObject Cloud(string name) {
		GameObject prefab = Engine.CreatePrefab(name);
		prefab.AddComponent<SpriteRenderer>();
		Box(prefab, 1.5f, 0.3f);
		return prefab;
	}

	// A section: a star to collect and an enemy on the other side, 12 units high.
	static GameObject Section(string name, int index) {
		GameObject prefab = Engine.CreatePrefab(name);
		prefab.AddComponent<LevelModule>().moduleSize = 12f;
		// Even indexes put the star right and the enemy left; odd indexes swap them. "Sky1-3" has
		// its star at x -1.2 and its enemy at 1.2.
		float side = index % 2 == 0 ? 1.2f : -1.2f;
		GameObject star = Obj("Star", prefab, side, 3f, "PickUp");
		star.AddComponent<SpriteRenderer>();
		star.AddComponent<ParticleSystem>();
		Collider<CircleCollider2D>(star, true).radius = 0.3f;
		GameObject enemy = Obj("Enemy", prefab, -side, 8f, "Enemy");
		enemy.AddComponent<SpriteRenderer>();
		// Kinematic, so gravity and hits do not move the enemy.
		enemy.AddComponent<Rigidbody2D>().isKinematic = true;
		Box(enemy, 1f, 0.5f);
		enemy.AddComponent<Obstacle>().particleCollision = collisionParticle;
		return prefab;
	}
	#endregion

	/// <summary>
	/// Level 0. Scripts wake after the whole scene is built, in this order: the controllers that
	/// others read in Awake come first.
	/// </summary>
	public static void Build() {
		GameController game = Obj("GameController").AddComponent<GameController>();
		GameObject soundObject = Obj("SoundController");
		soundObject.AddComponent<AudioSource>();
		SoundController sound = soundObject.AddComponent<SoundController>();
		// Every public AudioClip field, including the defaults, gets a clip named after the field,
		// e.g. "jump". The two arrays are skipped by the type test and filled below.
		foreach (var field in typeof(SoundController).GetFields().Where(f => f.FieldType == typeof(AudioClip))) {
			field.SetValue(sound, new AudioClip { name = field.Name });
		}
		// Only slot 30 gets a clip. Every other slot stays null, so CharacterClip gives those
		// skins the default sounds.
		sound.characterJumps = new AudioClip[31];
		sound.characterDeaths = new AudioClip[31];
		sound.characterJumps[30] = new AudioClip { name = "goldenJump" };
		sound.characterDeaths[30] = new AudioClip { name = "goldenDeath" };

		Obj("AdsController").AddComponent<AdsController>();
		Obj("AdsAdmob").AddComponent<AdsAdmob>();
		Obj("UnibillKosmo").AddComponent<UnibillKosmo>();
		Obj("NotificationController").AddComponent<NotificationController>();
		Obj("SocialImpl").AddComponent<SocialImpl>();
		Obj("ThemeController").AddComponent<ThemeController>().theme = "sky";

		// Camera, walls and the level
		GameObject cameraObject = Obj("Main Camera", null, 0, 2.3f, "MainCamera");
		cameraObject.AddComponent<Camera>().orthographicSize = 5f;
		cameraObject.AddComponent<AudioListener>();
		cameraObject.AddComponent<CameraFollow>();
		cameraObject.AddComponent<ParallaxCamera>();
		// Falling out of the bottom of the view kills.
		Box(Obj("FallKiller", cameraObject, 0, -6f, "Enemy"), 8f, 1f);

		// A child of the camera, so it rises with the camera.
		WallSpawner walls = Obj("WallSpawner", cameraObject, 0, 4f).AddComponent<WallSpawner>();
		// Each fragment is 18 high, so the sky pieces at 5 and -13 span 14 to -4 and -4 to -22 and
		// meet edge to edge.
		walls.wallFragmentSky1 = Wall("WallSky1", 5f, "Wall");
		walls.wallFragmentSky2 = Wall("WallSky2", -13f, "Wall");
		walls.wallFragmentSpace1 = Wall("WallSpace1", -100f, "WallSpace");
		walls.wallFragmentSpace2 = Wall("WallSpace2", -120f, "WallSpace");

		// ReviveController receives this transform below; its trigger strip is 8 wide, as are the
		// marks'.
		GameObject spawnerObject = Obj("LevelSpawner", null, 0, 1f);
		Box(spawnerObject, 8f, 0.2f, true);
		LevelSpawner spawner = spawnerObject.AddComponent<LevelSpawner>();
		spawner.levelsTutorial = Pool("Tutorial");
		spawner.levelsSky1 = Pool("Sky1");
		spawner.levelsSky2 = Pool("Sky2");
		spawner.levelsSky3 = Pool("Sky3");
		spawner.levelsSpace0 = Pool("Space0");
		spawner.levelsSpace1 = Pool("Space1");
		spawner.levelsSpace2 = Pool("Space2");
		spawner.levelsSpace3 = Pool("Space3");
		spawner.levelsSpace4 = Pool("Space4");
		spawner.levelsSpaceForever = Pool("SpaceForever");

		ReviveController revive = Obj("ReviveController").AddComponent<ReviveController>();
		revive.levelSpawnerPosition = spawnerObject.transform;
		revive.reviveCloudSky = cloudSky;
		revive.reviveCloudSpace = cloudSpace;

		// Built at the origin. ScoreMarks.Start moves it to the high score's height and hides it
		// while that score is 0.
		GameObject markObject = Obj("HighScoreMark");
		Box(markObject, 8f, 0.2f, true);
		HighScoreMark mark = markObject.AddComponent<HighScoreMark>();
		mark.particles = Hidden("Particles", markObject);
		mark.text = Label("Text", markObject).gameObject;
		Obj("ScoreMarks").AddComponent<ScoreMarks>().highScoreMark = mark;

		MilestoneMarks milestones = Obj("MilestoneMarks").AddComponent<MilestoneMarks>();
		GameObject[] marks = new GameObject[5];
		// Mark i sits at MilestoneHeights[i] with id i + 1; for example, "Milestone3" is at y 100
		// with id 3.
		for (int i = 0; i < 5; i++) {
			marks[i] = Obj("Milestone" + (i + 1), milestones.gameObject, 0, MilestoneHeights[i]);
			Box(marks[i], 8f, 0.2f, true);
			Milestone milestone = marks[i].AddComponent<Milestone>();
			milestone.id = i + 1;
			milestone.particles = Hidden("Particles", marks[i]);
			milestone.dots = Obj("Dots", marks[i]);
		}
		milestones.milestone1 = marks[0];
		milestones.milestone2 = marks[1];
		milestones.milestone3 = marks[2];
		milestones.milestone4 = marks[3];
		milestones.milestone5 = marks[4];

		// Screens
		UIController ui = Obj("UIController").AddComponent<UIController>();
		ui.gameController = game;
		// Left active and without an Animator. GameController starts a run from a tap only while
		// it is active and no overlay is.
		ui.startCanvas = Obj("StartCanvas");
		ui.mainMenuCanvas = Screen("MainMenuCanvas", true);
		ui.buttonMenu = Obj("ButtonMenu", ui.mainMenuCanvas);
		// Hidden as built: only an app start (not a reload) decides whether it shows.
		ui.goldCharacter = Hidden("GoldCharacter", ui.mainMenuCanvas);
		MainMenuButtons menuButtons = ui.mainMenuCanvas.AddComponent<MainMenuButtons>();
		menuButtons.removeAds = Obj("RemoveAdsButton", ui.buttonMenu);
		menuButtons.leaderboards = Hidden("LeaderboardsButton", ui.buttonMenu);
		GameObject giftPopup = Hidden("GiftPopup");
		Label("GiftRewardText", giftPopup).gameObject.AddComponent<GiftRewardText>();
		ui.mainMenuCanvas.AddComponent<GiftController>().giftButton = Obj("GiftButton", ui.buttonMenu);
		Label("Coins", Obj("CoinsCanvas")).gameObject.AddComponent<UpdateCoins>();
		ui.reach100 = Screen("Reach100");

		ui.inGameCanvas = Screen("InGameCanvas");
		// Hidden, not a Screen, so it gets no Animator; InGameUI and UIController both refer to
		// this one object.
		ui.pauseCanvas = Hidden("PauseCanvas");
		ui.reviveCanvas = Screen("ReviveCanvas");
		InGameUI inGame = ui.inGameCanvas.AddComponent<InGameUI>();
		inGame.pauseCanvas = ui.pauseCanvas;
		inGame.reviveCanvas = ui.reviveCanvas;
		inGame.score = Label("Score", ui.inGameCanvas).gameObject;
		inGame.score.AddComponent<UpdateScore>().scoreBg = Obj("ScoreBg", inGame.score).AddComponent<Image>();
		// One PauseButton object is shared by InGameUI and UIController.
		inGame.pause = ui.pauseButton = Obj("PauseButton", ui.inGameCanvas);

		ReviveCanvas reviveScreen = ui.reviveCanvas.AddComponent<ReviveCanvas>();
		reviveScreen.defaultPopUp = Obj("DefaultPopUp", ui.reviveCanvas);
		reviveScreen.error = Hidden("Error", ui.reviveCanvas);
		reviveScreen.filledBar = Obj("FilledBar", reviveScreen.defaultPopUp).AddComponent<Image>();
		reviveScreen.reviveForVideo = Obj("ReviveForVideo", reviveScreen.defaultPopUp);
		reviveScreen.watchVideoButton = reviveScreen.reviveForVideo.AddComponent<Button>();
		reviveScreen.adIcon = Obj("AdIcon", reviveScreen.reviveForVideo).AddComponent<Image>();
		reviveScreen.reviveForFree = Obj("ReviveForFree", reviveScreen.defaultPopUp);
		reviveScreen.adVideoSprite = new Sprite();
		reviveScreen.adGameSprite = new Sprite();
		ui.revivedTapToPlayCanvas = Screen("RevivedTapCanvas");

		ui.gameOverCanvas = Screen("GameOverCanvas");
		// Both start hidden; GameController.GameOver shows them from the ads check and
		// milestoneUnlockedThisGame.
		game.videoRewardOffer = Hidden("VideoRewardOffer", ui.gameOverCanvas);
		Label("VideoRewardText", game.videoRewardOffer).gameObject.AddComponent<VideoRewardText>();
		game.rewardMilestone = Hidden("RewardMilestone", ui.gameOverCanvas);
		RewardMilestoneSprite reward = game.rewardMilestone.AddComponent<RewardMilestoneSprite>();
		reward.name = Label("RewardName", game.rewardMilestone);
		reward.top = Obj("Top", game.rewardMilestone).AddComponent<Image>();
		reward.bot = Obj("Bot", game.rewardMilestone).AddComponent<Image>();
		reward.skin = Obj("Skin", game.rewardMilestone).AddComponent<Image>();
		// The loop reaches only Sprite fields, so the Image fields assigned above are left alone.
		foreach (var field in typeof(RewardMilestoneSprite).GetFields().Where(f => f.FieldType == typeof(Sprite))) {
			field.SetValue(reward, new Sprite { name = field.Name });
		}
		game.rewardMilestone.AddComponent<RewardSound>();
		GameObject rocket = Obj("RocketFail", ui.gameOverCanvas);
		rocket.AddComponent<Animator>();
		rocket.AddComponent<RocketFail>();

		ui.tutorialCanvas = Hidden("TutorialCanvas");
		Tutorial tutorial = Obj("Tutorial").AddComponent<Tutorial>();
		tutorial.jumpRightTutorial = Hidden("JumpRight", ui.tutorialCanvas);
		tutorial.jumpLeftTutorial = Hidden("JumpLeft", ui.tutorialCanvas);
		tutorial.jumpMoreTutorial = Hidden("JumpMore", ui.tutorialCanvas);
		tutorial.jumpFasterTutorial = Hidden("JumpFaster", ui.tutorialCanvas);

		ui.skinCanvas = Screen("SkinCanvas");
		ui.skinCanvas.AddComponent<SkinsController>();
		SkinActionButton action = ui.skinCanvas.AddComponent<SkinActionButton>();
		// Buy starts shown and select hidden; ChangeBuyToSelect swaps them.
		action.buyButton = Obj("BuyGolden", ui.skinCanvas);
		action.selectButton = Hidden("SelectGolden", ui.skinCanvas);
		Label("UnlockedInfo", ui.skinCanvas).gameObject.AddComponent<UnlockedSkinsInfo>();

		ui.milestonesCanvas = Screen("MilestonesCanvas");
		MilestoneSelector selector = ui.milestonesCanvas.AddComponent<MilestoneSelector>();
		selector.milestoneHolder = Obj("MilestoneHolder", ui.milestonesCanvas).AddComponent<RectTransform>();
		selector.center = Obj("Center", ui.milestonesCanvas).AddComponent<RectTransform>();
		string[] perks = { "Intergalactic robot", "Cute angel", "Little red devil", "Cosmic shadow", "Exoskeletony" };
		for (int i = 0; i < perks.Length; i++) {
			// The shown names carry the height, e.g. "Milestone 3 - reach 100", and the items sit
			// 300 apart on x (0 to 1200).
			Obj("Milestone " + (i + 1) + " - reach " + MilestoneHeights[i], selector.milestoneHolder.gameObject, 300 * i).AddComponent<ShopMilestone>().perk = perks[i];
		}
		selector.nameText = Label("MilestoneName", ui.milestonesCanvas);
		selector.perkText = Label("MilestonePerk", ui.milestonesCanvas);

		ui.optionsCanvas = Screen("OptionsCanvas");
		ui.languageMenu = Hidden("LanguageMenu", ui.optionsCanvas);
		ui.languageMenu.AddComponent<LanguageMenu>();
		OptionsController options = ui.optionsCanvas.AddComponent<OptionsController>();
		options.languageMenu = ui.languageMenu;
		options.recordIcon = Obj("RecordIcon", ui.optionsCanvas).AddComponent<Image>();
		options.recordSprite = new Sprite();
		options.stopSprite = new Sprite();
		options.iosOnlyButtons = new[] { Obj("GameCenterButton", ui.optionsCanvas), Obj("RecordButton", ui.optionsCanvas) };
		GameObject soundButton = Obj("SoundButton", ui.optionsCanvas);
		MuteIcon muteIcon = soundButton.AddComponent<MuteIcon>();
		muteIcon.icon = soundButton.AddComponent<Image>();
		muteIcon.soundOnSprite = new Sprite { name = "soundOn" };
		muteIcon.soundOffSprite = new Sprite { name = "soundOff" };
		// SoundController.Mute calls this icon, so it must be set before the first mute.
		sound.muteIcon = muteIcon;

		ui.checkpointCanvas = Screen("CheckpointCanvas");
		CheckpointUI checkpoint = ui.checkpointCanvas.AddComponent<CheckpointUI>();
		// Both start active; CheckpointUI.OnEnable picks one from the purchase flag when the
		// canvas shows.
		checkpoint.locked = Obj("Locked", ui.checkpointCanvas);
		checkpoint.unlocked = Obj("Unlocked", ui.checkpointCanvas);

		ui.howToPlayCanvas = Screen("HowToPlayCanvas");
		ui.loadingIAPCanvas = Hidden("LoadingIAPCanvas");
		ui.gameReloadCanvas = Screen("GameReloadCanvas");
		ui.kosmoTeaserCanvas = Hidden("KosmoTeaserCanvas");
		// GameController.LateUpdate reads every entry, so none may be null; giftPopup is the only
		// one not held by UIController.
		game.overlays = new[] { ui.skinCanvas, ui.milestonesCanvas, ui.optionsCanvas, ui.howToPlayCanvas, ui.pauseCanvas,
			ui.loadingIAPCanvas, ui.checkpointCanvas, ui.kosmoTeaserCanvas, giftPopup };

		// The player stands on a pad at the bottom; PlayerSpawner wakes last, when all it calls is awake.
		Box(Obj("StartPad", null, 0, -0.25f), 5f, 0.5f);
		PlayerSpawner playerSpawner = Obj("PlayerSpawner").AddComponent<PlayerSpawner>();
		// The pad's top is at y 0 (-0.25 + 0.5 / 2), so 0.31 leaves the 0.3-radius character 0.01
		// above it.
		playerSpawner.spawnPosition = Obj("SpawnPosition", playerSpawner.gameObject, 0, 0.31f).transform;
	}

	/// <summary>
	/// Two solid 0.4 by 18 walls at x ±2.8, with inner faces at ±2.6, leave a 5.2-wide shaft,
	/// tagged by the given tag.
	/// </summary>
	static GameObject Wall(string name, float y, string tag) {
		GameObject fragment = Obj(name, null, 0, y);
		fragment.AddComponent<WallFragment>();
		Box(Obj("Left", fragment, -2.8f, 0, tag), 0.4f, 18f);
		Box(Obj("Right", fragment, 2.8f, 0, tag), 0.4f, 18f);
		return fragment;
	}

	/// <summary>
	/// The spawner gets its own list, so changing it leaves the registered array as it is, though
	/// the prefabs are shared.
	/// </summary>
	static List<GameObject> Pool(string name) {
		return new List<GameObject>(sections[name]);
	}
}
