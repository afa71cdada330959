// Builds the game's scene in code, as the engine loads it: camera, managers, data, prefabs and UI,
// all under an inactive root that is activated last, so every field is set before Awake.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
	/// <summary>
	/// NameToLayer returns -1 for a name not set up in the project's layer settings, so each of
	/// these layers must exist before objects are given them.
	/// </summary>
	static readonly int c_Planet = LayerMask.NameToLayer("Planet"), c_Hole = LayerMask.NameToLayer("Hole"),
		c_Undestructible = LayerMask.NameToLayer("Undestructible"), c_Slow = LayerMask.NameToLayer("Slow"), c_UI = LayerMask.NameToLayer("UI");

	/// <summary>
	/// Parent of every template object. It is inactive, so nothing built under it runs unless code
	/// copies it out.
	/// </summary>
	static Transform s_Prefabs;
	/// <summary>
	/// Shared by every weapon through Missile&lt;T&gt;, so it must exist before the first
	/// Missile&lt;T&gt; call.
	/// </summary>
	static GameObject s_Explosion;

	public static GameObject Load()
	{
		GameObject root = new GameObject("Scene");
		root.SetActive(false);
		Transform r = root.transform;
		// The Prefabs object is made inactive by itself, so it stays inactive when the root is
		// switched on at the end.
		s_Prefabs = Go("Prefabs", r).transform;
		s_Prefabs.gameObject.SetActive(false);

		// Camera: the spawn circle is its orthographic size, 10 x the planet's max size.
		Camera cam = Make<Camera>("Main Camera", r, new Vector3(0, 0, -10));
		// This matches CameraManager.FixSize on the map's max size: 1 * 10 = 10.
		cam.orthographicSize = 10f;

		// Data: palettes, planet, boss, galaxy.
		ColorLayer[] palettes = {
			Palette(new Color(0.2f, 0.6f, 1f), new Color(0.05f, 0.1f, 0.3f), new Color(0.1f, 0.15f, 0.3f), new Color(0.2f, 0.5f, 0.9f), new Color(0.3f, 0.7f, 1f), new Color(0.15f, 0.4f, 0.8f)),
			Palette(new Color(1f, 0.5f, 0.2f), new Color(0.3f, 0.05f, 0.05f), new Color(0.25f, 0.08f, 0.1f), new Color(0.9f, 0.3f, 0.1f), new Color(1f, 0.6f, 0.2f), new Color(0.8f, 0.2f, 0.2f)),
			Palette(new Color(0.4f, 0.9f, 0.4f), new Color(0.05f, 0.25f, 0.1f), new Color(0.08f, 0.2f, 0.12f), new Color(0.3f, 0.8f, 0.3f), new Color(0.5f, 0.9f, 0.2f), new Color(0.2f, 0.6f, 0.3f)) };

		// The standard ring template sits on layer Planet with a 2.5 radius collider; its Front
		// sprite child stays on layer 0.
		GameObject ring = Spr("Ring", s_Prefabs, default, c_Planet).gameObject;
		Circle(ring, 2.5f);
		ring.AddComponent<PlanetLayer>().m_PlanetFrontSprite = Spr("Front", ring.transform);

		// The hole template has no sprite, only a radius 1 collider on layer Hole. HoleManager
		// gets it as its prefab below.
		GameObject hole = Go("Hole", s_Prefabs, default, c_Hole);
		Circle(hole, 1f);
		hole.AddComponent<HoleBehaviour>();

		s_Explosion = Make<Animator>("Explosion", s_Prefabs).gameObject;
		s_Explosion.AddComponent<SpriteRenderer>();

		// A template planet holding its design and a hole-end sprite; the galaxy's planet list
		// points to it.
		PlanetBase planet = Make<PlanetBase>("Planet", s_Prefabs);
		planet.m_PlanetDesign = Make<PlanetDesign>("Design", planet.transform);
		planet.m_PlanetDesign.m_HoleEndAnim = Spr("HoleEnd", planet.m_PlanetDesign.transform).gameObject;
		planet.m_PlanetDesign.m_ColorAtCenter = new Color(1f, 0.85f, 0.3f);

		// Props sits under the active root rather than Prefabs; only its list entries are
		// templates.
		PropsBehaviour props = Make<PropsBehaviour>("Props", r);
		props.m_PropsPrefabs = new List<GameObject> { Spr("Tree", s_Prefabs).gameObject, Spr("Rock", s_Prefabs).gameObject, Spr("House", s_Prefabs).gameObject };

		// Weapons, each with the prefabs it spawns.
		BasicMissile basic = Missile<BasicMissile>("BasicMissile", 2f, 10, ECurveType.RANDOM);
		// The mini bomb is built before the four weapons that take it as m_MiniBomb.
		FragMiniMissile mini = Missile<FragMiniMissile>("MiniBomb", 0.75f, 1, ECurveType.CURVE);
		// This overrides the 2 that Missile<T> sets, so it must come after that call.
		mini.m_SmoothCurve = 1f;
		mini.m_HasHapticFeedback = false;
		BumpBomb bump = Missile<BumpBomb>("BumpBomb", 1.5f, 15, ECurveType.CURVE);
		bump.m_ExplosionIteration = 5;
		DigMissile dig = Missile<DigMissile>("DigMissile", 1.5f, 20, ECurveType.LINEAR);
		dig.m_HoleCount = 10;
		DigBoomMissile digBoom = Missile<DigBoomMissile>("DigBoomMissile", 1f, 20, ECurveType.LINEAR);
		digBoom.m_MiniBomb = mini.gameObject;
		digBoom.m_HoleCount = 2;
		FireworkMissile firework = Missile<FireworkMissile>("FireworkMissile", 2f, 20, ECurveType.CURVE);
		firework.m_MiniBomb = mini.gameObject;
		// A second FragMissile with radius 1 and gain 2 serves as the frag bomb that FragMissile
		// below points to; it is built first for that reason.
		FragMissile fragBomb = Missile<FragMissile>("FragBomb", 1f, 2, ECurveType.CURVE);
		fragBomb.m_MiniBomb = mini.gameObject;
		FragMissile frag = Missile<FragMissile>("FragMissile", 1.5f, 10, ECurveType.RANDOM);
		frag.m_FragBomb = fragBomb.gameObject;
		frag.m_MiniBomb = mini.gameObject;
		frag.m_StepCount = 1;
		GatchaBomb gatcha = Missile<GatchaBomb>("GatchaBomb", 3f, 25, ECurveType.LINEAR);
		// Each Curve call makes a new linear 0 to 1 curve, so this weapon's curve is its own.
		gatcha.m_Curve = Curve();
		gatcha.m_StartColor = Color.white;
		gatcha.m_EndColor = Color.red;
		gatcha.m_Text = Make<TextMesh>("Number", gatcha.transform);
		NapalmFragment napalmFragment = Missile<NapalmFragment>("NapalmFragment", 0.5f, 1, ECurveType.CURVE);
		napalmFragment.m_SpeedModifier = 0.25f;
		NapalmMissile napalm = Missile<NapalmMissile>("NapalmMissile", 1.5f, 15, ECurveType.LINEAR);
		napalm.m_NapalmFragment = napalmFragment.gameObject;
		StickyBomb sticky = Missile<StickyBomb>("StickyBomb", 2.5f, 15, ECurveType.LINEAR);
		ZigZagMissile zigZag = Missile<ZigZagMissile>("ZigZagMissile", 1.5f, 20, ECurveType.LINEAR);
		zigZag.m_HoleCount = 3;

		// Grattoir and Laser are made without Missile<T>, so they get no gain, curve type,
		// explosion or trail from it; only the fields set here are filled.
		Grattoir grattoir = Spr("Grattoir", s_Prefabs).gameObject.AddComponent<Grattoir>();
		grattoir.m_RadiusExplosion = 1.5f;
		grattoir.m_LaserFlash = Spr("Flash", grattoir.transform);
		grattoir.m_Laser = Spr("Beam", grattoir.transform);
		// The chained assignment gives all three fields one and the same curve object, so a change
		// to one shows in the others.
		grattoir.m_MovementCurve = grattoir.m_FlashCurve = grattoir.m_FireCurve = Curve();
		Laser laser = Spr("Laser", s_Prefabs).gameObject.AddComponent<Laser>();
		laser.m_LaserFlash = Spr("Flash", laser.transform);
		laser.m_Laser = Spr("Beam", laser.transform);
		laser.m_LaserMask = Spr("Mask", laser.transform);
		laser.m_MovementCurve = laser.m_FlashCurve = laser.m_FireCurve = Curve();

		AllBomb all = Make<AllBomb>("AllBomb", s_Prefabs);
		// AllBomb, RandomBomb and MultipleBombs only point to other templates and have no sprite
		// of their own.
		all.m_MissilesToInstantiate = new List<GameObject> { basic.gameObject, bump.gameObject, sticky.gameObject, napalm.gameObject };
		RandomBomb random = Make<RandomBomb>("RandomBomb", s_Prefabs);
		random.m_AllMissiles = new List<GameObject> { basic.gameObject, bump.gameObject, dig.gameObject, firework.gameObject, gatcha.gameObject, sticky.gameObject, zigZag.gameObject };
		MultipleBombs multiple = Make<MultipleBombs>("MultipleBombs", s_Prefabs);
		// Eight copies of the basic missile.
		multiple.m_Count = 8;
		multiple.m_BombPrefab = basic.gameObject;

		PrestigeShip ship = Spr("PrestigeShip", s_Prefabs).gameObject.AddComponent<PrestigeShip>();
		ship.m_PrefabMissile = basic.gameObject;

		// Like every palette here it has one background colour, so GetRandomBackgroundColor always
		// returns that one (Random.Range(0, 1) is 0). The boss palette has two pattern colours,
		// the others three.
		ColorLayer bossPalette = Palette(new Color(0.8f, 0.3f, 1f), new Color(0.2f, 0.05f, 0.3f), new Color(0.15f, 0.05f, 0.2f), new Color(0.6f, 0.2f, 0.8f), new Color(0.9f, 0.4f, 1f));
		// The only galaxy. Its planet count of 3 feeds GameManager's StartGalaxy and
		// GetTotalLevel, and its multiplier of 1 feeds GetLevelMultiplier. Boss() runs inside the
		// initializer and builds the boss under Prefabs.
		LevelData galaxy = new LevelData
		{
			m_Planets = new List<GameObject> { planet.gameObject },
			m_PlanetData = new PlanetData { m_NumberOfLayers = 8, m_NumberOfProps = 6, m_StandardPlanetLayer = ring, m_MinSmallSize = 0.08f, m_MaxSmallSize = 0.12f, m_MinBigSize = 0.18f, m_MaxBigSize = 0.25f, m_SmallLayerInARow = 2 },
			m_Boss = new BossComponent { m_PrefabBoss = Boss(), m_HasBackgroundColor = true, m_ColorLayer = bossPalette },
			m_ShipPrestige = ship.gameObject,
			m_NumberOfPlanets = 3,
			m_LevelMultiplier = 1f
		};

		// Managers.
		GameObject managers = Go("Managers", r);
		// All managers share one object; Galaxy and Map get their own objects under the root.
		MapManager map = managers.AddComponent<MapManager>();
		map.m_LevelsData = new[] { galaxy };
		map.m_LayerColors = palettes;
		map.m_PropsBehaviour = props;
		// Together with CameraManager's factor of 10 below, this gives the camera size of 10 set
		// above.
		map.m_MaxSize = 1f;
		map.m_ParentMap = Go("Map", r).transform;
		managers.AddComponent<HoleManager>().m_HolePrefab = hole;
		managers.AddComponent<SpawnManager>();
		managers.AddComponent<IncrementalManager>();
		managers.AddComponent<CameraManager>().m_SizeFactor = 10f;
		managers.AddComponent<BackgroundManager>();
		managers.AddComponent<GameManager>().m_Galaxy = Make<Galaxy>("Galaxy", r);

		// UI.
		Transform canvas = Go("Canvas", r, default, c_UI).transform;
		Transform game = Go("GameScreen", canvas, default, c_UI).transform;
		// There are 18 weapons; the array order is each weapon's ID and button slot. ShopBomb,
		// EliteBomb and LevelBomb reuse other weapons' prefabs and differ only by the unlock flags
		// set below.
		var weapons = new (string name, GameObject prefab, float timer)[] {
			("BasicMissile", basic.gameObject, 2f), ("BumpBomb", bump.gameObject, 8f), ("DigMissile", dig.gameObject, 10f),
			("DigBoomMissile", digBoom.gameObject, 12f), ("FireworkMissile", firework.gameObject, 12f), ("FragMissile", frag.gameObject, 10f),
			("GatchaBomb", gatcha.gameObject, 15f), ("NapalmMissile", napalm.gameObject, 12f), ("StickyBomb", sticky.gameObject, 8f),
			("ZigZagMissile", zigZag.gameObject, 10f), ("Grattoir", grattoir.gameObject, 20f), ("Laser", laser.gameObject, 60f),
			("AllBomb", all.gameObject, 30f), ("RandomBomb", random.gameObject, 10f), ("MultipleBombs", multiple.gameObject, 15f),
			("ShopBomb", multiple.gameObject, 15f), ("EliteBomb", all.gameObject, 30f), ("LevelBomb", sticky.gameObject, 8f) };
		MissilesUIManager missilesUI = Make<MissilesUIManager>("Weapons", game);
		missilesUI.m_LockSprite = new Sprite { name = "Lock" };
		missilesUI.m_MissilesData = new List<MissileData>();
		missilesUI.m_Buttons = new List<MissileUIComponent>();
		for (int i = 0; i < weapons.Length; i++)
		{
			string name = weapons[i].name;
			// Only ShopBomb unlocks by paying, only EliteBomb has m_Sub, and only LevelBomb has
			// unlock level 2; every other weapon gets 0.
			missilesUI.m_MissilesData.Add(new MissileData
			{
				m_ID = i, m_Timer = weapons[i].timer, m_MissilePrefab = weapons[i].prefab, m_LookCenter = true,
				m_Icon = new Sprite { name = name }, m_WhiteIcon = new Sprite { name = name + "White" },
				m_UnlockByPay = name == "ShopBomb", m_Sub = name == "EliteBomb", m_UnlockLevel = name == "LevelBomb" ? 2 : 0
			});
			// Buttons sit one unit apart, from x -8.5 for ID 0 to 8.5 for ID 17. A button shares
			// its name with its prefab. Program.Find first uses GameObject.Find, which skips the
			// inactive Prefabs subtree, so "tap BasicMissile" reaches the button. If the button
			// were inactive, the tree walk would reach the prefab first, since Prefabs is the
			// root's first child.
			GameObject go = Go(name, missilesUI.transform, new Vector2(-8.5f + i, -8f), c_UI);
			MissileUIComponent button = go.AddComponent<MissileUIComponent>();
			button.m_Button = go.AddComponent<Button>();
			button.m_ActiveBackground = Img("Background", go.transform);
			button.m_BackgroundTimer = Img("TimerBackground", go.transform);
			button.m_FillTimer = Img("Fill", go.transform);
			button.m_Icon = Img("Icon", go.transform);
			button.m_WhiteIcon = Img("WhiteIcon", go.transform);
			// Each button's countdown label starts empty.
			button.m_CountDown = Text("Label", go.transform, "");
			missilesUI.m_Buttons.Add(button);
		}

		// Menu: three tabs, their pages side by side in a scrolled content.
		ScrollRectManager scroll = Make<ScrollRectManager>("ScrollView", game, new Vector2(0, -5));
		// The content sits at x 5. Pages at 0, 10 and 20, each 10 wide, lie edge to edge inside
		// it.
		scroll.m_Content = Go("Content", scroll.transform, new Vector2(5, 0)).AddComponent<RectTransform>();
		MenuManager menu = Make<MenuManager>("Menu", game, new Vector2(0, -5));
		menu.m_MenuHeaders = new List<MenuHeaderElement>();
		Transform headers = Go("Headers", game, new Vector2(0, -2)).transform;
		string[] tabs = { "Upgrade", "Shop", "Settings" };
		for (int i = 0; i < tabs.Length; i++)
		{
			// The page is at x 10 * i, so Upgrade is at 0, Shop at 10 and Settings at 20.
			RectTransform page = Go(tabs[i] + "Page", scroll.m_Content, new Vector2(10 * i, 0)).AddComponent<RectTransform>();
			page.sizeDelta = new Vector2(10, 4);
			// Tabs are at x -3, 0 and 3 under the headers.
			Button tab = Btn(tabs[i] + "Tab", headers, new Vector2(-3 + 3 * i, 0), tabs[i].ToUpper());
			MenuHeaderElement header = tab.gameObject.AddComponent<MenuHeaderElement>();
			// The cast relies on the tabs array having the order of EtypeMenu: UPGRADE, SHOP,
			// SETTINGS.
			header.m_TypeMenu = (EtypeMenu)i;
			header.m_RectToSnap = page;
			header.m_BackgroundTab = Img("Background", tab.transform);
			header.m_FullTabButtons = Go("Buttons", page).gameObject;
			// Label reads child 0. Btn creates the label first, so the Background image added
			// after it does not shift it.
			header.m_Text = Label(tab);
			menu.m_MenuHeaders.Add(header);
		}
		// Indexes 0 and 2 are the Upgrade and Settings tabs in the order above.
		Transform upgradePage = menu.m_MenuHeaders[0].m_FullTabButtons.transform, settingsPage = menu.m_MenuHeaders[2].m_FullTabButtons.transform;
		Button upgradeButton = Btn("Upgrade", upgradePage, default, "UPGRADE");
		UpgradeComponent upgrade = upgradeButton.gameObject.AddComponent<UpgradeComponent>();
		upgrade.m_Background = Img("Glow", upgrade.transform);
		// The glow is white at 0.6 alpha.
		upgrade.m_Background.color = new Color(1, 1, 1, 0.6f);
		upgrade.m_AllArrows = Go("Arrows", upgrade.transform);
		upgradeButton.onClick.AddListener(upgrade.DoAnim);
		string[] settings = { "Sound", "Vibration" };
		for (int i = 0; i < settings.Length; i++)
		{
			SettingsButton setting = Make<SettingsButton>(settings[i], settingsPage, new Vector2(-2 + 4 * i, 0));
			setting.m_CrossImage = Img("Cross", setting.transform).gameObject;
			// The cross starts hidden; the On and Off buttons, at x -1 and 1 inside each setting,
			// call Activate and Deactivate.
			setting.m_CrossImage.SetActive(false);
			Btn(settings[i] + "On", setting.transform, new Vector2(-1, 0), "ON").onClick.AddListener(setting.Activate);
			Btn(settings[i] + "Off", setting.transform, new Vector2(1, 0), "OFF").onClick.AddListener(setting.Deactivate);
		}

		// Screens: end of galaxy, boss intro, level popup, offline earnings, flash.
		UIManager ui = Make<UIManager>("UIManager", canvas);
		ui.m_MissileButtonLock = new Color(0.3f, 0.3f, 0.3f);
		ui.m_GameScreen = game;
		ui.m_EndGalaxyScreen = Go("EndGalaxyScreen", canvas, default, c_UI).transform;
		Text("Title", ui.m_EndGalaxyScreen, "GALAXY COMPLETE");
		ui.m_EndGalaxyButton = Btn("NextGalaxy", ui.m_EndGalaxyScreen, new Vector2(0, -4), "NEXT GALAXY");
		ui.m_EndPlanet = Make<SetPlanetEndShader>("EndPlanet", ui.m_EndGalaxyScreen);
		ui.m_EndPlanet._MainShaders = Make<ParticleSystemRenderer>("MainShaders", ui.m_EndPlanet.transform).gameObject;
		// The end-planet particle renderer gets two new materials.
		ui.m_EndPlanet._MainShaders.GetComponent<ParticleSystemRenderer>().materials = new[] { new Material(), new Material() };
		ui.m_EndPlanet._Glow = Make<ParticleSystem>("Glow", ui.m_EndPlanet.transform).gameObject;
		ui.m_EndPlanet._GlowEnd = Make<ParticleSystem>("GlowEnd", ui.m_EndPlanet.transform).gameObject;
		// The boss title is placed straight under the canvas, not inside the end-of-galaxy screen.
		ui.m_BossFight = Text("BossFight", canvas, "BOSS FIGHT").transform;

		PopupComponent popup = Make<PopupComponent>("Popup", canvas, new Vector2(0, 4));
		popup.m_LevelLabel = Text("LevelLabel", popup.transform, "");
		popup.m_NewWeapon = Text("NewWeapon", popup.transform, "NEW WEAPON");
		popup.m_ParentIcon = Go("IconFrame", popup.transform);
		popup.m_NewWeaponImage = Img("WeaponIcon", popup.m_ParentIcon.transform);

		// The white background starts inactive and is handed to the offline earnings component.
		GameObject white = Img("WhiteBackground", canvas).gameObject;
		white.SetActive(false);
		OfflineEarningComponent offline = Make<OfflineEarningComponent>("OfflineEarnings", canvas);
		offline.m_WhiteBackground = white;
		offline.m_BackgroundImage = Img("Background", offline.transform);
		offline.m_BackgroundBottomImage = Img("BackgroundBottom", offline.transform);
		offline.m_RewardLabel = Text("RewardLabel", offline.transform, "");
		offline.m_CrossPromoObject = Go("CrossPromo", offline.transform);
		// The Collect button is not stored; its only hook is this listener.
		Btn("Collect", offline.transform, new Vector2(-2, -3), "COLLECT").onClick.AddListener(offline.Collect);
		offline.m_CollectRVButton = Btn("CollectX2", offline.transform, new Vector2(2, -3), "");
		offline.m_CollectRVButton.onClick.AddListener(offline.CollectDouble);
		// This is the label Btn made for CollectX2; its text starts empty.
		offline.m_CollectX2 = Label(offline.m_CollectRVButton);

		ui.m_Flash = Img("Flash", canvas);

		root.SetActive(true);
		return root;
	}

	// The boss: a body on layer Planet with one of each defender around it (angles from +x).
	static GameObject Boss()
	{
		// The boss template is built under Prefabs like the other templates.
		Boss boss = Make<Boss>("Boss", s_Prefabs);
		Transform t = boss.transform;
		boss.m_ExplosionForce = 0.4f;
		boss.gameObject.AddComponent<RegenElement>().m_TimeBetweenRegen = 3f;
		// The body's radius of 2.5 matches the standard ring's, and every part below is placed
		// around it.
		Circle(Spr("Body", t, default, c_Planet).gameObject, 2.5f);
		Spr("Core", t).gameObject.AddComponent<Rotate>().m_Speed = 30f;
		// Polar(180, 3.5) puts the slow area at (-3.5, 0), on the left side.
		Circle(Go("SlowArea", t, Polar(180, 3.5f), c_Slow), 1f);

		// Hexa shield over the top: six segments, two neighbours open at a time.
		HexaShield hexa = Make<HexaShield>("HexaShield", t);
		hexa.m_EnableColor = new Color(0.5f, 1f, 0.5f);
		hexa.m_DisableColor = new Color(0.3f, 0.6f, 1f);
		hexa.m_Elements = new List<HexaShieldElement>();
		for (int i = 0; i < 6; i++)
		{
			// Angles are 65, 75 and so on up to 115, centred on 90, the top. The radius of 2.75 is
			// just outside the body.
			GameObject go = Spr("HexaShieldElement" + i, hexa.transform, Polar(65 + 10 * i, 2.75f), c_Undestructible).gameObject;
			// The collider scales with the object: a radius of 0.05 at scale 5 covers 0.25.
			go.transform.localScale = Vector3.one * 5f;
			Circle(go, 0.05f);
			HexaShieldElement element = go.AddComponent<HexaShieldElement>();
			element.m_HitShieldColor = Color.red;
			element.m_ShieldAnim = Go("ShieldAnim", go.transform);
			// Zero scale keeps each shield animation hidden until something scales it up.
			// Program's tap and Show also treat zero scale as hidden.
			element.m_ShieldAnim.transform.localScale = Vector3.zero;
			hexa.m_Elements.Add(element);
		}

		// A shield part orbiting the boss.
		ShieldElement shield = Make<ShieldElement>("ShieldElement", t);
		shield.m_Speed = 20f;
		shield.m_Direction = true;
		shield.m_DistanceToKillMissile = 0.5f;
		// The part sits 4 units right of the ShieldElement object, which stays at the boss centre.
		shield.m_ShieldPart = Spr("ShieldPart", shield.transform, new Vector2(4f, 0), c_Undestructible).gameObject;
		Circle(shield.m_ShieldPart, 0.6f);
		shield.m_ShieldAnim = Go("ShieldAnim", shield.m_ShieldPart.transform);
		shield.m_ShieldAnim.transform.localScale = Vector3.zero;

		// Three towers spread on the surface at 0, 120 and 240 degrees, each facing outward.
		Transform towers = Go("Towers", t, Polar(0, 2.6f)).transform;
		towers.gameObject.AddComponent<DeployChildsOnCircle>();
		for (int i = 0; i < 3; i++)
		{
			TowerElement tower = Spr("Tower" + i, towers).gameObject.AddComponent<TowerElement>();
			// The z angles are -90, 30 and 150. Local up, which is 90 degrees, then points to 0,
			// 120 and 240 degrees.
			tower.transform.localRotation = Quaternion.Euler(0, 0, 120 * i - 90);
			tower.m_Direction = Vector2.up;
			tower.m_Angle = 45f;
			tower.m_DeathRadius = 0.3f;
			tower.m_DefenseRadius = 1.2f;
			tower.m_LineRenderer = tower.gameObject.AddComponent<LineRenderer>();
		}

		// A chain of TNT buried at 30 degrees: each blast reaches the next.
		for (int i = 0; i < 3; i++)
		{
			// Radii are 2.3, 1.9 and 1.5, each 0.4 apart inside the body. A blast radius of 2
			// covers more than that gap.
			TNTElement tnt = Spr("TNT" + i, t, Polar(30, 2.3f - 0.4f * i)).gameObject.AddComponent<TNTElement>();
			tnt.m_RadiusElement = 0.25f;
			tnt.m_RadiusExplosion = 2f;
		}

		// Polar(210, 3) is lower left; the offset points the same way, 0.8 long.
		Fragment fragment = Spr("Fragment", t, Polar(210, 3f), c_Undestructible).gameObject.AddComponent<Fragment>();
		Circle(fragment.gameObject, 0.3f);
		fragment.m_Curve = Curve();
		fragment.m_AnimDuration = 1f;
		fragment.m_TempoDuration = 1f;
		fragment.m_Offset = Polar(210, 0.8f);
		fragment.m_HitColor = Color.red;

		// Three life points, straight below the centre at Polar(270, 3).
		LifeElement life = Life<LifeElement>("LifeElement", t, Polar(270, 3f), 3);
		Circle(life.gameObject, 0.4f);
		FeedbackElement feedback = life.gameObject.AddComponent<FeedbackElement>();
		feedback.m_HasParticles = true;
		feedback.m_Particles = life.gameObject.AddComponent<ParticleSystem>();
		life.gameObject.AddComponent<Animator>();

		LifeLinkerElement linker = Life<LifeLinkerElement>("LifeLinkerElement", t, Polar(150, 3f), 3);
		Circle(linker.gameObject, 0.4f);
		// The two links sit 10 degrees to either side of the linker's 150 degrees, at the same
		// radius of 3.
		linker.m_Links = new List<GameObject> { Spr("Link0", t, Polar(140, 3f)).gameObject, Spr("Link1", t, Polar(160, 3f)).gameObject };

		// Blink roams a ring out of the others' way, 5 to 5.5 from the centre.
		Blink blink = Life<Blink>("Blink", t, Polar(90, 5f), 10);
		// The collider is a square with 0.6 sides, centred on the object.
		blink.gameObject.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-0.3f, -0.3f), new Vector2(0.3f, -0.3f), new Vector2(0.3f, 0.3f), new Vector2(-0.3f, 0.3f) };
		blink.m_MinRadius = 5f;
		blink.m_MaxRadius = 5.5f;
		blink.m_DefenseRadius = 0.8f;
		blink.m_StunDuration = 2f;
		blink.m_BlinkDuration = 0.2f;
		blink.m_RotationSpeed = 30f;
		return boss.gameObject;
	}

	/// <summary>
	/// The type constraint means every type built here derives from LifeElement. Each starts on
	/// layer Undestructible with a 0.4 radius and a green-to-red colour range.
	/// </summary>
	static T Life<T>(string _Name, Transform _Parent, Vector3 _Position, int _Life) where T : LifeElement
	{
		SpriteRenderer sr = Spr(_Name, _Parent, _Position, c_Undestructible);
		T life = sr.gameObject.AddComponent<T>();
		life.m_Renderer = sr;
		life.m_LifePointCount = _Life;
		life.m_StartColor = Color.green;
		life.m_EndColor = Color.red;
		life.m_RadiusElement = 0.4f;
		life.m_ColorGradient = new Gradient { colorKeys = new[] { new GradientColorKey(Color.green, 0f), new GradientColorKey(Color.red, 1f) } };
		return life;
	}

	/// <summary>
	/// Every weapon made here starts with a smooth curve of 2, the shared explosion and its own
	/// Trail particle child. Callers override fields afterwards.
	/// </summary>
	static T Missile<T>(string _Name, float _Radius, int _Gain, ECurveType _Curve) where T : Missile
	{
		T missile = Spr(_Name, s_Prefabs).gameObject.AddComponent<T>();
		missile.m_RadiusExplosion = _Radius;
		missile.m_Gain = _Gain;
		missile.e_CurveType = _Curve;
		missile.m_SmoothCurve = 2f;
		missile.m_ExplosionAnim = s_Explosion;
		missile.m_TrailParticles = Make<ParticleSystem>("Trail", missile.transform).gameObject;
		return missile;
	}

	/// <summary>
	/// Any colours after the third become the pattern list; with none, it is empty.
	/// </summary>
	static ColorLayer Palette(Color _Secondary, Color _Darkest, Color _Background, params Color[] _Patterns)
	{
		return new ColorLayer { m_SecondaryColor = _Secondary, m_DarkestColor = _Darkest, m_BackgroundColors = new[] { _Background }, m_PatternColors = _Patterns };
	}

	static GameObject Go(string _Name, Transform _Parent, Vector3 _Position = default, int _Layer = 0)
	{
		GameObject go = new GameObject(_Name) { layer = _Layer };
		// With false, the child keeps local values instead of keeping its world position; the
		// local position is then set outright.
		go.transform.SetParent(_Parent, false);
		go.transform.localPosition = _Position;
		return go;
	}

	/// <summary>
	/// Adds T to a new object made by Go. For RectTransform, Unity replaces the Transform instead
	/// of adding a second one.
	/// </summary>
	static T Make<T>(string _Name, Transform _Parent, Vector3 _Position = default, int _Layer = 0) where T : Component
	{
		return Go(_Name, _Parent, _Position, _Layer).AddComponent<T>();
	}

	static SpriteRenderer Spr(string _Name, Transform _Parent, Vector3 _Position = default, int _Layer = 0)
	{
		SpriteRenderer sr = Make<SpriteRenderer>(_Name, _Parent, _Position, _Layer);
		// Each sprite is a new empty Sprite named after its object, so sprites are told apart only
		// by name.
		sr.sprite = new Sprite { name = _Name };
		return sr;
	}

	static void Circle(GameObject _Go, float _Radius)
	{
		_Go.AddComponent<CircleCollider2D>().radius = _Radius;
	}

	static Image Img(string _Name, Transform _Parent)
	{
		// Images always go on layer UI at the parent's origin.
		Image image = Make<Image>(_Name, _Parent, default, c_UI);
		image.sprite = new Sprite { name = _Name };
		return image;
	}

	static TextMeshProUGUI Text(string _Name, Transform _Parent, string _Text)
	{
		TextMeshProUGUI text = Make<TextMeshProUGUI>(_Name, _Parent, default, c_UI);
		text.text = _Text;
		return text;
	}

	static Button Btn(string _Name, Transform _Parent, Vector3 _Position, string _Label)
	{
		// The label is the button's first child, which Label depends on.
		Button button = Make<Button>(_Name, _Parent, _Position, c_UI);
		Text("Label", button.transform, _Label);
		return button;
	}

	static TextMeshProUGUI Label(Button _Button)
	{
		// This works only for buttons made by Btn, where child 0 is the label.
		return _Button.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
	}

	static AnimationCurve Curve()
	{
		// It rises from (0, 0) to (1, 1) in a straight line.
		return AnimationCurve.Linear(0, 0, 1, 1);
	}

	static Vector3 Polar(float _Degrees, float _Radius)
	{
		// This rotates +x counter-clockwise by the given degrees, then scales it. Polar(90, 5)
		// gives (0, 5, 0) and Polar(180, 3.5) gives (-3.5, 0, 0).
		return Quaternion.Euler(0, 0, _Degrees) * Vector3.right * _Radius;
	}
}
