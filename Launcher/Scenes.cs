// The host's scene table: per build index, the start objects the engine would create for the game's scripts
// (names, tags, components and the references between them), and the renderer's visibility messages.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	public const int Splash = 1, GamePlay = 2;
	public static readonly string[] Names = { "", "SplashScene", "GamePlay" };
	// The project's layers (index = layer), as SceneAssembler names them; the engine's own are 0 to 5.
	public static readonly string[] Layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
		"Obstacles", "Road", "Triggers", "Coins", "Powerups", "Player", "CoinTarget", "FacebookGuy", "DailyChallenge", "PhysicsObjects" };

	// The project's layer collision matrix: the first layer of a row meets only the layers after it. Coins meet the runner,
	// the shrimp net's trigger (Ignore Raycast) and net (CoinTarget), and the rival; the net's trigger meets only coins.
	static readonly string[][] MeetsOnly = {
		new[] { "Coins", "Player", "Ignore Raycast", "CoinTarget", "FacebookGuy" },
		new[] { "Ignore Raycast", "Coins" } };

	public static void Install()
	{
		EngineHost.SceneNames = Names;
		LayerMask.SetNames(Layers);
		foreach (string[] row in MeetsOnly)
			for (int layer = 0; layer < 32; layer++)
				Physics.IgnoreLayerCollision(LayerMask.NameToLayer(row[0]), layer, Array.FindIndex(row, 1, n => LayerMask.NameToLayer(n) == layer) < 0);
		// The runner does not meet the net it carries.
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("CoinTarget"));
		EngineHost.CreateSceneObjects = Create;
	}

	public static void Create(int index)
	{
		visible.Clear();
		justLoaded = true;
		if (index == Splash) CreateSplash();
		else if (index == GamePlay) CreateGamePlay();
	}

	static void CreateSplash()
	{
		GameObject ui = Make("SplashUI", null, Vector3.zero, typeof(UIRoot), typeof(UIPanel));
		GameObject title = Make("SplashTitle", ui, Vector3.zero, typeof(UITexture));
		title.GetComponent<UITexture>().alpha = 0f;
		GameObject studio = Make("SplashStudio", ui, Vector3.zero, typeof(UITexture));
		ChangeSplash splash = Make("Splash", null, Vector3.zero).AddComponent<ChangeSplash>();
		splash.splashRunForrestRun = title;
		splash.splashGenera = studio;
		Make("ConfigManager", null, Vector3.zero, typeof(ConfigManager));
	}

	static void CreateGamePlay()
	{
		// The camera stands behind the runner's start; the launcher object is in its view, so it becomes visible.
		GameObject cam = Make("Main Camera", null, new Vector3(4.5f, 4f, -6f), typeof(Camera), typeof(AudioSource), typeof(ManagerInput),
			typeof(SmoothCamera), typeof(SetFieldOfView), typeof(LevelManager), typeof(ForrestModuleGeneratorManager),
			typeof(ForrestSetGeneratorManager), typeof(PowerupCounterManager), typeof(InitialTransition));
		cam.tag = "MainCamera";
		// The track is built 50 m ahead of the runner, beyond what the camera draws.
		cam.GetComponent<Camera>().farClipPlane = 40f;
		GameObject ambient = Make("Ambient", cam, Vector3.zero, typeof(AudioSource), typeof(InitAmbientSoundSceneAssembler));
		cam.GetComponent<LevelManager>().accelerationCurve = new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));

		GameObject init = Make("Init", null, Vector3.zero, typeof(Init));
		init.tag = "Init";
		Make("Confetti", init, Vector3.zero);
		// The shrimp net's trigger: a box over the lanes ahead of the runner, switched on by the net.
		GameObject net = Make("ShrimpNetTrigger", init, Vector3.zero, typeof(ShrimpNetTrigger), typeof(Rigidbody), typeof(BoxCollider));
		net.layer = Array.IndexOf(Layers, "Ignore Raycast");
		net.GetComponent<ShrimpNetTrigger>().offsetZ = 6f;
		net.GetComponent<BoxCollider>().isTrigger = true;
		net.GetComponent<BoxCollider>().size = new Vector3(9f, 4f, 12f);
		net.SetActive(false);
		LoadSceneryAtrezzo atrezzo = init.AddComponent<LoadSceneryAtrezzo>();
		atrezzo.footballAtrezzo = new GameObject[0];
		atrezzo.cameraControlForFootball = Make("FootballCameraControl", init, Vector3.zero);

		InitLauncher launcher = Make("InitLauncher", null, new Vector3(4.5f, 2f, 10f)).AddComponent<InitLauncher>();
		launcher.menuAudioSource = cam.GetComponent<AudioSource>();
		launcher.ambientAudioSource = ambient.GetComponent<AudioSource>();
		launcher.forrestSetGeneratorManager = cam.GetComponent<ForrestSetGeneratorManager>();

		GameObject player = Make("Forrest", null, new Vector3(4.5f, 0f, 0f), typeof(CharacterController), typeof(ForrestControl),
			typeof(ForrestCollisionFilter), typeof(EffectsManager), typeof(CharactersManager), typeof(ItemsManager));
		player.tag = "Player";
		player.layer = Array.IndexOf(Layers, "Player");
		player.GetComponent<CharacterController>().center = new Vector3(0f, 1f, 0f);
		EffectsManager effects = player.GetComponent<EffectsManager>();
		effects.crashEffectParticle = Effect("CrashEffect", player);
		effects.slideSmoke = Effect("SlideSmoke", player);
		effects.landingSmoke = Effect("LandingSmoke", player);
		effects.windUp = Effect("WindUp", player);
		effects.footsteps = Effect("Footsteps", player);
		effects.debrisCars = Effect("DebrisCars", player);
		effects.debrisFences = Effect("DebrisFences", player);
		effects.debrisRocks = Effect("DebrisRocks", player);
		effects.debrisTrees = Effect("DebrisTrees", player);
		effects.debrisVietnamFences = Effect("DebrisVietnamFences", player);
		effects.grassCloud = Effect("GrassCloud", player);
		effects.points50 = Effect("Points50", player);
		effects.carnivalConfetti = Effect("CarnivalConfetti", player);
		effects.forrestCoinPickUpEffect = Make("CoinPickUpEffect", player, Vector3.zero, typeof(ParticleSystem), typeof(Animation)).AddComponent<CoinPickUpEffect>();
		// Prefabs the effects manager copies at its start.
		effects.pickupPowerupEffect = Effect("PowerupEffect", null).AddComponent<PowerupParticle1Effect>();
		effects.pickUpChocolateEffect = Effect("ChocolateEffect", null).AddComponent<PickUpChocolateEffect>();
		GameObject trail = Make("Trail", player, Vector3.zero, typeof(TrailRenderer), typeof(TrailSpeedEffect));
		trail.GetComponent<TrailSpeedEffect>().trailRenderers = new[] { trail.GetComponent<TrailRenderer>() };

		Make("Shadow", null, Vector3.zero, typeof(ShadowBehaviour));

		GameObject score = Make("Score", null, Vector3.zero, typeof(Score));
		score.tag = "Score";

		GameObject sound = Make("Sound", null, Vector3.zero, typeof(AudioSource), typeof(SoundManager));
		sound.tag = "Sound";
		SoundManager soundManager = sound.GetComponent<SoundManager>();
		soundManager.audioMusic = Make("Music", sound, Vector3.zero, typeof(AudioSource)).GetComponent<AudioSource>();
		soundManager.audioFXLooping = Make("FXLooping", sound, Vector3.zero, typeof(AudioSource)).GetComponent<AudioSource>();
		soundManager.audioExtra = Make("Extra", sound, Vector3.zero, typeof(AudioSource)).GetComponent<AudioSource>();

		Make("InterstitialManager", null, Vector3.zero, typeof(InterstitialManager));
		Make("SFNotificationManager", null, Vector3.zero, typeof(SFNotificationManager));
		Make("GPGSManager", null, Vector3.zero, typeof(GPGSManager));
		Make("TrackingUitility", null, Vector3.zero, typeof(TrackingUitility));
	}

	static GameObject Effect(string name, GameObject parent)
	{
		return Make(name, parent, Vector3.zero, typeof(ParticleSystem));
	}

	static GameObject Make(string name, GameObject parent, Vector3 position, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = position;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	// The renderer's part: OnBecameVisible/OnBecameInvisible when an enabled renderer enters or leaves the main camera's view
	// (in front of it, nearer than its far clip).
	static readonly HashSet<Renderer> visible = new HashSet<Renderer>();
	// A scene loaded at the end of a frame is first drawn after its scripts' Start and Update of the next.
	static bool justLoaded;

	public static void UpdateVisibility()
	{
		if (justLoaded) { justLoaded = false; return; }
		Camera cam = Camera.main;
		var now = new HashSet<Renderer>();
		if (cam != null)
			foreach (Renderer r in UnityEngine.Object.FindObjectsOfType<Renderer>())
			{
				Vector3 v = cam.WorldToViewportPoint(r.transform.position);
				if (r.enabled && v.z > 0f && v.z < cam.farClipPlane && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f) now.Add(r);
			}
		foreach (Renderer r in now)
			if (!visible.Contains(r)) r.gameObject.SendMessage("OnBecameVisible", null, SendMessageOptions.DontRequireReceiver);
		foreach (Renderer r in visible)
			if (r && !now.Contains(r)) r.gameObject.SendMessage("OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
		visible.Clear();
		visible.UnionWith(now);
	}
}
