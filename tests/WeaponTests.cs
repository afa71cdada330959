/*
 * Integration tests that open planet 1, tap one special weapon's button, then step the game with
 * Wait and Until and check holes, money, planet level and spawned projectiles. The helpers read
 * live state from the singleton managers each time they are used, so every count reflects the
 * current moment. Each test starts through Launch, which loads the planet before tapping.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Each special weapon launched from its button on planet 1, checked by its own effect.
public class WeaponTests : GameTest
{
	static GameManager Gm => GameManager.Instance;

	/// <summary>
	/// Destroyed holes fail the null check and are dropped, and positions are flattened to 2D so
	/// they can be measured against the planet's centre.
	/// </summary>
	static List<Vector2> Holes => HoleManager.Instance.m_Holes.Where(h => h != null).Select(h => (Vector2)h.transform.position).ToList();

	/// <summary>
	/// Instantiated copies carry the prefab name plus "(Clone)", so matching that suffix keeps only
	/// copies of the named prefab.
	/// </summary>
	static List<GameObject> Live(string _Name) => MapManager.Instance.m_MissilesInstantiate.Where(m => m != null && m.name == _Name + "(Clone)").ToList();

	static GameObject One(string _Name) => Live(_Name).FirstOrDefault();

	// The planet opens, then the weapon's button is tapped.
	GameObject Launch(string _Weapon)
	{
		Load();
		Wait(1.5f);
		Tap(_Weapon);
		// The first live copy of the weapon is returned, or null if the tap spawned none.
		return One(_Weapon);
	}

	/// <summary>
	/// Angle in degrees from +x, counterclockwise, in -180..180; for example (0, 1) gives 90.
	/// </summary>
	static float Angle(Vector2 _P) => Mathf.Atan2(_P.y, _P.x) * Mathf.Rad2Deg;

	// Largest distance of a hole from the line through the centre and the first hole.
	static float Spread(List<Vector2> _Holes)
	{
		Vector2 d = _Holes[0].normalized;
		// The 2D cross product with the unit direction gives each hole's perpendicular distance:
		// with d = (1, 0) and h = (2, 0.5) it is 0.5. The first hole always scores 0.
		return _Holes.Max(h => Mathf.Abs(d.x * h.y - d.y * h.x));
	}

	// Each hole no farther from the centre than the one before: the tunnel never turns back.
	static bool Inward(List<Vector2> _Holes) => _Holes.Zip(_Holes.Skip(1), (a, b) => b.magnitude <= a.magnitude + 0.001f).All(x => x);

	[Fact]
	public void BumpBombBouncesOffTheSurfaceWithAnExplosionEachTime()
	{
		GameObject bomb = Launch("BumpBomb");
		// Waiting for the first hole before checking that the bomb is still alive shows it
		// survives its first impact.
		Until(() => Holes.Count == 1);
		Assert.True(bomb != null);
		Until(() => bomb == null);
		// 5 bounces and the last hit: each on the surface, all around the planet, paid once.
		Assert.Equal(6, Holes.Count);
		// No hole lies within 2.3 of the centre.
		Assert.All(Holes, h => Assert.True(h.magnitude > 2.3f));
		Assert.True(Spread(Holes) > 1.5f);
		Assert.Equal(15, Gm.m_Money);
	}

	[Fact]
	public void DigMissileDigsALineOfHolesToTheCentre()
	{
		GameObject dig = Launch("DigMissile");
		Until(() => dig == null);
		Assert.True(Holes.Count >= 8);
		Assert.True(Spread(Holes) < 0.05f);
		// Together with the near-zero spread, this shows the holes run along one ray through the
		// centre and reach it.
		Assert.Contains(Holes, h => h.magnitude < 0.2f);
		Assert.Equal(2, Gm.m_PlanetLevel);
	}

	[Fact]
	public void ZigZagMissileDigsAZigzagThatStopsShortOfTheCentre()
	{
		GameObject zigZag = Launch("ZigZagMissile");
		Until(() => zigZag == null);
		Assert.True(Holes.Count >= 8);
		Assert.True(Inward(Holes));
		Assert.True(Spread(Holes) > 0.15f);
		Assert.Equal((1, 20), (Gm.m_PlanetLevel, Gm.m_Money));
	}

	[Fact]
	public void DigBoomMissileDigsThenBurstsIntoMiniBombs()
	{
		GameObject digBoom = Launch("DigBoomMissile");
		Until(() => Holes.Count > 0);
		// No mini bombs exist while the missile is still digging.
		Assert.Empty(Live("MiniBomb"));
		Until(() => digBoom == null);
		Assert.True(Holes.Count >= 4);
		Assert.True(Inward(Holes));
		List<GameObject> minis = Live("MiniBomb");
		Assert.Equal(10, minis.Count);
		// The captured list keeps its entries, so the wait ends once every mini bomb has been
		// destroyed.
		Until(() => minis.All(m => m == null));
		Assert.True(Gm.m_Money > 20);
	}

	[Theory]
	[InlineData("StickyBomb", 2f, 0)]
	[InlineData("FireworkMissile", 1f, 10)]
	public void StickyWeaponsStickThenExplodeAfterTheirDelay(string _Weapon, float _Delay, int _Minis)
	{
		GameObject bomb = Launch(_Weapon);
		// A bomb within 2.5 of the centre counts as having landed.
		Until(() => bomb.transform.position.magnitude < 2.5f);
		Vector3 stuck = bomb.transform.position;
		Wait(0.5f);
		Assert.Equal(stuck, bomb.transform.position);
		Assert.Empty(Holes);
		// The 0.5 s already waited plus the time Until returns gives the total fuse, ±0.1 s. For
		// StickyBomb (2 s), Until should take about 1.5 s.
		Assert.InRange(0.5f + Until(() => bomb == null), _Delay - 0.1f, _Delay + 0.1f);
		Assert.Single(Holes);
		Assert.Equal(_Minis, Live("MiniBomb").Count);
	}

	[Fact]
	public void StickyBombGoesOffEarlyWhenAnotherBlastReachesIt()
	{
		GameObject sticky = Launch("StickyBomb");
		Wait(1f);
		Assert.True(sticky != null);
		// A blast over the stuck bomb, as another weapon's would be.
		MapManager.Instance.CheckExplosion(sticky.transform.position, 0.1f);
		// One short wait is enough, far below the sticky bomb's own 2 s delay.
		Wait(0.02f);
		Assert.True(sticky == null);
		Assert.Single(Holes);
	}

	[Fact]
	public void FragMissileSplitsIntoFragBombsThenMiniMissiles()
	{
		GameObject frag = Launch("FragMissile");
		Until(() => frag == null);
		List<GameObject> bombs = Live("FragBomb");
		Assert.Equal(5, bombs.Count);
		Assert.Empty(Live("MiniBomb"));
		Until(() => bombs.All(b => b == null));
		// Waiting for all projectiles ensures the mini missiles have landed too.
		Until(() => MapManager.Instance.m_MissilesInstantiate.All(m => m == null));
		// One hole for the missile, 5 for the frag bombs, 25 for their mini missiles.
		Assert.Equal(31, Holes.Count);
		// This totals 10 for the missile, 2 for each of the 5 frag bombs and 1 for each of the 25
		// mini missiles, which is 45.
		Assert.Equal(10 + 5 * 2 + 25, Gm.m_Money);
	}

	[Fact]
	public void InvertedFragMissileTurnsItsBombsFromItsOwnHeading()
	{
		FragMissile frag = Launch("FragMissile").GetComponent<FragMissile>();
		// Both settings change before the missile splits, so the frag bombs it spawns are
		// affected.
		frag.m_InvertExplosion = true;
		frag.m_FragBomb.GetComponent<FragMissile>().m_FocusCenter = false;
		Vector3 heading = Vector3.zero;
		// The heading is refreshed on every check while the missile lives, so it ends as the last
		// heading before the split.
		Until(() => { if (frag != null) heading = frag.transform.up; return frag == null; });
		Assert.All(Live("FragBomb"), b => Assert.InRange(Vector3.Angle(heading, b.transform.up), 40f, 95f));
	}

	[Fact]
	public void GatchaBombCountsNumbersThenExplodesSizedByTheLast()
	{
		GameObject gatcha = Launch("GatchaBomb");
		TextMesh text = gatcha.GetComponent<GatchaBomb>().m_Text;
		var shown = new List<string>();
		Until(() =>
		{
			// Only changes of the shown number are recorded, skipping empty text and repeats.
			if (gatcha != null && !string.IsNullOrEmpty(text.text) && (shown.Count == 0 || shown[^1] != text.text)) shown.Add(text.text);
			return gatcha == null;
		});
		Assert.True(shown.Count >= 15);
		Assert.All(shown, s => Assert.InRange(int.Parse(s), 1, 9));
		int last = int.Parse(shown[^1]);
		// The colour moves toward red with the last number: 9 is pure red and 3 is a third of the
		// way.
		Assert.Equal(Color.Lerp(Color.white, Color.red, last / 9f), text.color);
		// Radius 3 x last / 9, on the outer ring (hardness 0.2): / (6 x 0.2) x 0.5.
		float radius = HoleManager.Instance.m_Holes.Single(h => h != null).transform.lossyScale.x;
		// For example, last = 6 gives 3 × 6 / 9 = 2, then 2 / 2.4 ≈ 0.833, checked to 3 decimals.
		Assert.Equal(3f * last / 9f / 2.4f, radius, 3);
	}

	[Fact]
	public void NapalmSpawnsFragmentsThatBurnThroughThePlanet()
	{
		GameObject napalm = Launch("NapalmMissile");
		Until(() => napalm == null);
		List<GameObject> fragments = Live("NapalmFragment");
		Assert.Equal(10, fragments.Count);
		Wait(0.4f);
		// There are more holes than the 11 that the missile and its 10 fragments could each leave
		// once.
		Assert.True(Holes.Count > 11);
		Assert.Contains(fragments, f => f != null && f.transform.localScale.x < 1f);
		// The holes shrink with the fragments.
		Assert.Contains(HoleManager.Instance.m_Holes, h => h != null && h.transform.lossyScale.x < 0.4f);
		Until(() => Gm.m_PlanetLevel == 2, 3f);
	}

	[Fact]
	public void GrattoirFiresFromOrbitAndGoesWithItsPlanet()
	{
		GameObject grattoir = Launch("Grattoir");
		Wait(1f);
		// It holds at radius 8 without digging yet.
		Assert.Equal(8f, grattoir.transform.position.magnitude, 2);
		Assert.Empty(Holes);
		float angle = Angle(grattoir.transform.position);
		Wait(1.2f);
		// Shots every 0.2 s while it circles, digging under it.
		Assert.InRange(Holes.Count, 3, 5);
		// A drop of more than 3 degrees means it has moved clockwise.
		Assert.True(Angle(grattoir.transform.position) < angle - 3f);
		Until(() => Gm.m_PlanetLevel == 2);
		Wait(3f);
		// It is gone within 3 s of the planet changing.
		Assert.True(grattoir == null);
		Assert.Equal(2, Gm.m_PlanetLevel);
	}

	[Fact]
	public void LaserDestroysThePlanet()
	{
		GameObject laser = Launch("Laser");
		Wait(1f);
		Assert.Equal(1, Gm.m_PlanetLevel);
		SpriteRenderer beam = laser.GetComponent<Laser>().m_Laser;
		float size = beam.size.y;
		Wait(0.5f);
		// The beam grows longer while it fires.
		Assert.True(beam.size.y > size);
		Until(() => Gm.m_PlanetLevel == 2, 1f);
		Assert.Empty(Holes);
		Wait(0.5f);
		Assert.True(laser == null);
	}

	[Fact]
	public void AllBombDropsEachOfItsWeapons()
	{
		Launch("AllBomb");
		Wait(0.02f);
		// After a single short wait, the bomb is already replaced by its four weapons.
		Assert.Null(One("AllBomb"));
		foreach (string name in new[] { "BasicMissile", "BumpBomb", "StickyBomb", "NapalmMissile" })
			Assert.Single(Live(name));
	}

	[Fact]
	public void RandomBombDropsOneOfItsWeapons()
	{
		GameObject random = Launch("RandomBomb");
		string[] names = random.GetComponent<RandomBomb>().m_AllMissiles.Select(m => m.name + "(Clone)").ToArray();
		// Exactly one live object matches any name from the bomb's list.
		Assert.Single(MapManager.Instance.m_MissilesInstantiate, m => m != null && names.Contains(m.name));
	}

	[Fact]
	public void MultipleBombsDropsBombsAllAroundThePlanet()
	{
		Launch("MultipleBombs");
		List<Vector2> bombs = Live("BasicMissile").Select(b => (Vector2)b.transform.position).ToList();
		Assert.Equal(8, bombs.Count);
		Assert.All(bombs, b => Assert.Equal(10f, b.magnitude, 3));
		// Rounding angle / 45 puts each bomb in an octant, for example 90° gives 2 and -135° gives
		// -3. Eight distinct values means one bomb per 45° slot.
		Assert.Equal(8, bombs.Select(b => Mathf.RoundToInt(Angle(b) / 45f)).Distinct().Count());
		Wait(1f);
		Assert.Equal(8, Holes.Count);
		// Eight holes and 80 money: 10 per bomb.
		Assert.Equal(80, Gm.m_Money);
	}
}
