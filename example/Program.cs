/*
 * The start: does the host's part that the Unity editor and player do. Build lays out the one
 * scene in code with the values the inspector would hold and the button wiring; Run takes one
 * typed command, runs frames at the fixed step and returns what the screen would show.
 * Commands: wait S | hold S [X Y] | click NAME | key K | show NAME | menu ITEM | quit
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DestroyIt;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Static host with no instance state. Build creates the whole scene once, and Main and Run then
/// advance it only through Engine.Frame. Status reads GControl.instance and the other static
/// instance fields set in Awake (as GControl's is), so it needs at least one frame after Build.
/// </summary>
public static class Game
{
	/// <summary>Where a press lands when hold names no point: the open field under the menu.</summary>
	static readonly Vector3 field = new Vector3(200, 450, 0);

	public static void Main()
	{
		Build();
		// This first frame runs every Awake and then every Start. GControl.Start builds the
		// level's cake, which the first Status reads for its stage count.
		Engine.Frame();
		Console.WriteLine(Status());
		string line;
		// Input ends at end of stream or at a line that trims to quit. Blank lines are skipped
		// without printing a status.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			if (line.Trim().Length > 0)
				Console.WriteLine(Run(line));
		}
	}

	/// <summary>
	/// The parent is set with worldPositionStays false and the position is assigned afterwards.
	/// Because the position setter converts through the parent, the given position is always a
	/// world position, whatever the parent.
	/// </summary>
	static GameObject Make(string name, Transform parent, Vector3 position, params Type[] types)
	{
		var go = new GameObject(name, types);
		go.transform.SetParent(parent, false);
		go.transform.position = position;
		return go;
	}

	static GameObject Ui(string name, Transform parent, float x, float y, float w, float h, params Type[] types)
	{
		// RectTransform is put first so the GameObject constructor, which checks the type list for
		// it, builds a RectTransform as the transform. The rect is centred on the position: w 160,
		// h 60 gives a rect from (-80, -30) of size 160 x 60, so the pointer counts as over it
		// within 80 across and 30 up or down.
		var go = Make(name, parent, new Vector3(x, y, 0), types.Prepend(typeof(RectTransform)).ToArray());
		((RectTransform)go.transform).rect = new Rect(-w / 2, -h / 2, w, h);
		return go;
	}

	static GameObject Button(string name, Transform parent, float x, float y, float w, float h, Action onClick = null)
	{
		// The Image is the Graphic that EventSystem.IsPointerOverGameObject needs to count the
		// pointer as over this button.
		var go = Ui(name, parent, x, y, w, h, typeof(Image), typeof(Button));
		if (onClick != null)
			go.GetComponent<Button>().onClick.AddListener(onClick);
		return go;
	}

	/// <summary>An element that slides from its beg anchor (where it starts) to its end anchor.</summary>
	static Transpo Slide(GameObject target, Vector3 beg, Vector3 end)
	{
		// The two anchors have no parent, so they stay where they are placed even if the target's
		// parent moves. They are named after the target with Beg and End added.
		var t = new Transpo { target = target.transform, beg = Make(target.name + "Beg", null, beg).transform, end = Make(target.name + "End", null, end).transform };
		target.transform.position = beg;
		return t;
	}

	static GameObject Renderer(string name, Transform parent, Vector3 position, Type type = null)
	{
		// Each renderer gets its own Material named after the object, so Show can report which
		// material a piece carries.
		var go = Make(name, parent, position, type ?? typeof(MeshRenderer));
		go.GetComponent<Renderer>().material = new Material { name = name };
		return go;
	}

	static T[] All<T>(GameObject root, string prefix) where T : Component =>
		root.GetComponentsInChildren<T>().Where(c => c.name.StartsWith(prefix)).ToArray();

	/// <summary>A prefab: kept out of the scene, used only through Instantiate.</summary>
	static GameObject Asset(GameObject go)
	{
		// Every object in the hierarchy leaves Engine.objects, so no frame, physics pass, Find or
		// Show sees the prefab. The objects still exist, and Instantiate adds its copies back to
		// the list.
		foreach (var t in go.GetComponentsInChildren<Transform>())
			Engine.objects.Remove(t.gameObject);
		return go;
	}

	public static void Build()
	{
		// _Blend must be set here: Show reads it with GetFloat, which throws for a name never set.
		RenderSettings.skybox = new Material { name = "Sky" };
		RenderSettings.skybox.SetFloat("_Blend", 1);
		Make("Skybox", null, Vector3.zero, typeof(ResetSkybox));
		// The tag lets Camera.main find this camera.
		Make("Main Camera", null, new Vector3(0, 2, -5), typeof(Camera)).tag = "MainCamera";
		Make("EventSystem", null, Vector3.zero, typeof(EventSystem));
		var ads = Make("Ads", null, Vector3.zero, typeof(GoogleMobileAdsDemoScript));
		Make("CakesCont", null, Vector3.zero, typeof(CakesCont));
		Make("ScreenShoter", null, Vector3.zero, typeof(ScreenShoter));
		var levels = Make("LevelParser", null, Vector3.zero, typeof(LevelParser)).GetComponent<LevelParser>();
		// levels.txt is read from the program's own folder. If it is missing, File.ReadAllText
		// throws and Build stops partway.
		levels.levels = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "levels.txt")));

		// The user interface, in screen units on a 400 x 800 screen.
		var canvas = Ui("Canvas", null, 0, 0, 0, 0).transform;
		var gui = Make("GUISystem", null, Vector3.zero, typeof(GUISystem)).GetComponent<GUISystem>();
		// EaseInOut is a smoothstep from 0 to 1 over one unit of time. For example, Evaluate(0.25)
		// gives 0.0625 × 2.5 = 0.15625, and Evaluate(0.5) gives 0.5.
		gui.curv = AnimationCurve.EaseInOut(0, 0, 1, 1);
		var menu = Ui("Menu", canvas, 0, 0, 0, 0);
		var play = Button("Play", menu.transform, 0, 0, 160, 60);
		var shopButton = Button("ShopButton", menu.transform, 0, 0, 60, 60);
		// Order matters: stf[0], the title, is the element Status tests to report menu.
		gui.stf = new[] {
			Slide(Ui("Title", menu.transform, 0, 0, 300, 100, typeof(Image)), new Vector3(200, 1000, 0), new Vector3(200, 650, 0)),
			Slide(play, new Vector3(-300, 300, 0), new Vector3(200, 300, 0)),
			Slide(shopButton, new Vector3(700, 740, 0), new Vector3(340, 740, 0)) };
		gui.play = play.GetComponent<Button>();
		gui.startShop = shopButton.GetComponent<Button>();
		gui.tap2play = Ui("TapToPlay", menu.transform, 200, 250, 200, 30, typeof(Text)).GetComponent<Text>();
		gui.tap2play.gameObject.SetActive(false);
		gui.fades = new[] { Ui("Hand", menu.transform, 320, 200, 40, 40, typeof(Image)).GetComponent<Image>() };
		gui.mdirs = new[] { Slide(Ui("Cloud", canvas, 0, 0, 60, 30, typeof(Image)), new Vector3(0, 560, 0), new Vector3(0, 560, 0)) };
		gui.mdirs[0].dir = new Vector3(1, 0, 0);
		var end = Ui("EndScreen", canvas, 200, 400, 300, 300, typeof(Image));
		var hint = Ui("Hint", canvas, 200, 600, 300, 40, typeof(Image), typeof(CanvasGroup));
		// At alpha 0, Status prints no hint until something raises it.
		hint.GetComponent<CanvasGroup>().alpha = 0;
		gui.hints = new[] { hint };

		var shopPanel = Ui("ShopPanel", canvas, 200, 400, 380, 600, typeof(Image));
		// Status reports shop only while this panel is active and nearer its end anchor than its
		// start.
		shopPanel.SetActive(false);
		gui.backShop = Button("Back", shopPanel.transform, 60, 140, 80, 40).GetComponent<Button>();
		var gun = Make("Gun", null, Vector3.zero, typeof(FollowMount));
		var upgrades = Make("Upgrades", gun.transform, Vector3.zero);
		var tiers = Ui("Tiers", shopPanel.transform, 200, 400, 0, 0);
		var shop = Make("Shop", null, Vector3.zero, typeof(OneShop)).GetComponent<OneShop>();
		shop.shop = new Shop();
		var names = new[] { new[] { "Cap", "Crown" }, new[] { "Bow", "Star" }, new[] { "Cherry", "Candle" } };
		for (int i = 0; i < 3; i++)
		{
			// A copy of i for each pass. The for loop shares one variable, so lambdas capturing i
			// would all see 3 once the loop ends.
			int tier = i;
			// Tier roots sit at y 520, 400 and 280. Their tabs sit at x 80, 200 and 320.
			var root = Ui("Tier" + i, tiers.transform, 200, 520 - 120 * i, 0, 0);
			Ui("Label", root.transform, 80, 520 - 120 * i, 80, 30, typeof(Text));
			Button("TierTab" + i, shopPanel.transform, 80 + 120 * i, 660, 100, 40, () => shop.ChangeRoot(tier));
			for (int j = 0; j < names[i].Length; j++)
			{
				var icon = Button(names[i][j], root.transform, 180 + 100 * j, 520 - 120 * i, 80, 80);
				// Ui places children in world coordinates, so chose and lock are centred on their
				// icon.
				Ui("chose", icon.transform, icon.transform.position.x, icon.transform.position.y, 90, 90, typeof(Image)).SetActive(false);
				Ui("lock", icon.transform, icon.transform.position.x, icon.transform.position.y, 40, 40, typeof(Image));
				// The hidden object under Upgrades has the same name as the icon. Find still gives
				// the icon, because it is active and was made first.
				Make(names[i][j], upgrades.transform, Vector3.zero).SetActive(false);
				shop.shop.items.Add(new Item { cost = 500, tier = i, itemName = names[i][j], prefName = names[i][j] });
			}
		}
		// Cap, the first item, starts bought and equipped, so the equipped lookup in Status has an
		// item to name.
		shop.shop.items[0].buyed = shop.shop.items[0].equipped = 1;
		shop.iconRoot = tiers.transform.GetChild(0);
		shop.upgrades = upgrades.transform;
		shop.view = shopPanel;
		shop.swap = new Color(1, 0.8f, 0.2f);
		Button("Upgrade", shopPanel.transform, 300, 140, 120, 40, shop.Upgrade);
		shopButton.GetComponent<Button>().onClick.AddListener(shop.Show);
		gui.backShop.onClick.AddListener(shop.Close);

		var sound = Make("SoundControl", null, Vector3.zero, typeof(SoundControl)).GetComponent<SoundControl>();
		var soundButton = Button("Sound", canvas, 40, 740, 60, 60);
		sound.sound = soundButton.GetComponent<Button>();
		sound.shop = gui.startShop;
		sound.tapPlay = gui.play;
		sound.yesSound = Make("SoundOn", soundButton.transform, Vector3.zero);
		sound.noSound = Make("SoundOff", soundButton.transform, Vector3.zero);
		sound.musicSource = Make("Music", null, Vector3.zero, typeof(AudioSource)).GetComponent<AudioSource>();
		sound.tap = new AudioClip { name = "tap" };
		var icons = Ui("LevelIcons", canvas, 0, 0, 0, 0);
		shop.toHide = new[] { soundButton, icons };

		var g = Make("GControl", null, Vector3.zero, typeof(GControl)).GetComponent<GControl>();
		g.shot = new AudioClip { name = "shot" };
		g.pickBerry = new AudioClip { name = "pickBerry" };
		g.music = new AudioClip { name = "music" };
		g.curMat = new Material { name = "Cream" };
		// Four materials. GetRandomMat draws Random.Range(0, 4), that is 0 to 3, one for each
		// level set up.
		g.mats = new[] { "Red", "Green", "Blue", "Pink" }.Select(n => new Material { name = n }).ToArray();
		g.berText = Ui("Berries", canvas, 360, 680, 80, 30, typeof(Text)).GetComponent<Text>();
		g.progress = Ui("Progress", canvas, 200, 780, 200, 10, typeof(Image)).GetComponent<Image>();
		g.dailyObj = Ui("Daily", canvas, 200, 400, 300, 300, typeof(Image));
		g.dailyObj.SetActive(false);
		g.addObj = Ui("Ad", canvas, 200, 20, 400, 40, typeof(Image));
		// The Next button sits on the end screen and calls GControl.NextLevel, which slides the
		// end screen out and sets up the saved level.
		Button("Next", end.transform, 200, 300, 120, 50, g.NextLevel);
		// Panels are laid out where they slide to, then moved to where they start.
		gui.endo = new[] { Slide(end, new Vector3(200, -400, 0), new Vector3(200, 400, 0)) };
		gui.shop = Slide(shopPanel, new Vector3(200, -500, 0), new Vector3(200, 400, 0));
		// Five icons, Level1 to Level5, at x 120 to 440. At level 7, SetupLevel's row start is
		// (7-1)/5*5+1 = 6, so the icons stand for levels 6 to 10: the first is marked 2, the
		// second 1 and the rest 0.
		g.levelIcons = Enumerable.Range(1, 5).Select(i =>
		{
			var icon = Ui("Level" + i, icons.transform, 40 + 80 * i, 720, 60, 20, typeof(OneLevel));
			// The states are made in the order Locked, Current, Done. SetupLevel passes 0 for a
			// later level, 1 for the current one and 2 for an earlier one.
			icon.GetComponent<OneLevel>().states = new[] { "Locked", "Current", "Done" }.Select(s => Make(s, icon.transform, Vector3.zero)).ToArray();
			return icon.GetComponent<OneLevel>();
		}).ToArray();

		var loading = Ui("Loading", canvas, 200, 400, 400, 800, typeof(Image), typeof(Loading)).GetComponent<Loading>();
		loading.filo = Ui("Bar", loading.transform, 200, 300, 300, 20, typeof(Image)).GetComponent<Image>();
		// Status prints this fill while the loading object itself is active.
		loading.filo.fillAmount = 0;
		loading.hides = new[] { Ui("Spinner", canvas, 200, 200, 50, 50, typeof(Rotatom)) };
		g.loading = loading.gameObject;

		// The world: the gun shoots along z at the cake, past a berry and an enemy.
		var mount = Make("GunMount", null, new Vector3(0, 0, -1));
		gun.GetComponent<FollowMount>().mount = mount.transform;
		gun.GetComponent<FollowMount>().dltTrans = 0.5f;
		var player = Make("Player", null, Vector3.zero, typeof(PControl)).GetComponent<PControl>();
		player.gunPoint = Make("GunPoint", null, Vector3.zero).transform;
		player.gun = gun.GetComponent<FollowMount>();
		player.particle = Make("ShotParticle", null, Vector3.zero);
		player.particle.SetActive(false);
		player.uiBegin = menu;
		player.nos = new[] { (RectTransform)play.transform, (RectTransform)shopButton.transform };
		player.audo = new[] { (RectTransform)soundButton.transform };
		// The projectile is a trigger with a kinematic rigidbody. A trigger contact needs a
		// rigidbody on one side, and berry, enemy and cake have none of their own. Move starts
		// disabled on the prefab.
		var projectile = Renderer("Projectile", null, Vector3.zero);
		projectile.tag = "Projectile";
		projectile.AddComponent<Move>().enabled = false;
		projectile.AddComponent<BoxCollider>().isTrigger = true;
		projectile.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 1);
		projectile.AddComponent<Rigidbody>().isKinematic = true;
		player.projectile = Asset(projectile);

		var berry = Renderer("Berry", null, new Vector3(0, 0, 4));
		berry.AddComponent<OneBerry>();
		var enemy = Make("Enemy", null, new Vector3(0, 0, 7), typeof(OneEnemy));
		foreach (var target in new[] { berry, enemy })
			Make("Trigger", target.transform, target.transform.position, typeof(BoxCollider), typeof(Trigo)).GetComponent<BoxCollider>().isTrigger = true;
		for (int i = 0; i < 3; i++)
			Renderer("Piece" + i, enemy.transform, new Vector3(i - 1, 0, 7));
		g.cakePrefab = Asset(Cake());

		// A shock wall that moves into a loose body, chip-away debris and a destructible crate.
		var wall = Make("ShockWall", null, new Vector3(10, 0, 0), typeof(BoxCollider), typeof(ShockWall), typeof(Move));
		wall.GetComponent<BoxCollider>().isTrigger = true;
		wall.GetComponent<BoxCollider>().size = new Vector3(4, 2, 1);
		wall.GetComponent<ShockWall>().origin = new Vector3(10, 0, 0);
		wall.GetComponent<Move>().spd = 2;
		// The non-kinematic body starts at zero velocity, so it moves only once something changes
		// its velocity.
		Make("Loose", null, new Vector3(8.5f, 0, 3), typeof(BoxCollider), typeof(Rigidbody));
		var debris = Make("Debris", null, new Vector3(10, 0, 3), typeof(Rigidbody));
		// The chips take this kinematic rigidbody as their attachedRigidbody through
		// GetComponentInParent, so they can make trigger contacts. They sit at x 9.5, 10 and 10.5.
		debris.GetComponent<Rigidbody>().isKinematic = true;
		for (int i = 0; i < 3; i++)
			Make("Chip" + i, debris.transform, new Vector3(9.5f + 0.5f * i, 0, 3), typeof(BoxCollider), typeof(ChipAwayDebris));
		Make("Crate", null, new Vector3(11.5f, 0, 3), typeof(BoxCollider), typeof(Rigidbody), typeof(Destructible)).GetComponent<Rigidbody>().isKinematic = true;
	}

	/// <summary>
	/// The cake: child 0 is its trigger, children 1 to 5 the stages, then the stands for 2 to 5
	/// stages (a base and two decorations each), the models, the blockers and the particles.
	/// </summary>
	static GameObject Cake()
	{
		var cake = Make("Cake", null, new Vector3(0, 5, 12), typeof(OneCake), typeof(Fado));
		var c = cake.GetComponent<OneCake>();
		// The trigger is made first so that it is child 0. Its 3 x 3 x 3 box spans y 3.5 to 6.5
		// and z 10.5 to 13.5 around the cake.
		var trigger = Make("Trigger", cake.transform, cake.transform.position, typeof(BoxCollider), typeof(Trigo)).GetComponent<BoxCollider>();
		trigger.isTrigger = true;
		trigger.size = new Vector3(3, 3, 3);
		for (int i = 1; i <= 5; i++)
		{
			var stage = Make("Stage" + i, cake.transform, cake.transform.position);
			Renderer("Layer", stage.transform, Vector3.zero);
			Renderer("Cream", stage.transform, Vector3.zero);
		}
		// Range(2, 4) gives Stand2 to Stand5. Each stand shows only its Base, and all stands start
		// hidden.
		c.podstavka = Enumerable.Range(2, 4).Select(n =>
		{
			var stand = Renderer("Stand" + n, cake.transform, cake.transform.position);
			foreach (var part in new[] { "Base", "Deco1", "Deco2" })
				Renderer(part, stand.transform, stand.transform.position).SetActive(part == "Base");
			stand.SetActive(false);
			return stand;
		}).ToArray();
		c.cake = Enumerable.Range(0, 6).Select(n =>
		{
			var model = Make("Model" + n, cake.transform, cake.transform.position, typeof(Rotato));
			// Even models get a MeshRenderer and odd ones a SkinnedMeshRenderer, each with two
			// empty material slots.
			var body = Renderer("Body", model.transform, model.transform.position, n % 2 == 0 ? typeof(MeshRenderer) : typeof(SkinnedMeshRenderer));
			body.GetComponent<Renderer>().materials = new Material[2];
			model.SetActive(false);
			return model;
		}).ToArray();
		c.colliders = Enumerable.Range(0, 5).Select(n => Make("Blocker" + n, cake.transform, Vector3.zero)).ToArray();
		foreach (var b in c.colliders)
			b.SetActive(false);
		c.ino = Make("Done", cake.transform, Vector3.zero);
		c.ino.SetActive(false);
		// One hit and one fill particle system for each of the five stages.
		c.hits = Enumerable.Range(1, 5).Select(n => Make("Hit" + n, cake.transform, Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>()).ToArray();
		c.fills = Enumerable.Range(1, 5).Select(n => Make("Fill" + n, cake.transform, Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>()).ToArray();
		c.scales = new[] { 1, 0.9f, 0.8f, 0.7f };
		c.swapCakeMats = new[] { "Vanilla", "Chocolate", "Berry" }.Select(n => new Material { name = n }).ToArray();
		return cake;
	}

	static void Frames(float seconds)
	{
		// The frame count is seconds / 0.02, rounded: wait 1 runs 50 frames, and the default hold
		// of 0.2 runs 10. Zero or a negative time runs none.
		for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
			Engine.Frame();
	}

	/// <summary>
	/// Only objects active in the hierarchy count. With duplicate names, the one made first wins.
	/// </summary>
	static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

	/// <summary>Runs one typed command and returns what the screen shows after it.</summary>
	public static string Run(string line)
	{
		var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// A missing or unparsable argument gives the default.
		float Arg(int i, float def) => w.Length > i && float.TryParse(w[i], out var v) ? v : def;
		switch (w[0])
		{
			case "wait":
				Frames(Arg(1, 1));
				break;
			case "hold":
				// Without a point, the press lands on the field at (200, 450).
				Input.mousePosition = new Vector3(Arg(2, field.x), Arg(3, field.y), 0);
				Input.held = true;
				Frames(Arg(1, 0.2f));
				Input.held = false;
				// One more frame after release, so GetMouseButtonUp is true: the flag from the
				// last held frame is still set.
				Engine.Frame();
				break;
			case "click" when w.Length > 1:
				var button = Find(w[1])?.GetComponent<Button>();
				if (button == null)
					return "no button named " + w[1] + " on the screen";
				// The press lands on the button, as the EventSystem sees it, and the click fires
				// on release.
				Input.mousePosition = button.transform.position;
				Input.held = true;
				Engine.Frame();
				Input.held = false;
				// Listeners run between frames, in the order they were added. The next frame then
				// sees the release of the press.
				button.onClick.Invoke();
				Engine.Frame();
				break;
			case "key" when w.Length > 1:
				// Frame clears keys when it ends, so GetKeyDown is true for this one frame only.
				Input.keys.Add(w[1]);
				Engine.Frame();
				break;
			case "show" when w.Length > 1:
				return Show(w[1]);
			case "menu" when w.Length > 1:
				// GetMethods returns only public methods. Every component in the scene with a
				// matching item runs, and no frame follows, so Status shows the change at once.
				var items = Engine.objects.SelectMany(o => o.GetComponents<Component>()).SelectMany(c => c.GetType().GetMethods()
					.Where(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == w[1]).Select(m => (c, m))).ToList();
				if (items.Count == 0)
					return "no menu item " + w[1];
				items.ForEach(i => i.m.Invoke(i.c, null));
				break;
			default:
				return "unknown command: " + line.Trim();
		}
		return Status();
	}

	static string Show(string name)
	{
		// Unlike Find, this lookup also finds hidden objects, so Show can report them as hidden.
		var go = Engine.objects.FirstOrDefault(o => o.name == name);
		if (name == "Skybox")
			return "skybox _Blend " + RenderSettings.skybox.GetFloat("_Blend") + ", components: " + string.Join(", ", go.GetComponents<Component>().Select(c => c.GetType().Name));
		if (go == null)
			return "no object named " + name;
		var rb = go.GetComponent<Rigidbody>();
		var mat = go.GetComponent<Renderer>()?.material;
		// The alpha comes from the first material. lossyScale includes every parent's scale.
		return $"{name}: {(go.activeInHierarchy ? "shown" : "hidden")} at {go.transform.position} scale {go.transform.lossyScale}"
			+ (rb != null ? $" velocity {rb.velocity}" : "") + (mat != null ? $" material {mat.name} alpha {mat.color.a:0.00}" : "");
	}

	/// <summary>
	/// An element counts as slid in when it is nearer its end than its start. The title (start y
	/// 1000, end y 650) counts at y 800 but not at y 825, where both distances are 175.
	/// </summary>
	static bool Up(Transpo t) => Vector3.Distance(t.target.position, t.end.position) < Vector3.Distance(t.target.position, t.beg.position);

	public static string Status()
	{
		var gui = GUISystem.instance;
		var g = GControl.instance;
		var parts = new List<string>();
		// activeSelf is checked, not activeInHierarchy.
		if (g.loading.activeSelf)
			parts.Add($"loading {g.loading.GetComponent<Loading>().filo.fillAmount:0.00}");
		if (Up(gui.stf[0]))
			parts.Add("menu");
		if (gui.tap2play.gameObject.activeSelf)
			parts.Add("tap to play");
		if (OneShop.instance.view.activeSelf && Up(gui.shop))
			parts.Add("shop");
		if (Up(gui.endo[0]))
			parts.Add("end screen");
		float hint = gui.hints[0].GetComponent<CanvasGroup>().alpha;
		if (hint > 0)
			parts.Add($"hint {hint:0.00}");
		parts.Add($"level {g.level} stage {g.stage}/{g.curCake.pieces} progress {g.progress.fillAmount:0.00}");
		parts.Add("berries " + GControl.berCount);
		parts.Add("volume " + SoundControl.instance.volume);
		// With no item equipped, Find gives null and the line reads just item.
		parts.Add("item " + OneShop.instance.shop.items.Find(x => x.equipped == 1)?.itemName);
		parts.Add(GoogleMobileAdsDemoScript.instance.bannerShown ? "ad banner" : "no ad banner");
		return string.Join(" | ", parts);
	}
}
