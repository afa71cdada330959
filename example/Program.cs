// The start: loads the scene, starts the ad SDK stand-in, then runs one command a line from standard
// input (wait S, tap NAME, drag NAME X, show [NAME], quit); the save goes to the "save" folder.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	static GameObject s_Root;

	public static void Main()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		s_Root = Scene.Load();
		VoodooSauce.Initialize();
		for (string line; (line = Console.ReadLine()) != null;)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			// A name may hold spaces ("Main Camera"); drag's last word is the x.
			string name = w.Length > 1 && w[0] != "wait" ? string.Join(" ", w.Skip(1).Take(w.Length - (w[0] == "drag" ? 2 : 1))) : null;
			GameObject go = name != null ? Find(s_Root.transform, name) : null;
			if (name != null && go == null)
			{
				Console.WriteLine("no object " + name);
				continue;
			}
			switch (w[0])
			{
				case "wait":
					for (int i = (int)Math.Round(float.Parse(w[1]) * 60); i > 0; i--) Engine.Step(1f / 60f);
					break;
				case "tap":
					// A player reaches only what is shown: a screen hidden at scale zero can't be tapped.
					if (go.transform.lossyScale.x == 0) Console.WriteLine(name + " is hidden");
					else go.GetComponent<Button>().Click();
					break;
				case "drag":
					Vector3 p = go.transform.position;
					go.transform.position = new Vector3(float.Parse(w[w.Length - 1]), p.y, p.z);
					go.GetComponent<IDragHandler>().OnDrag(new PointerEventData());
					break;
				case "show":
					if (go != null) Tree(go.transform, "");
					else Show();
					break;
				case "quit":
					Engine.Quit();
					return;
				default:
					Console.WriteLine("unknown command " + w[0]);
					break;
			}
		}
		Engine.Quit();
	}

	// The game's state, then every UI text shown (active, not hidden at scale zero).
	static void Show()
	{
		GameManager gm = GameManager.Instance;
		MapManager map = MapManager.Instance;
		int holes = HoleManager.Instance.m_Holes.Count(h => h != null && h.activeInHierarchy);
		Console.WriteLine($"money {gm.m_Money}  planet {gm.m_PlanetLevel}  galaxy {gm.m_GalaxyLevel}  prestige {gm.m_Prestige}  state {gm.m_GameState}  active {gm.m_isActive}  holes {holes}  missiles {map.m_MissilesInstantiate.Count(m => m != null)}");
		Texts(s_Root.transform);
	}

	static void Texts(Transform _T)
	{
		if (!_T.gameObject.activeInHierarchy || _T.localScale.x == 0) return;
		TextMeshProUGUI text = _T.GetComponent<TextMeshProUGUI>();
		if (text != null) Console.WriteLine($"  {_T.parent.name}/{_T.name} \"{text.text}\" {Col(text.color)}");
		for (int i = 0; i < _T.childCount; i++) Texts(_T.GetChild(i));
	}

	// An object's subtree: active, position, scale, layer and colour of each.
	static void Tree(Transform _T, string _Indent)
	{
		GameObject go = _T.gameObject;
		Vector3 p = _T.position, s = _T.localScale;
		string line = $"{_Indent}{go.name} active {go.activeSelf}  pos ({p.x:0.##}, {p.y:0.##})  scale ({s.x:0.##}, {s.y:0.##})  layer {go.layer}";
		SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
		Graphic graphic = go.GetComponent<Graphic>();
		Camera cam = go.GetComponent<Camera>();
		if (sr != null) line += "  colour " + Col(sr.color) + "  material " + Col(sr.material.color);
		if (cam != null) line += $"  size {cam.orthographicSize:0.##}  background {Col(cam.backgroundColor)}";
		if (graphic != null) line += "  colour " + Col(graphic.color);
		if (graphic is TextMeshProUGUI text) line += $"  \"{text.text}\"";
		Console.WriteLine(line);
		for (int i = 0; i < _T.childCount; i++) Tree(_T.GetChild(i), _Indent + "  ");
	}

	static string Col(Color _C) => $"({_C.r:0.##}, {_C.g:0.##}, {_C.b:0.##}, {_C.a:0.##})";

	// An active object of that name anywhere, else the first in the scene tree (inactive ones too).
	public static GameObject Find(Transform _Root, string _Name)
	{
		GameObject go = GameObject.Find(_Name);
		return go != null ? go : Walk(_Root, _Name);
	}

	static GameObject Walk(Transform _T, string _Name)
	{
		if (_T.name == _Name) return _T.gameObject;
		for (int i = 0; i < _T.childCount; i++)
		{
			GameObject go = Walk(_T.GetChild(i), _Name);
			if (go != null) return go;
		}
		return null;
	}
}
