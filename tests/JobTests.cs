/*
 * One test a job from ../shared/JOBS.md, run through the example start as a player would: each test
 * builds the scene afresh with its own PlayerPrefs file and types commands into Game.Run.
 */
using System;
using System.IO;
using System.Linq;
using DestroyIt;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shared base for the test classes. xUnit builds a new instance for every test, so the constructor
/// runs once before each test and Dispose runs once after it.
/// </summary>
public class Scene : IDisposable
{
	/// <summary>
	/// Each instance gets its own temporary path, so tests never share saved data.
	/// </summary>
	readonly string prefs = Path.GetTempFileName();
	/// <summary>
	/// Collects everything written to Console during the test. Printed reads it back.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	public Scene()
	{
		// GetTempFileName creates an empty file. Deleting it leaves the path naming no file until
		// something writes there.
		File.Delete(prefs);
		// Set before the first Start, so building the scene already uses this test's file.
		PlayerPrefs.path = prefs;
		// Redirected before Start, so messages printed while building are captured too; the sound
		// test looks for the music line printed here.
		Console.SetOut(output);
		// A fixed seed makes the random choices made during the build repeat on every run.
		UnityEngine.Random.InitState(1);
		Start();
	}

	/// <summary>A new start of the game over the same saved data.</summary>
	protected void Start()
	{
		// Dropping the old objects means Find and Projectile see only the rebuilt scene. The prefs
		// path is left alone, so saved values carry over to tests that call Start again.
		Engine.objects.Clear();
		// Releases a hold that an earlier part of the test may have left pressed.
		Input.held = false;
		Game.Build();
		// Runs one frame right after building, before any command is issued.
		Engine.Frame();
	}

	/// <summary>
	/// Holds all output since the constructor, including output from earlier Starts in the same
	/// test.
	/// </summary>
	protected string Printed() => output.ToString();
	protected static string Run(string command) => Game.Run(command);
	/// <summary>
	/// Returns the first object with exactly this name, or null. Tests use null to check that an
	/// object was destroyed.
	/// </summary>
	protected static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);
	/// <summary>
	/// Matches by name prefix, so any projectile counts. Null means no shot exists.
	/// </summary>
	protected static GameObject Projectile() => Engine.objects.FirstOrDefault(o => o.name.StartsWith("Projectile"));
	protected static GControl G => GControl.instance;

	/// <summary>
	/// Advances the engine directly, without going through Game.Run.
	/// </summary>
	protected static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame();
	}

	/// <summary>
	/// File.Delete does not throw when the file is absent, so tests that never saved anything also
	/// clean up.
	/// </summary>
	public void Dispose() => File.Delete(prefs);
}

public class JobTests : Scene
{
	[Fact]
	public void LoadingBlocksShotsThenHides()
	{
		// A hold during loading is answered with the loading text and leaves no projectile.
		Assert.StartsWith("loading", Run("hold 0.3"));
		Assert.Null(Projectile());
		// One second later the loading text is gone and the Spinner object is inactive.
		Assert.DoesNotContain("loading", Run("wait 1"));
		Assert.False(Find("Spinner").activeSelf);
	}

	/// <summary>
	/// Runs once per command: clicking Play and a short hold must both leave the title.
	/// </summary>
	[Theory]
	[InlineData("click Play")]
	[InlineData("hold 0.1")]
	public void TitleSlidesInAndOut(string command)
	{
		// Two seconds in, the output reports the menu with its tap prompt.
		Assert.StartsWith("menu | tap to play", Run("wait 2"));
		Run(command);
		Assert.DoesNotContain("menu", Run("wait 1.5"));
		Assert.False(Find("TapToPlay").activeSelf);
	}

	[Fact]
	public void ShopOpensAndCloses()
	{
		Run("wait 2");
		// The shop reports no banner right away, and Ad, Sound and LevelIcons are all inactive.
		var open = Run("click ShopButton");
		Assert.Contains("no ad banner", open);
		Assert.False(Find("Ad").activeSelf || Find("Sound").activeSelf || Find("LevelIcons").activeSelf);
		Assert.Contains("shop", Run("wait 2"));
		// A hold while the shop is open must not fire.
		Run("hold 0.3");
		Assert.Null(Projectile());
		Run("click Back");
		// After Back and two seconds, the menu returns with the banner at the end of the line and
		// Ad and Sound shown again.
		var back = Run("wait 2");
		Assert.StartsWith("menu", back);
		Assert.EndsWith("| ad banner", back);
		Assert.True(Find("Ad").activeSelf && Find("Sound").activeSelf);
	}

	[Fact]
	public void EquippedItemIsSavedAndReloaded()
	{
		Run("wait 2");
		Run("click ShopButton");
		// Clicking Bow gives its tile the shop's swap colour while Cap keeps white, and only Bow's
		// upgrade entry is active.
		Assert.Contains("item Bow", Run("click Bow"));
		Assert.Equal(OneShop.instance.swap, Find("Bow").GetComponent<Image>().color);
		Assert.Equal(Color.white, Find("Cap").GetComponent<Image>().color);
		Assert.True(OneShop.instance.upgrades.Find("Bow").gameObject.activeSelf);
		Assert.False(OneShop.instance.upgrades.Find("Cap").gameObject.activeSelf);
		// Restart over the same prefs file: Bow is still equipped and unlocked, and Crown stays
		// locked.
		Start();
		Assert.Contains("item Bow", Run("wait 0.1"));
		Assert.False(Find("Bow").transform.Find("lock").gameObject.activeSelf);
		Assert.True(Find("Crown").transform.Find("lock").gameObject.activeSelf);
	}

	[Fact]
	public void UpgradeSpendsBerriesOnATierItem()
	{
		// Saved before Start, so the rebuilt scene begins with 600 berries.
		PlayerPrefs.SetInt("berries", 600);
		Start();
		Run("wait 2");
		Run("click ShopButton");
		Run("click TierTab1");
		Run("click Upgrade");
		// Right after the click, Cap is still the equipped item.
		var item = OneShop.instance.shop.items.Find(x => x.equipped == 1);
		Assert.Equal("Cap", item.itemName);
		// A second later Cap has tier 1 and buyed 1, and berries dropped from 600 to 100, so this
		// upgrade cost 500.
		Run("wait 1");
		item = OneShop.instance.shop.items.Find(x => x.equipped == 1);
		Assert.Equal(1, item.tier);
		Assert.Equal(1, item.buyed);
		Assert.Equal(100, PlayerPrefs.GetInt("berries"));
		Assert.Equal("100", Find("Berries").GetComponent<Text>().text);
	}

	[Fact]
	public void ClearPrefsForgetsEverythingAtTheNextStart()
	{
		// Saved berries and level, plus the volume changed by the Sound click, must all be back to
		// 1, 0 and 1 after ClearPrefs and a new Start.
		PlayerPrefs.SetInt("berries", 50);
		PlayerPrefs.SetInt("level", 3);
		Start();
		Run("click Sound");
		Run("menu ClearPrefs");
		Start();
		Assert.Contains("level 1 stage 0/2 progress 0.00 | berries 0 | volume 1", Run("wait 0.1"));
	}

	[Fact]
	public void HoldingStretchesAProjectileThatFliesOnRelease()
	{
		Run("wait 1.2");
		// The hold point is set directly on Input rather than through a command.
		Input.mousePosition = new Vector3(200, 450, 0);
		Input.held = true;
		// After 26 held frames the projectile uses the current material, its z scale is stretched
		// to about 31, its Move is off, and gun.dlt is above 0.4.
		Frames(26);
		var shot = Projectile();
		Assert.Same(G.curMat, shot.GetComponent<Renderer>().material);
		Assert.InRange(shot.transform.localScale.z, 30.9f, 31.1f);
		Assert.False(shot.GetComponent<Move>().enabled);
		Assert.True(PControl.instance.gun.dlt > 0.4f);
		// Ten frames after release, Move is on, z lies between 1.7 and 2.1, exactly one shot sound
		// has been printed, and dlt has dropped to 0.3–0.4.
		Input.held = false;
		Frames(10);
		Assert.True(shot.GetComponent<Move>().enabled);
		Assert.InRange(shot.transform.position.z, 1.7f, 2.1f);
		Assert.Single(Printed().Split('\n'), l => l.StartsWith("sound: shot"));
		Assert.InRange(PControl.instance.gun.dlt, 0.3f, 0.4f);
	}

	[Fact]
	public void FullStagesCompleteTheRoundAndNextSetsUpLevelTwo()
	{
		Run("wait 1.2");
		// Seven shots match GetAll(1), which is 7 in the shipped data, so they fill level 1's
		// stages.
		for (int i = 0; i < 7; i++)
		{
			Run("hold 0.1");
			Run("wait 1.5");
		}
		// The round ends at stage 2/2. The fill piece takes the current material, Fill2 particles
		// play, ino shows, and the saved level advances to 2.
		Assert.StartsWith("end screen | level 1 stage 2/2 progress 1.00", Run("wait 1"));
		Assert.Same(G.curMat, G.curCake.transform.GetChild(2).GetChild(0).GetComponent<Renderer>().material);
		Assert.Contains("particles: Fill2", Printed());
		Assert.True(G.curCake.ino.activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt("level"));
		// Counting projectiles before and after a hold on the end screen shows that no new shot
		// was taken.
		int shots = Engine.objects.Count(o => o.name.StartsWith("Projectile"));
		Run("hold 0.1");
		Assert.Equal(shots, Engine.objects.Count(o => o.name.StartsWith("Projectile")));
		// Next leads to level 2 at stage 0. Icon 0 is in state 2 and icon 1 in state 1.
		Run("click Next");
		Assert.StartsWith("level 2 stage 0/2 progress 0.00", Run("wait 1.5"));
		Assert.True(G.levelIcons[0].states[2].activeSelf && G.levelIcons[1].states[1].activeSelf);
	}

	[Fact]
	public void ProjectilePicksTheBerry()
	{
		Run("wait 1.2");
		// Half a second after one shot, the counter shows 1 berry, Berry is gone, 1 is saved, and
		// the pick sound played at volume 1.
		Run("hold 0.1");
		Assert.Contains("berries 1", Run("wait 0.5"));
		Assert.Null(Find("Berry"));
		Assert.Equal(1, PlayerPrefs.GetInt("berries"));
		Assert.Contains("sound: pickBerry at volume 1", Printed());
	}

	[Fact]
	public void ProjectileBreaksTheEnemy()
	{
		Run("wait 1.2");
		Run("hold 0.1");
		// At 0.6 s, Piece0 is detached with a Fadero on it and Enemy has lost its Trigger child.
		// At 0.9 s, Piece0 is gone.
		Run("wait 0.6");
		var piece = Find("Piece0");
		Assert.Null(piece.transform.parent);
		Assert.NotNull(piece.GetComponent<Fadero>());
		Assert.Null(Find("Enemy").transform.Find("Trigger"));
		Run("wait 0.3");
		Assert.Null(Find("Piece0"));
	}

	[Fact]
	public void ShippedLevelsFollowTheParserRules()
	{
		// Shipped data: 40 levels, and level 1 has stages 3 and 4, while GetAll(1) gives 7, the
		// same as 3 + 4.
		var p = LevelParser.instance;
		Assert.Equal(40, p.lvls.Count);
		Assert.Equal(new[] { 3, 4 }, p.lvls[1].stages);
		Assert.Equal(3, p.cakeLevels[5]);
		Assert.Equal(7, p.GetAll(1));
		Assert.Equal(5, p.GetNumCakes(4));
	}

	[Fact]
	public void CakeShowsItsStandAndTheNextModel()
	{
		// Fresh start: the stand uses a material from G.mats, exactly one of its children 1 and 2
		// is active, and model 0 is shown with only swapCakeMats materials.
		var cake = G.curCake;
		var stand = cake.podstavka[0];
		Assert.True(stand.activeSelf);
		Assert.Contains(stand.GetComponent<Renderer>().material, G.mats);
		Assert.Equal(1, Enumerable.Range(1, 2).Count(i => stand.transform.GetChild(i).gameObject.activeSelf));
		Assert.True(cake.cake[0].activeSelf);
		Assert.All(cake.cake[0].GetComponentInChildren<Renderer>().materials, m => Assert.Contains(m, cake.swapCakeMats));
		Assert.Equal(new[] { false, false, true, true, true }, cake.colliders.Select(c => c.activeSelf));
		// After a restart model 1 replaces model 0, so the shown cake advances over the saved
		// data.
		Start();
		cake = G.curCake;
		Assert.True(cake.cake[1].activeSelf && !cake.cake[0].activeSelf);
		// On each of ten Activate calls, the first two material slots of the chosen model are
		// distinct objects.
		for (int i = 0; i < 10; i++)
		{
			var model = cake.cake[G.GetCake()];
			cake.Activate();
			var slots = model.GetComponentInChildren<Renderer>().materials;
			Assert.NotSame(slots[0], slots[1]);
		}
	}

	[Fact]
	public void SoundButtonTogglesTheSavedVolume()
	{
		// Printed by the constructor's Start, before any command.
		Assert.Contains("music: music at volume 1", Printed());
		Run("wait 2");
		// Sound switches to volume 0 and swaps the icons. After a restart, the tap sound and
		// musicSource still use 0.
		Assert.Contains("volume 0", Run("click Sound"));
		Assert.True(Find("SoundOff").activeSelf && !Find("SoundOn").activeSelf);
		Start();
		Assert.Contains("volume 0", Run("click ShopButton"));
		Assert.Contains("sound: tap at volume 0", Printed());
		Assert.Equal(0, SoundControl.instance.musicSource.volume);
	}

	[Fact]
	public void HintFadesInHoldsAndFadesOut()
	{
		Run("wait 1.2");
		// The hint reads 0.x during the hold, stays at 1.x for the next 1.5 s, and is gone after a
		// further 1.5 s.
		Assert.Contains("hint 0.", Run("hold 0.5"));
		Assert.Contains("hint 1.", Run("wait 1"));
		Assert.Contains("hint 1.", Run("wait 0.5"));
		Assert.DoesNotContain("hint", Run("wait 1.5"));
	}

	[Fact]
	public void ShockWallPushesBreaksAndDamages()
	{
		Run("wait 2");
		var loose = Find("Loose").GetComponent<Rigidbody>().velocity;
		// Loose moves left and up, and at least one Chip flies free. Every Chip either stays
		// parented or has a Rigidbody, and Crate is destroyed.
		Assert.True(loose.x < 0 && loose.y > 0);
		var chips = Engine.objects.Where(o => o.name.StartsWith("Chip")).ToList();
		Assert.Contains(chips, c => c.transform.parent == null && c.GetComponent<Rigidbody>().velocity.magnitude > 0);
		Assert.All(chips, c => Assert.True(c.transform.parent != null || c.GetComponent<Rigidbody>() != null));
		Assert.Null(Find("Crate"));
	}

	[Fact]
	public void SkyboxIsResetAndItsComponentRemoved()
	{
		// Checked straight after construction, with no commands run.
		Assert.Equal(0, RenderSettings.skybox.GetFloat("_Blend"));
		Assert.Null(Find("Skybox").GetComponent<ResetSkybox>());
	}

	[Fact]
	public void MoversMoveAndTurnAsTheirHeadersSay()
	{
		// Built directly rather than by Game.Build, then checked after fifty frames.
		var go = new GameObject("Mover", typeof(Move), typeof(Fado), typeof(Rotatom));
		go.transform.position = new Vector3(0, 1, 0);
		go.GetComponent<Fado>().yEnd = 0.3f;
		var spinner = new GameObject("Spinner2", typeof(Rotato));
		Frames(50);
		// y stops exactly at yEnd and Fado disables itself. z reaches 10 to three decimals.
		Assert.Equal(0.3f, go.transform.position.y);
		Assert.Equal(10, go.transform.position.z, 3);
		Assert.False(go.GetComponent<Fado>().enabled);
		Assert.True(Vector3.Distance(new Vector3(0.342f, 0, 0.94f), spinner.transform.forward) < 0.01f);
		Assert.True(Vector3.Distance(new Vector3(0.94f, 0.342f, 0), go.transform.rotation * new Vector3(1, 0, 0)) < 0.01f);
		// Gun sits at z -1.5 after the same frames.
		Assert.Equal(-1.5f, Find("Gun").transform.position.z, 3);
	}

	[Fact]
	public void KeyFiveWritesAPlaceholderScreenshot()
	{
		Run("key 5");
		var name = Printed().Split('\n').Single(l => l.StartsWith("screenshot: ")).Split(' ')[1];
		Assert.Matches(@"^test[0-9.]+\.png$", name);
		// 0x89 is the first byte of the PNG file signature. The file lands in the working
		// directory and is deleted afterwards.
		Assert.Equal(0x89, File.ReadAllBytes(name)[0]);
		File.Delete(name);
	}
}
