/*
 * The rules and refusals that the jobs rest on: the level parser on its own data, the upgrade's
 * refusals, what stops a shot, which hits count and where the cake counter and last level lead.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Uses the same per-test fixture as JobTests: its own prefs file, captured console and a seeded
/// build.
/// </summary>
public class RuleTests : Scene
{
	[Fact]
	public void ParserCountsCakesChestsAndStopsAtALineWithoutComma()
	{
		// A standalone parser fed handmade text instead of the shipped levels.
		var p = new GameObject("Parser", typeof(LevelParser)).GetComponent<LevelParser>();
		// Line "4,6," still yields only stage 6, and "\r\n" still yields stage 5. "end" has no
		// comma, so parsing stops and 39 never appears.
		p.levels = new TextAsset("1,3,4\n2,5,1\r\n3,2\n4,6,\n5,2,3\n37,1,2\n38,4\nend\n39,5");
		p.ParseLevels();
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 37, 38 }, p.lvls.Keys);
		Assert.Equal(new[] { 5 }, p.lvls[2].stages);
		Assert.Equal(new[] { 6 }, p.lvls[4].stages);
		// Cake number 5 unlocks at level 2 and number 6 at 37, yet level 37's newCake is 0.
		Assert.Equal(2, p.cakeLevels[5]);
		Assert.Equal(37, p.cakeLevels[6]);
		Assert.Equal(0, p.lvls[37].newCake);
		Assert.Equal(new[] { 3, 5 }, p.lvls.Values.Where(l => l.chest == 1).Select(l => l.num));
		Assert.Equal(5, p.GetAllC(1, 1, 2));
		Assert.Equal(5, p.GetNumCakes(3));
	}

	[Theory]
	[InlineData(499, 0, 499, "Cap")]
	[InlineData(1000, 0, 500, "Crown")]
	public void UpgradeSpendsNothingWithTooFewBerriesOrAnEmptyTier(int berries, int tier, int left, string item)
	{
		// With 499 berries neither click spends anything. With 1000, the first click equips Crown
		// for 500 and the second spends nothing, leaving 500.
		PlayerPrefs.SetInt("berries", berries);
		Start();
		Run("wait 2");
		Run("click ShopButton");
		Run("click TierTab" + tier);
		Run("click Upgrade");
		Run("wait 1");
		Run("click Upgrade");
		Assert.Contains($"berries {left} | volume 1 | item {item}", Run("wait 1"));
	}

	/// <summary>
	/// Each name picks one state set up before the hold in NoShotIsTaken.
	/// </summary>
	public static TheoryData<string> Blockers => new TheoryData<string> { "shop", "cakes panel", "round complete", "daily", "transition", "over UI", "listed rect" };

	[Theory]
	[MemberData(nameof(Blockers))]
	public void NoShotIsTaken(string blocker)
	{
		Run("wait 1.2");
		// Default hold point, the same as the held shot in JobTests. Some cases move it.
		var point = new Vector3(200, 450, 0);
		switch (blocker)
		{
			case "shop": OneShop.instance.state = true; break;
			case "cakes panel": CakesCont.instance.opened = true; break;
			case "round complete": G.roundComplete = true; break;
			case "daily": G.dailyObj.SetActive(true); point = new Vector3(20, 100, 0); break;
			case "transition": G.inTrans = true; break;
			case "over UI": point = new Vector3(200, 20, 0); break;
			// Hides the Sound image and holds at (40, 740).
			case "listed rect": Find("Sound").GetComponent<UnityEngine.UI.Image>().enabled = false; point = new Vector3(40, 740, 0); break;
		}
		// With explicit coordinates, neither a projectile nor the particle may appear.
		Run($"hold 0.3 {point.x} {point.y}");
		Assert.Null(Projectile());
		Assert.False(PControl.instance.particle.activeSelf);
	}

	[Fact]
	public void HitsFromOtherTagsAreIgnored()
	{
		var berry = Find("Berry");
		// A berry hit tagged Untagged and a cake hit tagged Player change neither the berry, the
		// stage nor the berries.
		G.WeHit(berry, "Untagged");
		G.WeHit(G.curCake.gameObject, "Player");
		Assert.NotNull(Find("Berry"));
		Assert.Contains("stage 0/2 progress 0.00 | berries 0", Run("wait 0.1"));
	}

	[Fact]
	public void TheLastLevelIsPlayedAgain()
	{
		PlayerPrefs.SetInt("level", 40);
		Start();
		// Hitting the cake GetAll(40) times completes the round, yet the saved level stays 40.
		for (int i = 0; i < LevelParser.instance.GetAll(40); i++)
			G.WeHit(G.curCake.gameObject, "Projectile");
		Assert.True(G.roundComplete);
		Assert.Equal(40, PlayerPrefs.GetInt("level"));
	}

	[Theory]
	[InlineData(1, 1)]
	[InlineData(4, 0)]
	public void CakeCounterStaysWithinTheUnlockedCakes(int saved, int model)
	{
		// A saved 1 shows model 1 and stores 2. A saved 4 falls back to model 0 and stores 1.
		PlayerPrefs.SetInt("cake", saved);
		Start();
		Assert.Equal(model, System.Array.FindIndex(G.curCake.cake, c => c.activeSelf));
		Assert.Equal(model + 1, PlayerPrefs.GetInt("cake"));
	}
}
