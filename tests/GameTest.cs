using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world and its own save folder, and loads the program's scene.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameObject m_Root;

	protected GameTest()
	{
		ClearWorld();
		SubManager.Instance.SetSubState(false);
		Application.persistentDataPath = Directory.CreateTempSubdirectory("game").FullName;
		UnityEngine.Random.InitState(7);
	}

	protected static void ClearWorld()
	{
		Engine.Clear();
		// The world is cleared without messages, so the bus still holds the old listeners.
		typeof(Events).GetField("instanceInternal", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		Galaxy.MyInterstitialCompleteCallback = null;
	}

	protected void Load()
	{
		m_Root = Scene.Load();
		VoodooSauce.Initialize();
	}

	protected static void Wait(float _Seconds)
	{
		for (int i = (int)Math.Round(_Seconds * 60); i > 0; i--) Engine.Step(1f / 60f);
	}

	// Steps frames until _Done (at most _Max seconds); returns the seconds it took.
	protected static float Until(Func<bool> _Done, float _Max = 6f)
	{
		int frames = 0;
		for (; !_Done() && frames < _Max * 60; frames++) Engine.Step(1f / 60f);
		Assert.True(_Done());
		return frames / 60f;
	}

	protected GameObject Find(string _Name) => Program.Find(m_Root.transform, _Name);

	protected void Tap(string _Name) => Find(_Name).GetComponent<Button>().Click();

	public void Dispose()
	{
		Engine.Clear();
		Directory.Delete(Application.persistentDataPath, true);
	}
}
