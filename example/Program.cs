// The console host: it plays Unity's part. It builds each scene's objects in code, runs the
// frames and feeds the typed commands to the game as a player's input.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public const float FrameTime = 1.0f / 30.0f;

	public static void RegisterScenes()
	{
		MenuScenes.Register();
		MapScenes.Register();
		VillageScene.Register();
		LevelScenes.Register();
	}

	public static int Main(string[] args)
	{
		string start = "MainMenu";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--start") start = args[i + 1];
			if (args[i] == "--prefs") PlayerPrefs.FilePath = args[i + 1];
			if (args[i] == "--bundles")
			{
				InformationExchanger.GetPointer().m_UseBundles = true;
				InformationExchanger.GetPointer().m_BundlePathPrefix = args[i + 1];
			}
			if (args[i] == "--debug-memory") InformationExchanger.GetPointer().m_DebugMemory = InformationExchanger.GetPointer().m_DebugBuild && args[i + 1] == "on";
		}
		RegisterScenes();
		Engine.LoadNow(start);
		Engine.Step(FrameTime);

		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words[0] == "quit") break;
			string error = Run(words);
			if (error != null) Console.WriteLine(error);
		}
		return 0;
	}

	// one command; returns what went wrong, or null
	public static string Run(string[] words)
	{
		string arg = words.Length > 1 ? string.Join(" ", words, 1, words.Length - 1) : null;
		switch (words[0])
		{
			case "press": return Press(arg);
			case "touch": return Touch(words);
			case "wait": float seconds; if (!float.TryParse(arg ?? "1", NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) break; Wait(seconds); return null;
			case "show": Console.Write(Show()); return null;
		}
		return "commands: press NAME | touch NAME [NAME2] | touch X Z | wait SECONDS | show | quit";
	}

	public static void Wait(float seconds)
	{
		for (float t = 0; t < seconds - 0.0001f; t += FrameTime) Engine.Step(FrameTime);
	}

	public static string Press(string name)
	{
		foreach (GameObject go in Engine.SceneObjects)
		{
			AutoSpriteControlBase control = (AutoSpriteControlBase)go.GetComponent(typeof(AutoSpriteControlBase));
			if (go.name == name && control != null && IsVisible(go.transform))
			{
				control.Press();
				Wait(0.5f);
				return null;
			}
		}
		return "no visible control " + name;
	}

	// a touch on a grid point (X Z) or an object; with a second object, dragged onto it before it ends
	public static string Touch(string[] words)
	{
		float x, z;
		var points = new List<Vector3>();
		if (words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out z))
		{
			points.Add(new Vector3(x, 0, z));
		}
		else
		{
			for (int i = 1; i < words.Length; ++i)
			{
				GameObject target = GameObject.Find(words[i]);
				if (target == null) return "nothing named " + words[i];
				points.Add(target.transform.position);
			}
		}
		if (points.Count == 0) return "touch what?";
		if (Camera.main == null) return "this scene takes no touches";
		foreach (Vector3 point in points)
		{
			Input.SetMouse(true, Camera.main.WorldToScreenPoint(point));
			Engine.Step(FrameTime);
		}
		Input.SetMouse(false, Camera.main.WorldToScreenPoint(points[points.Count - 1]));
		Wait(0.5f);
		return null;
	}

	// visible: active, its renderer (if any) on, and no hidden panel above it
	static bool IsVisible(Transform t)
	{
		if (!t.gameObject.activeInHierarchy) return false;
		Renderer r = t.gameObject.renderer;
		if (r != null && !r.enabled) return false;
		for (; t != null; t = t.parent)
		{
			UIPanelBase panel = (UIPanelBase)t.GetComponent(typeof(UIPanelBase));
			if (panel != null && !panel.IsShown) return false;
		}
		return true;
	}

	public static string Show()
	{
		var sb = new System.Text.StringBuilder();
		sb.AppendLine("scene: " + Application.loadedLevelName);
		sb.AppendLine("stars: " + GameSaveManager.GetPointer().GetNumStars() + "  energy: " + GameSaveManager.GetPointer().GetNumEnergy());
		TDLevelManager level = TDLevelManager.m_Singleton;
		if (level != null) sb.AppendLine("level: energy award x" + F(level.m_LevelEnergyAwardMultipl) + ", stars from " + F(level.m_ThreeStarsMinEnergyPercent) + "% / " + F(level.m_TwoStarsMinEnergyPercent) + "% crystal life");
		foreach (GameObject go in Engine.SceneObjects)
		{
			if (go.transform.parent == null) ShowObject(go.transform, "", sb);
		}
		foreach (string label in GUI.labels) sb.AppendLine("gui: " + label);
		return sb.ToString();
	}

	static string F(float value)
	{
		return value.ToString("0.##", CultureInfo.InvariantCulture);
	}

	// an animal's values, as the village upgrades and its modifiers leave them
	static string Stats(UserControlledLogic animal)
	{
		ShootingObject shoot = (ShootingObject)animal.GetComponent(typeof(ShootingObject));
		UpgradableObjectTD upgradable = (UpgradableObjectTD)animal.GetComponent(typeof(UpgradableObjectTD));
		HeroSpellsChooser spells = (HeroSpellsChooser)animal.GetComponent(typeof(HeroSpellsChooser));
		string text = "range " + F(shoot.m_Range) + " damage " + F(shoot.GetDamage().GetCurrVal()) + " interval " + F(shoot.m_ShootInterval)
			+ " speed " + F(((MovableObject)animal.GetComponent(typeof(MovableObject))).GetCurrMovingSpeed())
			+ " regeneration " + F(((LivingObject)animal.GetComponent(typeof(LivingObject))).m_LifeRegenerationPerSec) + " bounces " + shoot.m_NumBulletBounces;
		if ((shoot.m_CurrentIgnoredTargetsMask & (int)GridObject.ESpecialAttributes.Armored) != 0) text += ", ignores armored";
		if (animal.IsStaticBehaviorChangeEnabled()) text += ", behaviour change";
		if (upgradable != null && upgradable.GetNumUpgrades() > 0) text += ", upgrades " + upgradable.GetNumUpgrades();
		if (spells != null) text += ", spells " + spells.GetSpellsLeft() + "/" + spells.m_NumSpells;
		return text;
	}

	static void ShowObject(Transform t, string indent, System.Text.StringBuilder sb)
	{
		if (!t.gameObject.activeInHierarchy) return;
		UIPanelBase panel = (UIPanelBase)t.GetComponent(typeof(UIPanelBase));
		if (panel != null)
		{
			if (!panel.IsShown) return;
			sb.AppendLine(indent + "[" + t.name + "]");
			indent += "  ";
		}
		Renderer r = t.gameObject.renderer;
		bool shown = r == null || r.enabled;
		SpriteText text = (SpriteText)t.GetComponent(typeof(SpriteText));
		if (text != null && shown) sb.AppendLine(indent + t.name + ": " + text.Text);
		AutoSpriteControlBase control = (AutoSpriteControlBase)t.GetComponent(typeof(AutoSpriteControlBase));
		if (control != null && shown)
		{
			UIStateToggleBtn toggle = control as UIStateToggleBtn;
			sb.AppendLine(indent + "<" + t.name + ">" + (toggle != null ? " " + toggle.StateName : "") + (control.controlIsEnabled ? "" : " (disabled)"));
		}
		if (r != null && r.enabled && t.gameObject.GetComponents(typeof(Component)).Length == 2) sb.AppendLine(indent + "(" + t.name + ")");
		LivingObject unit = (LivingObject)t.GetComponent(typeof(LivingObject));
		if (unit != null) sb.AppendLine(indent + "unit " + t.name + " life " + unit.Life.ToString("0.#", CultureInfo.InvariantCulture) + "/" + unit.GetMaxLife().ToString("0.#", CultureInfo.InvariantCulture) + " at " + t.position);
		UserControlledLogic animal = (UserControlledLogic)t.GetComponent(typeof(UserControlledLogic));
		if (animal != null) sb.AppendLine(indent + "  " + Stats(animal));
		foreach (Transform child in t) ShowObject(child, indent, sb);
	}
}
