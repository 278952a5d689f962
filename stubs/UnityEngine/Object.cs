// Stand-in for Unity's UnityEngine (Unity 4.x API) so the game's scripts run in a console host; not the real engine.
// Object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, Renderer, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        internal int m_Id = ++s_NextId;
        internal string m_Name = "";
        internal bool m_Destroyed, m_Dying;

        public Object() { Engine.Register(this); }

        public string name
        {
            get { var c = this as Component; return c != null && c.m_GO != null ? c.m_GO.m_Name : m_Name; }
            set { var c = this as Component; if (c != null && c.m_GO != null) c.m_GO.m_Name = value; else m_Name = value; }
        }
        public override string ToString() => name;
        public override bool Equals(object o) => o == null ? IsNull(this) : ReferenceEquals(this, o);
        public override int GetHashCode() => m_Id;

        // Unity's "fake null": a destroyed object compares equal to null and tests false
        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        internal Object CloneAsset()
        {
            var o = (Object)MemberwiseClone();
            o.m_Id = ++s_NextId;
            o.m_Name = m_Name + "(Clone)";
            Engine.Register(o);
            return o;
        }

        public static Object Instantiate(Object original) => Engine.Clone(original, false, Vector3.zero, Quaternion.identity);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, true, position, rotation);
        public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).m_GO : target as GameObject;
            if (!IsNull(go)) go.transform.root.m_GO.m_Keep = true;
        }
        public static Object[] FindObjectsOfType(Type type) => Engine.Find(type, false).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Comps = new List<Component>();
        internal bool m_ActiveSelf = true, m_Prefab, m_Keep;
        readonly Transform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) { m_Name = name; m_Transform = (Transform)Attach(typeof(Transform)); }

        internal Component Attach(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.m_GO = this;
            m_Comps.Add(c);
            return c;
        }

        // kept out of the scene: made by Engine.NewPrefab, or under such an object
        internal bool IsPrefab => m_Prefab || (m_Transform.m_Parent != null && m_Transform.m_Parent.m_GO.IsPrefab);
        public Transform transform => m_Transform;
        public bool activeInHierarchy => m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GO.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        public void SetActive(bool value) { m_ActiveSelf = value; if (value) Engine.AwakeDeferred(this); }
        public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));

        public Component AddComponent(Type componentType) => Engine.AddComponent(this, componentType);
        public Component GetComponent(Type type) => m_Comps.FirstOrDefault(type.IsInstanceOfType);
        public Component GetComponentInChildren(Type type) => Walk().FirstOrDefault(type.IsInstanceOfType);
        public Component[] GetComponentsInChildren(Type type) => Walk().Where(type.IsInstanceOfType).ToArray();
        public Component[] GetComponents(Type type) => m_Comps.Where(type.IsInstanceOfType).ToArray();

        // this object's components, then its children's, depth first
        internal IEnumerable<Component> Walk()
        {
            foreach (Component c in m_Comps.ToArray()) yield return c;
            foreach (Transform t in m_Transform.m_Children.ToArray())
                foreach (Component c in t.m_GO.Walk()) yield return c;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.SceneObjects)
                if (go.m_Name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GO;
        internal bool m_Awoken, m_Started;

        public GameObject gameObject => m_GO;
        public Transform transform => m_GO?.transform;
        public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));
        public Component GetComponent(Type type) => m_GO?.GetComponent(type);
        public Component GetComponentInChildren(Type type) => m_GO?.GetComponentInChildren(type);
        public Component[] GetComponentsInChildren(Type type) => m_GO == null ? new Component[0] : m_GO.GetComponentsInChildren(type);

        // Engine hooks: copy the stand-in's own state on Instantiate; advance each frame (scaled and real delta).
        internal virtual void StubCopy(Component src) { }
        internal virtual void StubStep(float dt, float realDt) { }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        internal override void StubCopy(Component src) { enabled = ((Behaviour)src).enabled; }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 position
        {
            get => m_Parent == null ? localPosition : m_Parent.position + localPosition;
            set => localPosition = m_Parent == null ? value : value - m_Parent.position;
        }
        public Quaternion rotation
        {
            get => m_Parent == null ? localRotation : m_Parent.rotation * localRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Transform parent
        {
            get => m_Parent;
            set
            {
                m_Parent?.m_Children.Remove(this);
                m_Parent = value;
                value?.m_Children.Add(this);
                Engine.AwakeDeferred(m_GO);
            }
        }
        public Transform root => m_Parent == null ? this : m_Parent.root;
        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();
        public Transform Find(string name) => m_Children.FirstOrDefault(c => c.m_GO.m_Name == name);

        public void Translate(float x, float y, float z, Space relativeTo = Space.Self)
        {
            Vector3 translation = new Vector3(x, y, z);
            position += relativeTo == Space.World ? translation : rotation * translation;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        internal override void StubCopy(Component src) { enabled = ((Renderer)src).enabled; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    public enum Space { World = 0, Self = 1 }
}
