using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The boss's defenders, each met by straight basic missiles aimed at it.
/// </summary>
public class DefenderTests : GameTest
{
	// A save at planet 3 opens the boss; it loads after its 1 s intro and grows in for 1 s.
	void Boss()
	{
		SaveManager.Instance.Set("PlanetLevel", 3);
		Load();
		Wait(2.5f);
	}

	// A LINEAR basic missile spawned _Out beyond _Target on its ray, flying to the centre.
	GameObject Fire(Vector3 _Target, float _Out)
	{
		GameObject prefab = Find("Weapons").GetComponent<MissilesUIManager>().m_MissilesData[0].m_MissilePrefab;
		prefab.GetComponent<Missile>().e_CurveType = ECurveType.LINEAR;
		Vector3 p = _Target.normalized * (_Target.magnitude + _Out);
		return MonoSingleton<SpawnManager>.Instance.GenerateBomb(prefab, MathHelper.Look2DCenter(p), p);
	}

	static Vector3 Polar(float _Degrees, float _Radius) => Quaternion.Euler(0, 0, _Degrees) * Vector3.right * _Radius;

	T Get<T>(string _Name) => Find(_Name).GetComponent<T>();

	static int Holes() => HoleManager.Instance.m_Holes.Count(h => h != null);

	static bool HoleAt(Vector3 _P, float _Tolerance = 0.05f) => HoleManager.Instance.m_Holes.Any(h => h != null && Vector2.Distance(h.transform.position, _P) < _Tolerance);

	[Fact]
	public void TowerShootsDownMissilesInItsConeUntilABlastReachesIt()
	{
		Boss();
		TowerElement tower = Get<TowerElement>("Tower2");
		Vector3 t = tower.transform.position;
		GameObject m = Fire(t, 6f);
		Until(() => m == null);
		// The beam reaches the missile, at the edge of the defence radius.
		Assert.InRange(Vector3.Distance(tower.m_LineRenderer.GetPosition(1), t), 1f, 1.2f);
		Assert.Equal(0, Holes());
		Assert.Equal(10, GameManager.Instance.m_Money);
		Wait(0.3f);
		Assert.Equal(t, tower.m_LineRenderer.GetPosition(1));

		// Within its defence radius but outside its 45 degree cone, a missile passes beside it.
		m = Fire(Polar(255, 2.5f), 1f);
		Until(() => m == null);
		Assert.True(HoleAt(Polar(255, 2.5f)));

		// A blast over the tower ends its defence: the next missile reaches the surface.
		MapManager.Instance.CheckExplosion(t, 0.1f);
		m = Fire(t, 6f);
		Until(() => m == null);
		Assert.True(HoleAt(Polar(240, 2.5f)));
	}

	[Fact]
	public void BlinkFadesOutReappearsElsewhereOnTheRingThenIsStunned()
	{
		Boss();
		Blink blink = Get<Blink>("Blink");
		Vector3 p = blink.transform.position;
		Fire(p, 2f);
		Wait(0.2f);
		Assert.True(blink.m_Renderer.material.color.a < 1f);
		Assert.False(blink.GetComponent<PolygonCollider2D>().enabled);
		Wait(0.5f);
		Assert.True(Vector3.Distance(p, blink.transform.position) > 0.1f);
		Assert.InRange(blink.transform.position.magnitude, 5f, 5.5f);
		Assert.Equal(1f, blink.m_Renderer.material.color.a);
		Assert.True(blink.GetComponent<PolygonCollider2D>().enabled);

		// Stunned, it stays put and its body takes the next missile.
		p = blink.transform.position;
		int holes = Holes();
		GameObject m = Fire(p, 2f);
		Wait(0.3f);
		Assert.Equal(p, blink.transform.position);
		Assert.True(m == null);
		Assert.Equal(holes, Holes());
	}

	[Fact]
	public void HexaShieldBlocksOnClosedSegmentsAndOpensTwoNeighboursInTurn()
	{
		Boss();
		List<HexaShieldElement> e = Get<HexaShield>("HexaShield").m_Elements;
		int open = Enumerable.Range(0, 6).First(i => !e[i].IsActive() && !e[(i + 1) % 6].IsActive());
		int closed = (open + 3) % 6;
		Assert.Equal(4, e.Count(x => x.IsActive()));
		Fire(e[closed].transform.position, 0.3f);
		Fire(e[(open + 1) % 6].transform.position, 0.3f);
		Wait(0.1f);
		// The closed segment took its missile and flashes; the open one let its missile through.
		Assert.Equal(1, Holes());
		Assert.True(HoleAt(e[(open + 1) % 6].transform.position, 0.3f));
		Assert.True(e[closed].m_ShieldAnim.transform.localScale.x > 0);
		Wait(1f);
		Assert.True(e[open].IsActive());
		Assert.False(e[(open + 2) % 6].IsActive());
	}

	[Fact]
	public void ShieldPartOrbitsAndBlocksMissiles()
	{
		Boss();
		ShieldElement shield = Get<ShieldElement>("ShieldElement");
		Vector3 p = shield.m_ShieldPart.transform.position;
		GameObject m = Fire(p, 1f);
		Wait(0.1f);
		Assert.True(m == null);
		Assert.Equal(0, Holes());
		Assert.True(shield.m_ShieldAnim.transform.localScale.x > 0);
		Wait(1f);
		Assert.InRange(Vector3.SignedAngle(p, shield.m_ShieldPart.transform.position, Vector3.forward), 21f, 23f);
	}

	[Fact]
	public void FragmentBlocksMissilesAndFlashesItsHitColour()
	{
		Boss();
		Fragment fragment = Get<Fragment>("Fragment");
		SpriteRenderer sr = fragment.GetComponent<SpriteRenderer>();
		GameObject m = Fire(fragment.transform.position, 1f);
		Wait(0.15f);
		Assert.True(m == null);
		Assert.Equal(0, Holes());
		Assert.True(sr.color.g < 1f);
		Wait(0.3f);
		Assert.Equal(Color.white, sr.color);
	}

	[Fact]
	public void LifeElementLosesALifeAHitWithFeedbackAndDiesAtZero()
	{
		Boss();
		LifeElement life = Get<LifeElement>("LifeElement");
		ParticleSystem particles = life.GetComponent<ParticleSystem>();
		Vector3 p = life.transform.position;
		Fire(p, 1.5f);
		Wait(0.8f);
		Assert.True(particles.isPlaying);
		Assert.Equal(Color.green, particles.startColor);
		// 2 of 3 lives left: a third along the gradient.
		Color c = life.m_ColorGradient.Evaluate(1f / 3f), r = life.m_Renderer.color;
		Assert.True(Math.Abs(c.r - r.r) + Math.Abs(c.g - r.g) + Math.Abs(c.b - r.b) < 0.01f);
		Fire(p, 1.5f);
		Fire(p, 1.5f);
		Wait(0.5f);
		Assert.True(life == null);
		Assert.Equal(0, Holes());
		GameObject m = Fire(p, 1.5f);
		Until(() => m == null);
		Assert.True(HoleAt(p.normalized * 2.5f));
	}

	[Fact]
	public void LifeLinkerBreaksItsLinksOnTheLastLife()
	{
		Boss();
		LifeLinkerElement linker = Get<LifeLinkerElement>("LifeLinkerElement");
		List<GameObject> links = linker.m_Links;
		Vector3 p = linker.transform.position;
		Fire(p, 1.5f);
		Fire(p, 1.5f);
		Wait(0.5f);
		Assert.True(linker != null && links.All(l => l != null));
		Fire(p, 1.5f);
		Wait(0.5f);
		Assert.True(linker == null && links.All(l => l == null));
	}

	[Fact]
	public void TNTChainsEachBlastToTheNextOnce()
	{
		Boss();
		Vector3[] tnt = Enumerable.Range(0, 3).Select(i => Find("TNT" + i).transform.position).ToArray();
		Fire(Polar(30, 2.5f), 0.8f);
		Wait(0.3f);
		Assert.All(tnt, p => Assert.True(HoleAt(p)));
		// The missile's hole and one a TNT: none explodes twice.
		Assert.Equal(4, Holes());
	}

	[Fact]
	public void RegenClosesTheOldestHoleAfterItsDelay()
	{
		Boss();
		Fire(Polar(300, 2.5f), 0.8f);
		Wait(0.2f);
		Assert.Equal(1, Holes());
		Wait(3.1f);
		Assert.Equal(0, Holes());
	}

	[Fact]
	public void SlowAreaSlowsMissilesCrossingIt()
	{
		Boss();
		GameObject m = Fire(Polar(180, 4.5f), 0.5f);
		Wait(1f);
		// 12 units a second outside, a twentieth of it inside.
		Assert.InRange(-m.transform.position.x, 3.5f, 4.5f);
		Until(() => m == null, 4f);
		Assert.True(HoleAt(Polar(180, 2.5f)));
	}
}
