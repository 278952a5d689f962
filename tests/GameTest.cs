using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh, as the host does, on an empty saved game of its own.
public abstract class GameTest : IDisposable
{
	readonly string m_Prefs = Path.GetTempFileName();

	protected GameTest()
	{
		Engine.Reset();
		Engine.ThrowExceptions = true;
		PlayerPrefs.FilePath = m_Prefs;
		PlayerPrefs.DeleteAll();
		Program.RegisterScenes();
	}

	public void Dispose()
	{
		Engine.Reset();
		File.Delete(m_Prefs);
	}

	protected static void Load(string scene)
	{
		Engine.LoadNow(scene);
		Engine.Step(Program.FrameTime);
	}

	protected static void Wait(float seconds)
	{
		Program.Wait(seconds);
	}

	protected static void Press(string name)
	{
		Assert.Null(Program.Press(name));
	}

	protected static void Touch(string name)
	{
		Assert.Null(Program.Touch(new[] { "touch", name }));
	}

	protected static string Show()
	{
		return Program.Show();
	}

	// runs frames until the condition holds (at most max_seconds); returns whether it held
	protected static bool WaitFor(Func<bool> condition, float max_seconds)
	{
		for (float t = 0; t < max_seconds && !condition(); t += Program.FrameTime) Engine.Step(Program.FrameTime);
		return condition();
	}

	protected static int Energy()
	{
		return HUDLogic.m_Singleton.GetEnergyCounter().GetEnergyAmount();
	}

	protected static GameObject Spawn(string prefab, int x, int z)
	{
		return (GameObject)UnityEngine.Object.Instantiate(LevelScenes.Prefab(prefab), new Vector3(x, 0, z), Quaternion.identity);
	}

	protected static T C<T>(GameObject go) where T : Component
	{
		return (T)go.GetComponent(typeof(T));
	}

	protected static T Find<T>(string name) where T : Component
	{
		return (T)GameObject.Find(name).GetComponent(typeof(T));
	}
}
