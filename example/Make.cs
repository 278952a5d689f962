// Helpers of the console host: they build a scene's objects in code, as the Unity editor would.
using UnityEngine;

public static class Make
{
	public static GameObject Obj(string name, Transform parent = null, float x = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, 0, z);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return (T)go.AddComponent(typeof(T));
	}

	public static T Comp<T>(string name, Transform parent = null, float x = 0, float z = 0) where T : Component
	{
		return Add<T>(Obj(name, parent, x, z));
	}

	public static UIInteractivePanel Panel(string name, Transform parent = null, bool hidden = false)
	{
		UIInteractivePanel panel = Comp<UIInteractivePanel>(name, parent);
		panel.startHidden = hidden;
		return panel;
	}

	public static SpriteText Text(string name, Transform parent, string text = "")
	{
		SpriteText sprite = Comp<SpriteText>(name, parent);
		sprite.Text = text;
		return sprite;
	}

	// a text that the game localizes itself (LocalizedTextSprite)
	public static SpriteText Label(string name, Transform parent, string text_id)
	{
		SpriteText sprite = Text(name, parent);
		Add<LocalizedTextSprite>(sprite.gameObject).m_TextId = text_id;
		return sprite;
	}

	public static T Button<T>(string name, Transform parent, MonoBehaviour script, string method) where T : AutoSpriteControlBase
	{
		T button = Comp<T>(name, parent);
		button.scriptWithMethodToInvoke = script;
		button.methodToInvoke = method;
		return button;
	}

	public static UIButton Button(string name, Transform parent, MonoBehaviour script, string method)
	{
		return Button<UIButton>(name, parent, script, method);
	}

	// the objects every scene holds: the localization (kept across loads, a second copy removes itself)
	public static void Persistent()
	{
		Comp<LocalizationSystem>("LocalizationSystem");
	}

	public static BoxCollider Collider(GameObject go, float size = 1)
	{
		BoxCollider box = Add<BoxCollider>(go);
		box.size = new Vector3(size, 1, size);
		return box;
	}
}
