// Stand-in for Unity's UnityEngine (Unity 4.x API) so the game's scripts run in a console host; not the real engine.
// Debug, Time, Input, Application, Resources, yield instructions, WWW, assets, Profiler, GUI.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        static bool s_Wanted, s_Held, s_Was;
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int button) => button == 0 && s_Held;
        public static bool GetMouseButtonDown(int button) => button == 0 && s_Held && !s_Was;
        public static bool GetMouseButtonUp(int button) => button == 0 && !s_Held && s_Was;
        // host side: button 0 and the pointer, read by the next frames
        public static void SetMouse(bool held, Vector3 position) { s_Wanted = held; mousePosition = position; }
        internal static void NewFrame() { s_Was = s_Held; s_Held = s_Wanted; }
        internal static void Clear() { s_Wanted = s_Held = s_Was = false; mousePosition = Vector3.zero; }
    }

    public static class Application
    {
        public static readonly List<string> openedURLs = new List<string>();
        public static bool quitRequested;
        public static string loadedLevelName { get; internal set; } = "";
        public static void LoadLevel(string name) { Engine.QueueLoad(name, false); }
        public static void LoadLevelAdditive(string name) { Engine.QueueLoad(name, true); }
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
        public static void OpenURL(string url) { openedURLs.Add(url); Debug.Log("Application.OpenURL " + url); }
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.LoadResource(path);
        public static Object Load(string path, Type type) { Object o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
        public static Object[] FindObjectsOfTypeAll(Type type) => Engine.Find(type, true).ToArray();
        public static AsyncOperation UnloadUnusedAssets() => Engine.NewOp(null);
    }

    public class YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal int m_Frame;
        internal Action m_OnDone;
        public bool isDone { get; private set; }
        internal void Complete() { m_OnDone?.Invoke(); isDone = true; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal bool m_Done;
        internal int m_Frame;   // the frame it last ran in
        internal Coroutine(MonoBehaviour owner) { m_Owner = owner; }
        internal bool Ready()
        {
            if (m_Wait is AsyncOperation) return ((AsyncOperation)m_Wait).isDone;
            if (m_Wait is WWW) return ((WWW)m_Wait).isDone;
            return (m_Wait as Coroutine)?.m_Done != false;
        }
    }

    public class Texture : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text ?? ""; }
        public string text { get; private set; }
    }

    public class AssetBundle : Object
    {
        public void Unload(bool unloadAllLoadedObjects) { Engine.DestroyNow(this); }
    }

    // Reads local files only (a path or a file:// url), at the next frame's step.
    public class WWW : IDisposable
    {
        readonly string m_Path;
        readonly AsyncOperation m_Op;
        public string error { get; private set; }
        public AssetBundle assetBundle { get; private set; }
        public bool isDone => m_Op.isDone;

        public WWW(string url)
        {
            m_Path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
            m_Op = Engine.NewOp(() =>
            {
                if (File.Exists(m_Path)) assetBundle = new AssetBundle { name = Path.GetFileName(m_Path) };
                else error = "Couldn't open file " + m_Path;
            });
        }
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
        public void Dispose() { }
    }

    public static class Profiler
    {
        public static int GetRuntimeMemorySize(Object o) => 1024;
    }

    public static class GUI
    {
        public static readonly List<string> labels = new List<string>();   // this frame's labels
        public static void Label(Rect position, string text) { labels.Add(text); }
    }
}
