// The start: does the engine's part for the game's scripts. It builds scene 0 (the menu) and
// scene 1 (a mission) in code, as the engine's scene files would, runs frames and takes clicks,
// waits and collisions from standard input, one command a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

/// <summary>
/// Program plays the engine's part for the game's scripts. Start registers both scene builders and
/// loads the menu. Main then passes each line of standard input to Command. The tests skip Main and
/// call Start and Command directly, so anything Main does is not part of their runs.
/// </summary>
public static class Program
{
	/// <summary>
	/// One frame at 60 frames a second. "wait S" runs round(S*60) frames of this length: "wait
	/// 0.25" runs 15 frames and "wait 0.1" runs 6. A wait below half a frame, such as 0.005, rounds
	/// to 0 and runs no frame at all.
	/// </summary>
	const float Step = 1f / 60;

	public static void Main()
	{
		Start();
		string line;
		// Engine.Quitted is set by Application.Quit and is checked before each read, so no line
		// after a quit is read. The loop also stops when ReadLine returns null at the end of
		// input.
		while (!Engine.Quitted && (line = Console.ReadLine()) != null)
		{
			Command(line);
		}
	}

	/// <summary>Registers the two scenes and loads the menu.</summary>
	public static void Start()
	{
		// Both builders must be registered before Load, because Load looks its builder up by index
		// and an unregistered index throws. Calling Start again re-registers the same builders and
		// rebuilds the menu from scratch. PlayerPrefs survive the rebuild, and the tests rely on
		// that.
		Engine.Register(0, Menu);
		Engine.Register(1, Mission);
		Engine.Load(0);
	}

	/// <summary>One line: "Object Method [arg]", "wait S", "collide A B" or "show".</summary>
	public static void Command(string line)
	{
		// RemoveEmptyEntries keeps doubled spaces from making empty words. A blank line gives zero
		// words and is ignored silently.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		// Parsing with the invariant culture reads "0.1" the same on every locale. A "wait" whose
		// argument does not parse has two words, so it falls through to the object-method branch
		// and prints "No object named wait".
		if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
		{
			// Each frame gets the same unscaled step. While Time.timeScale is 0, deltaTime is 0,
			// so Update still runs but Invoke timers, coroutines and tweens do not advance.
			for (int i = (int)Math.Round(seconds * 60); i > 0; i--)
			{
				Engine.Frame(Step);
			}
		}
		else if (words[0] == "show" && words.Length == 1)
		{
			// Only root objects are passed in, and Show walks their children. Roots print in the
			// order Engine.Scene holds them, which is creation order. Prefabs made by Car are not
			// in the scene and never print.
			foreach (GameObject go in Engine.Scene.Where(go => go.transform.parent == null))
			{
				Show(go.transform, "");
			}
			Console.WriteLine("timeScale " + Time.timeScale);
			// Engine.Saves reads a SortedDictionary with ordinal order, so the keys print in a
			// fixed order. That lets a test compare the whole line as one string.
			Console.WriteLine("saves " + string.Join(" ", Engine.Saves.Select(save => save.Key + "=" + save.Value)));
		}
		else if (words[0] == "collide" && words.Length == 3)
		{
			// Both names are looked up before the null check, so two missing names print two
			// messages.
			GameObject a = Named(words[1]), b = Named(words[2]);
			if (a != null && b != null)
			{
				// The contact is reported to both bodies, each receiving a Collision that names
				// the other. With CollisionManager, each car loses the other car's Damage. Three
				// rams by a bus (Damage 34) on an enemy take it from 100 to -2, which is clamped
				// to 0 and counted once. The same three rams cost the bus 3*5 = 15.
				a.SendMessage("OnCollisionEnter", new Collision(b));
				b.SendMessage("OnCollisionEnter", new Collision(a));
			}
		}
		else if (words.Length == 2 || words.Length == 3)
		{
			GameObject target = Named(words[0]);
			// Objects that are hidden themselves or under a hidden parent refuse messages, like UI
			// that is off screen.
			if (target != null && !target.activeInHierarchy)
			{
				Console.WriteLine(target.name + " is not on screen");
			}
			else if (target != null)
			{
				// The third word is first looked up as a scene object, so "Menu DisableGameObject
				// Settings" passes the Settings GameObject. Only when no object has that name is
				// the raw string passed, as in "Missions OnClickPlayMission 2". The ?: covers the
				// whole ?? expression, so two-word commands pass null.
				target.SendMessage(words[1], words.Length == 3 ? (object)Find(words[2]) ?? words[2] : null);
			}
		}
		else
		{
			// This branch is reached by one word, four or more words, "show" with an argument, or
			// "collide" without exactly two names.
			Console.WriteLine("Unknown command: " + line);
		}
	}

	/// <summary>The scene object of that name; "Name#2" is the second of that name.</summary>
	public static GameObject Find(string name)
	{
		string[] parts = name.Split('#');
		// nth stays 1 when there is no '#', when the part after it is not an integer, or when
		// there is more than one '#'. A 0 or a negative number skips nothing and gives the first
		// match. "Enemy0(Clone)#2" gives the second clone, and a count past the last match gives
		// null.
		int nth = parts.Length == 2 && int.TryParse(parts[1], out int n) ? n : 1;
		return Engine.Scene.Where(go => go.name == parts[0]).Skip(nth - 1).FirstOrDefault();
	}

	/// <summary>
	/// Named adds a printed message to Find for typed commands; Find itself stays silent so the
	/// tests can use it.
	/// </summary>
	static GameObject Named(string name)
	{
		GameObject go = Find(name);
		if (go == null)
		{
			Console.WriteLine("No object named " + name);
		}
		return go;
	}

	static void Show(Transform transform, string indent)
	{
		GameObject go = transform.gameObject;
		// Returning here also skips the whole subtree, so the children of a hidden object are
		// never printed.
		if (!go.activeSelf)
		{
			return;
		}
		string line = indent + go.name;
		if (go.GetComponent<Text>() is Text text)
		{
			line += " \"" + text.text + "\"";
		}
		if (go.GetComponent<Image>() is Image image)
		{
			// The fill prints with two decimals, for example 0.4 as "0.40".
			line += " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
		}
		if (go.GetComponent<Slider>() is Slider slider)
		{
			line += " value " + slider.value.ToString(CultureInfo.InvariantCulture);
		}
		// This pattern matches only a Button that exists and is disabled; missing and enabled
		// buttons add nothing.
		if (go.GetComponent<Button>() is Button { enabled: false })
		{
			line += " off";
		}
		Console.WriteLine(line);
		for (int i = 0; i < transform.childCount; i++)
		{
			Show(transform.GetChild(i), indent + "  ");
		}
	}

	/// <summary>
	/// The parent is set before SetActive so that activeInHierarchy sees it. Scenes are built while
	/// Engine is in its building state, where Enable does nothing. Load then runs OnEnable once for
	/// each active root after the builder returns.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent?.transform;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Add makes a new active object holding a single component, with that component's default
	/// field values.
	/// </summary>
	static T Add<T>(string name, GameObject parent = null) where T : Component, new()
	{
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>Scene 0: the main menu, settings, the bus showroom and mission select.</summary>
	static void Menu()
	{
		// BlackScreen is the only object built with both a RectTransform and an Image, which is
		// the pair LeanTween.alpha reads. The RectTransform replaces the plain Transform that the
		// object started with.
		GameObject black = Obj("BlackScreen");
		black.AddComponent<RectTransform>();
		black.AddComponent<Image>();
		GameObject spinner = Obj("Spinner", null, false);
		GameObject loading = Obj("Loading", null, false);
		GameObject main = Obj("MainMenu");
		GameObject settings = Obj("Settings", null, false);
		GameObject showroom = Obj("Showroom", null, false);
		GameObject missions = Obj("Missions", null, false);

		GameObject menu = Obj("Menu");
		MainUtill util = menu.AddComponent<MainUtill>();
		util.AS = menu.AddComponent<AudioSource>();
		// AudioSource.Play prints the clip's name, which is how the tests find "Play Click" and
		// "Play Buy".
		util.ACC = new[] { new AudioClip { name = "Click" }, new AudioClip { name = "Buy" } };
		util.animatedLoading = spinner;
		util.VehicalSelection = showroom;
		util.mainmenu = main;
		util.shopobj = Obj("Shop", null, false);
		util.BlackScreen = black;
		util.Setting = settings;
		util.Exit = Obj("Exit", null, false);
		util.AllVehcialsADD = Obj("BusesAd", null, false);
		util.ALLLevelsADD = Obj("MissionsAd", null, false);

		PanalController panel = main.AddComponent<PanalController>();
		panel.Current = main;
		panel.Next = showroom;
		panel.BlackScreen = black;
		panel.animatedLoading = spinner;

		setting options = settings.AddComponent<setting>();
		// These five objects are active children of the inactive Settings panel, so they stay off
		// screen until Settings is shown.
		options.SoundOn = Obj("SoundOn", settings);
		options.SoundOf = Obj("SoundOff", settings);
		options.UITick = Obj("TouchTick", settings);
		options.SteeringTick = Obj("WheelTick", settings);
		options.TiltTick = Obj("TiltTick", settings);

		VehicalSelection buses = showroom.AddComponent<VehicalSelection>();
		buses.Current = showroom;
		buses.Next = missions;
		buses.Back = main;
		buses.BlackScreen = black;
		buses.animatedLoading = spinner;
		buses.insufficent = Obj("Insufficient", showroom, false);
		// There are eight bus models, of which only Bus0 starts visible.
		buses.Busues = Enumerable.Range(0, 8).Select(i => Obj("Bus" + i, showroom, i == 0)).ToArray();
		// The five arrays below are parallel and indexed by bus. Bus1 has speed 0.4, acceleration
		// 0.3, handling 0.45, power 0.35 and price 500, which are the values a test checks.
		buses.SpeedArr = new[] { 0.3f, 0.4f, 0.45f, 0.55f, 0.6f, 0.7f, 0.8f, 0.9f };
		buses.ACCArr = new[] { 0.2f, 0.3f, 0.4f, 0.5f, 0.55f, 0.65f, 0.75f, 0.85f };
		buses.HandArr = new[] { 0.5f, 0.45f, 0.55f, 0.5f, 0.6f, 0.65f, 0.7f, 0.8f };
		buses.PowerArr = new[] { 0.25f, 0.35f, 0.45f, 0.6f, 0.65f, 0.75f, 0.85f, 0.95f };
		buses.VehicalPrices = new[] { 0, 500, 1000, 1500, 2000, 3000, 4000, 5000 };
		buses.userCoin = Add<Text>("Coins", showroom);
		buses.priceTxt = Add<Text>("Price", showroom);
		buses.Speed = Add<Image>("Speed", showroom);
		buses.Acceleration = Add<Image>("Acceleration", showroom);
		buses.Hand = Add<Image>("Handling", showroom);
		buses.Power = Add<Image>("Power", showroom);
		buses.Lock = Obj("Lock", showroom, false);
		buses.UnlockBtn = Obj("Unlock", showroom, false);

		LevelSelection levels = missions.AddComponent<LevelSelection>();
		levels.Current = missions;
		levels.Back = showroom;
		levels.BlackScreen = black;
		levels.loading = loading;
		levels.animatedLoading = spinner;
		levels.userCoin = Add<Text>("Balance", missions);
		levels.Panel1 = Obj("Panel1", missions);
		levels.Panel2 = Obj("Panel2", missions, false);
		// Buttons 0 to 9 sit on Panel1 and buttons 10 to 19 on the hidden Panel2. Each button gets
		// child 0, "Number", showing i+1, and child 1, "Locked". A test reads the lock as
		// GetChild(1).
		levels.Buttons = Enumerable.Range(0, 20).Select(i =>
		{
			GameObject button = Obj("Mission" + i, i < 10 ? levels.Panel1 : levels.Panel2);
			button.AddComponent<Button>();
			Add<Text>("Number", button).text = (i + 1).ToString();
			Obj("Locked", button);
			return button;
		}).ToArray();
	}

	/// <summary>Scene 1: the mission saved under "MS", with the bus saved under "VS".</summary>
	static void Mission()
	{
		GamePlayController game = Obj("Game").AddComponent<GamePlayController>();
		// The prefabs hold different Damage values. A player bus (Damage 34) wrecks a 100-health
		// enemy in three rams. An enemy (Damage 5) needs twenty rams to bring a bus from 100 to
		// exactly 0.
		game.carsObj = Enumerable.Range(0, 8).Select(i => Car("Bus" + i, false, 34)).ToArray();
		game.carsAiObj = Enumerable.Range(0, 7).Select(i => Car("Enemy" + i, true, 5)).ToArray();
		game.PlayerStartingRef = Obj("PlayerStart").transform;
		game.AiStartingRef = Enumerable.Range(0, 6).Select(i => Obj("EnemyStart" + i).transform).ToArray();
		game.carsAiCameraRef = Enumerable.Range(0, 6).Select(i => Obj("EnemyCamPoint" + i)).ToArray();
		game.PlayerCameraRef = Obj("PlayerCamPoint");
		game.AiCars = new GameObject[6];
		// These arrays are indexed by mission number. Mission 1 gets 120 seconds and 2 enemies.
		game.missionTime = new float[] { 90, 120, 120, 150, 150, 180, 210, 180, 210, 240, 240, 225, 225, 210, 210, 195, 195, 180, 180, 165 };
		game.missionTotalEnemies = new[] { 1, 2, 3, 4, 4, 5, 6, 5, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6 };
		// One enemy gives the singular objective. Otherwise it reads "Ram all n enemy buses to
		// pieces", so mission 2, with 3 enemies, shows "Ram all 3 enemy buses to pieces".
		game.missionObjectives = game.missionTotalEnemies.Select(n => n == 1 ? "Ram the enemy bus to pieces" : "Ram all " + n + " enemy buses to pieces").ToArray();
		game.playerHealth = Add<Slider>("Health");
		// maxValue must be set before value, because Slider clamps value into minValue..maxValue.
		// With the default maximum of 1, setting 100 first would leave the value at 1.
		game.playerHealth.maxValue = 100;
		game.playerHealth.value = 100;
		game.fillImage = Add<Image>("Nos");
		game.gameTimeText = Add<Text>("Time");
		game.objectTxt = Add<Text>("Objective");
		game.pausePanal = Obj("Pause", null, false);
		game.completePanal = Obj("Complete", null, false);
		game.failPanal = Obj("Fail", null, false);
		game.loading = Obj("Loading", null, false);
		game.objPanal = Obj("Objectives", null, false);
		game.cameraIntro = Obj("IntroCam");
		game.smoothFollowCam = Add<SmoothFollow>("FollowCam");
		// Add always makes an active object, so the follow camera is switched off afterwards.
		// IntroCam stays active.
		game.smoothFollowCam.gameObject.SetActive(false);
		game.MiniMap = Add<MapCanvasController>("MiniMap");
		game.MapCamera = Add<FollowTarget>("MapCam");
	}

	/// <summary>A car prefab: out of the running scene until Instantiate copies it in.</summary>
	static GameObject Car(string name, bool enemy, float damage)
	{
		GameObject car = new GameObject(name);
		// The GameObject constructor adds every new object to the scene, so removing it here turns
		// the car into a prefab. Find, Frame, Show and Enable all skip it. Each Instantiate copy
		// gets its own CollisionManager through MemberwiseClone, starting at the prefab's Health
		// of 100 and carrying its Damage.
		Engine.Scene.Remove(car);
		car.AddComponent<RCC_CarControllerV3>();
		CollisionManager health = car.AddComponent<CollisionManager>();
		health.Enemy = enemy;
		health.Damage = damage;
		return car;
	}
}
