/*
 * Each test seeds save keys, loads the scene, steps frames with Wait and then reads the singleton
 * managers, chiefly GameManager. Restart stands for closing and reopening the game, so saved
 * progress must come back from the file. Other tests call PersistentVariable, GetExplosionLayer,
 * GetTotalLevel and CheckPrestige directly to pin the rules the sessions rely on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Start, the basic weapon, the locks, planets destroyed and a restart, then the rules they rest on.
public class PlayTests : GameTest
{
	static GameManager Gm => GameManager.Instance;

	static void Save(string _Key, int _Value) => SaveManager.Instance.Set(_Key, _Value);

	MissileUIComponent Ui(string _Name) => Find(_Name).GetComponent<MissileUIComponent>();

	string Label(string _Name) => Ui(_Name).m_CountDown.text;

	/// <summary>
	/// Ready needs both the READY label and an interactable button, so a locked or cooling weapon
	/// fails.
	/// </summary>
	bool Ready(string _Name) => Label(_Name) == "READY" && Ui(_Name).m_Button.interactable;

	/// <summary>
	/// Only direct children of _T are counted; grandchildren are not visited.
	/// </summary>
	static int Count(Transform _T, Func<Transform, bool> _Match) => Enumerable.Range(0, _T.childCount).Count(i => _Match(_T.GetChild(i)));

	/// <summary>
	/// The newest entry, read right after a tap to get the missile it spawned.
	/// </summary>
	static GameObject LastMissile() => MapManager.Instance.m_MissilesInstantiate.Last();

	// A new SaveManager that reads the same folder from its file.
	static void NewSaveManager() => Application.persistentDataPath += "/";

	// Quit (the game saves), clear the world and the bus, load again from the save file.
	void Restart()
	{
		// Quit runs first so the game saves while its objects still exist.
		Engine.Quit();
		ClearWorld();
		// The new manager reads the file, so values checked after a restart come from disk, not
		// memory.
		NewSaveManager();
		Load();
	}

	[Fact]
	public void StartRestoresTheSaveAndOpensThePlanetWithItsPrestigeShips()
	{
		Save("Money", 40); Save("GalaxyLevel", 2); Save("PlanetLevel", 2); Save("Prestige", 2);
		Load();
		Wait(0.2f);
		Assert.Equal((40, 2, 2, 2), (Gm.m_Money, Gm.m_GalaxyLevel, Gm.m_PlanetLevel, Gm.m_Prestige));
		Transform map = MapManager.Instance.m_ParentMap;
		Assert.False(Gm.m_isActive);
		// At 0.2 s the map is still growing and play is inactive; by 1.2 s it is full size and
		// active.
		Assert.InRange(map.localScale.x, 0.01f, 0.99f);
		Wait(1f);
		Assert.True(Gm.m_isActive);
		Assert.Equal(1f, map.localScale.x, 3);
		PlanetBase planet = Assert.IsType<PlanetBase>(MapManager.Instance.m_Planet);
		List<PlanetLayer> rings = planet.m_PlanetDesign.m_PlanetLayers;
		Assert.True(rings.Count > 2);
		// Hardness strictly falls from the first ring to the last; the first takes the centre
		// colour, the last the palette's darkest.
		for (int i = 1; i < rings.Count; i++) Assert.True(rings[i - 1].GetHardness() > rings[i].GetHardness());
		ColorLayer palette = MapManager.Instance.GetActualColorLayer();
		Assert.Equal(planet.m_PlanetDesign.m_ColorAtCenter, rings[0].GetComponent<SpriteRenderer>().material.color);
		Assert.Equal(palette.m_DarkestColor, rings[^1].GetComponent<SpriteRenderer>().material.color);
		Assert.Contains(Camera.main.backgroundColor, palette.m_BackgroundColors);
		Assert.Equal(6, Count(planet.transform, t => t.GetComponent<SpriteRenderer>() is SpriteRenderer sr && sr.color == palette.m_DarkestColor));
		Assert.Equal(2, Count(planet.transform, t => t.GetComponent<PrestigeShip>() != null));
		// The ships' bombs pay and make holes with no tap.
		Wait(3f);
		Assert.True(Gm.m_Money > 40);
		Assert.Contains(HoleManager.Instance.m_Holes, h => h != null);
	}

	[Fact]
	public void BasicWeaponFliesInMakesAHolePaysAndCountsDown()
	{
		Load();
		Wait(0.1f);
		// Ready, but the planet is still growing in: the tap does nothing.
		Assert.True(Ready("BasicMissile"));
		Tap("BasicMissile");
		Assert.Empty(MapManager.Instance.m_MissilesInstantiate);
		Wait(1.4f);
		Tap("BasicMissile");
		GameObject missile = LastMissile();
		Assert.Contains(missile.GetComponent<BasicMissile>().e_CurveType, new[] { ECurveType.LINEAR, ECurveType.CURVE });
		Assert.False(Ready("BasicMissile"));
		float start = missile.transform.position.magnitude;
		Wait(0.2f);
		Assert.True(missile.transform.position.magnitude < start);
		Wait(1f);
		Assert.True(missile == null);
		// One hole near the surface, 2 to 2.6 from the centre, pays 10.
		Assert.Equal(10, Gm.m_Money);
		GameObject hole = Assert.Single(HoleManager.Instance.m_Holes);
		Assert.InRange(hole.transform.position.magnitude, 2f, 2.6f);
		// The label starts with 0:00:0 once under ten seconds remain, and the weapon is ready 2.2
		// s after the tap.
		Assert.StartsWith("0:00:0", Label("BasicMissile"));
		Wait(1f);
		Assert.True(Ready("BasicMissile"));
	}

	[Fact]
	public void LockedWeaponsUnlockAtTheirPlanetOrByPurchaseOrSubscription()
	{
		Load();
		Wait(1.5f);
		Assert.Equal("PLANET 2", Label("LevelBomb"));
		Assert.Equal("SHOP", Label("ShopBomb"));
		Assert.Equal("ELITE", Label("EliteBomb"));
		Assert.DoesNotContain(new[] { "LevelBomb", "ShopBomb", "EliteBomb" }, n => Ui(n).m_Button.interactable);
		// Each state is written before its event, and the asserts follow with no frame stepped, so
		// buttons update inside the handlers.
		SaveManager.Instance.Set("PayedMissile" + Ui("ShopBomb").m_MissileData.m_ID, true);
		Events.Instance.Raise(new OnNewMissilePayed { m_IDPayed = Ui("ShopBomb").m_MissileData.m_ID });
		SubManager.Instance.SetSubState(true);
		Events.Instance.Raise(new OnSubPayed { _PayNow = true });
		Assert.True(Ready("ShopBomb"));
		Assert.True(Ready("EliteBomb"));
		Assert.Equal("PLANET 2", Label("LevelBomb"));
		// The laser destroys planet 1 within 3 s; reaching planet 2 unlocks LevelBomb.
		Tap("Laser");
		Wait(3f);
		Assert.Equal(2, Gm.m_PlanetLevel);
		Assert.True(Ready("LevelBomb"));
	}

	[Fact]
	public void DestroyedPlanetsLeadThroughTheBossToTheNextGalaxyAndPrestige()
	{
		// By the total level rule tested last, galaxy 33 planet 2 is total 98, and the boss at
		// planet 3 makes 99.
		Save("GalaxyLevel", 33); Save("PlanetLevel", 2);
		Load();
		Wait(1.5f);
		Planet first = MapManager.Instance.m_Planet;
		Tap("Laser");
		Wait(1.2f);
		Tap("BasicMissile");
		GameObject missile = LastMissile();
		// The beam ends (about 1.6 s): the missile still in flight explodes and pays.
		Wait(0.5f);
		Assert.True(missile == null);
		Assert.Equal(10, Gm.m_Money);
		Assert.Equal(3, Gm.m_PlanetLevel);
		Assert.False(Gm.m_isActive);
		// After the interstitial, the boss intro, then the boss.
		Wait(0.7f);
		Assert.True(first == null);
		Assert.True(UIManager.Instance.m_BossFight.localScale.x > 0);
		Wait(2f);
		Boss boss = Assert.IsType<Boss>(MapManager.Instance.m_Planet);
		Assert.True(Gm.m_isActive);
		// For the boss, GetExplosionLayer returns the same m_ExplosionForce at the centre and 2.4
		// out.
		Assert.Equal(boss.m_ExplosionForce, boss.GetExplosionLayer(Vector3.zero));
		Assert.Equal(boss.m_ExplosionForce, boss.GetExplosionLayer(new Vector3(0, 2.4f, 0)));
		ColorLayer bossColors = MapManager.Instance.GetBoss().m_ColorLayer;
		Assert.Contains(Camera.main.backgroundColor, bossColors.m_BackgroundColors);
		Assert.Equal(bossColors.m_DarkestColor, Ui("BasicMissile").m_WhiteIcon.color);
		// A blast over the centre destroys the boss: the galaxy's end, total level 100 gives a prestige level.
		MapManager.Instance.RegisterExplosion(Vector3.zero, 0.5f);
		Wait(0.5f);
		Assert.True(boss == null);
		Assert.Equal(Vector3.one, UIManager.Instance.m_EndGalaxyScreen.localScale);
		Assert.Equal(Vector3.zero, UIManager.Instance.m_GameScreen.localScale);
		// Galaxy 34 planet 1 gives total 33 * 3 + 1 = 100, hence prestige 1.
		Assert.Equal((34, 1, 1), (Gm.m_GalaxyLevel, Gm.m_PlanetLevel, Gm.m_Prestige));
		Tap("NextGalaxy");
		Wait(1.2f);
		Assert.Equal(Vector3.one, UIManager.Instance.m_GameScreen.localScale);
		PlanetBase next = Assert.IsType<PlanetBase>(MapManager.Instance.m_Planet);
		Assert.True(Gm.m_isActive);
		Assert.Equal(1, Count(next.transform, t => t.GetComponent<PrestigeShip>() != null));
	}

	[Fact]
	public void AnAdEndingAfterItsGalaxyIsGoneLoadsNoPlanet()
	{
		Load();
		Wait(1.5f);
		Planet planet = MapManager.Instance.m_Planet;
		// The galaxy is destroyed and a frame passes before the callback fires; the null check
		// covers a run where none was registered.
		UnityEngine.Object.Destroy(Gm.m_Galaxy.gameObject);
		Wait(0.02f);
		Galaxy.MyInterstitialCompleteCallback?.Invoke();
		Assert.Same(planet, MapManager.Instance.m_Planet);
	}

	[Fact]
	public void ProgressSurvivesARestart()
	{
		Save("Prestige", 1);
		Load();
		Wait(1.5f);
		Tap("Laser");
		Wait(3f);
		Assert.Equal(2, Gm.m_PlanetLevel);
		int money = Gm.m_Money;
		Assert.True(money > 0);
		Restart();
		Wait(0.1f);
		Assert.Equal((money, 1, 2, 1), (Gm.m_Money, Gm.m_GalaxyLevel, Gm.m_PlanetLevel, Gm.m_Prestige));
		// The Laser's cooldown goes on; a weapon not launched is ready.
		Assert.StartsWith("0:0", Label("Laser"));
		Assert.False(Ui("Laser").m_Button.interactable);
		Assert.True(Ready("BasicMissile"));
	}

	[Fact]
	public void PersistentVariableLoadsLazilyFallsBackToItsDefaultAndWritesThrough()
	{
		PersistentVariable<int> unsaved = new PersistentVariable<int>("Power", 3);
		PersistentVariable<int> speed = new PersistentVariable<int>("Speed", 0);
		Save("Speed", 5);
		// speed was built before Speed was saved as 5 yet reads 5, so loading waits for the first
		// read; the later 6 is not seen.
		Assert.Equal(3, unsaved.Value);
		Assert.Equal(5, speed.Value);
		Save("Speed", 6);
		Assert.Equal(5, speed.Value);
		// Setting writes through, so a fresh manager and a new variable both read 8 from the file.
		speed.Value = 8;
		NewSaveManager();
		Assert.Equal(8, SaveManager.Instance.Get("Speed", 0));
		Assert.Equal(8, new PersistentVariable<int>("Speed", 0).Value);
	}

	[Fact]
	public void HardnessComesFromTheRingThePointLiesIn()
	{
		Load();
		Wait(1.5f);
		PlanetBase planet = (PlanetBase)MapManager.Instance.m_Planet;
		List<PlanetLayer> rings = planet.m_PlanetDesign.m_PlanetLayers;
		float inner = 0f;
		// Walks rings outward, the outer edge being radius times scale, skipping rings under 0.001
		// thick and probing midway between edges.
		foreach (PlanetLayer ring in rings)
		{
			float outer = ring.GetRadius() * ring.GetScale();
			if (outer - inner < 0.001f) continue;
			// Hardness maps linearly onto 0.2 to 0.4 over the layer count: hardness 2 of 4 layers
			// gives 0.3.
			float expected = Mathf.Lerp(0.2f, 0.4f, (float)ring.GetHardness() / planet.m_PlanetDesign.m_NumberOfLayers);
			Assert.Equal(expected, planet.GetExplosionLayer(new Vector3(0, (inner + outer) / 2, 0)));
			inner = outer;
		}
		Assert.Equal(0.2f, planet.GetExplosionLayer(new Vector3(3f, 0, 0)));
	}

	[Fact]
	public void WeaponsUnlockedByLevelPurchaseOrSubscriptionAreReadyFromTheStartUntilTheSubscriptionEnds()
	{
		Load();
		Wait(0.1f);
		// No events are raised here; only the restart should apply the purchase and subscription.
		SaveManager.Instance.Set("PayedMissile" + Ui("ShopBomb").m_MissileData.m_ID, true);
		SubManager.Instance.SetSubState(true);
		// Total level 4, past LevelBomb's 2.
		Gm.m_GalaxyLevel = 2;
		Restart();
		Wait(1.5f);
		Assert.True(Ready("LevelBomb"));
		Assert.True(Ready("ShopBomb"));
		Assert.True(Ready("EliteBomb"));
		// Ending the subscription locks EliteBomb again, while the purchased ShopBomb stays ready.
		SubManager.Instance.SetSubState(false);
		Events.Instance.Raise(new OnSubPayed());
		Assert.Equal("ELITE", Label("EliteBomb"));
		Assert.False(Ui("EliteBomb").m_Button.interactable);
		Assert.True(Ready("ShopBomb"));
	}

	[Fact]
	public void TotalLevelStepsByGalaxyAndEachHundredGivesOnePrestigeLevel()
	{
		Load();
		Wait(0.1f);
		// Galaxy, planet, total level, prestige after the check (3 planets a galaxy).
		(int galaxy, int planet, int total, int prestige)[] steps = { (2, 1, 4, 0), (33, 3, 99, 0), (33, 4, 100, 1), (33, 4, 100, 1), (67, 1, 199, 1), (67, 2, 200, 2) };
		foreach (var step in steps)
		{
			Gm.m_GalaxyLevel = step.galaxy;
			Gm.m_PlanetLevel = step.planet;
			// From the table, total is (galaxy - 1) * 3 + planet: (67 - 1) * 3 + 2 = 200.
			Assert.Equal(step.total, Gm.GetTotalLevel());
			Gm.CheckPrestige();
			Assert.Equal(step.prestige, Gm.m_Prestige);
		}
	}
}
