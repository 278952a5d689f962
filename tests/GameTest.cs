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

	protected static T Find<T>(string name) where T : Component
	{
		return (T)GameObject.Find(name).GetComponent(typeof(T));
	}
}
