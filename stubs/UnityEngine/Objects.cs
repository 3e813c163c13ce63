// Stand-in for UnityEngine (Unity engine): Object/GameObject/Component/Transform hierarchy, life cycle and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		string m_name;
		internal bool destroyed;
		public virtual string name { get { return m_name ?? ""; } set { m_name = value; } }
		public int GetInstanceID() => id;
		internal virtual Object CloneAsset() { var o = (Object)MemberwiseClone(); o.id = ++nextId; return o; }

		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null && destroyed);
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		/// <summary>
		/// A child object here marks its root, so the whole tree is kept; Unity keeps only root
		/// objects and, for a child, just logs a warning.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.ddol = true;
		}
		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, false);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, false);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Engine.Clone(original, parent, worldPositionStays);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, position, rotation, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			T o = (T)Engine.Clone(original, parent, false);
			Transform t = o is GameObject g ? g.transform : (o as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}
		public static Object Instantiate(Object original) => Engine.Clone(original, null, false);
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

	public sealed class GameObject : Object
	{
		internal Transform m_transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool m_active = true;
		internal bool isAsset;   // prefab template (or a clone under construction): never active, never awakes
		internal bool ddol;
		/// <summary>
		/// Any string can be assigned here, whereas Unity throws when a tag not defined in the
		/// project is assigned.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			m_transform = new Transform();
			m_transform.m_go = this;
			components.Add(m_transform);
			Engine.objects.Add(this);
		}

		public Transform transform => m_transform;
		public GameObject gameObject => this;
		public bool activeSelf => m_active;
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
				{
					GameObject g = t.m_go;
					if (!g.m_active || g.isAsset || g.destroyed) return false;
				}
				return true;
			}
		}
		public bool CompareTag(string t) => tag == t;

		public void SetActive(bool value)
		{
			if (m_active == value) return;
			Engine.ChangeActive(this, () => m_active = value);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return m_transform;
			if (type == typeof(RectTransform))
			{
				if (m_transform is RectTransform rt) return rt;
				var nt = new RectTransform();
				m_transform.MoveTo(nt);
				return nt;
			}
			if (typeof(UI.Graphic).IsAssignableFrom(type) || typeof(UI.ScrollRect).IsAssignableFrom(type) || typeof(Canvas).IsAssignableFrom(type)) AddComponent(typeof(RectTransform));
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_go = this;
			components.Add(c);
			if (c is MonoBehaviour mb && activeInHierarchy)
			{
				mb.DoAwake();
				if (mb.enabled && !mb.destroyed && activeInHierarchy) mb.DoEnable();
			}
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in components) if (!c.destroyed && c is T t) l.Add(t); return l.ToArray(); }
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) { var l = new List<T>(); Collect(this, includeInactive, l, true); return l.Count > 0 ? l[0] : default(T); }
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); Collect(this, includeInactive, l, false); return l.ToArray(); }
		static void Collect<T>(GameObject go, bool includeInactive, List<T> l, bool first)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components) if (!c.destroyed && c is T t) { l.Add(t); if (first) return; }
			foreach (Transform ch in go.m_transform.m_children.ToArray()) { Collect(ch.m_go, includeInactive, l, first); if (first && l.Count > 0) return; }
		}
		public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
		public T GetComponentInParent<T>(bool includeInactive)
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				if (!includeInactive && !t.m_go.activeInHierarchy) continue;
				T c = t.m_go.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
				Transform t = go.m_transform;
				bool ok = true;
				for (int i = path.Length - 2; i >= 0 && ok; i--) { t = t.m_parent; ok = t != null && t.name == path[i]; }
				if (ok && (!name.StartsWith("/") || t.m_parent == null)) return go;
			}
			return null;
		}
		// Awake/OnEnable for the behaviours of an object that just became active in the hierarchy
		internal void Activated()
		{
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed || !activeInHierarchy) continue;
				mb.DoAwake();
				if (mb.enabled && !mb.destroyed && activeInHierarchy) mb.DoEnable();
			}
		}
		internal void Deactivated()
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb) { mb.DoDisable(); mb.StopAllCoroutines(); }
		}
	}

	public class Component : Object
	{
		internal GameObject m_go;
		public GameObject gameObject => m_go;
		public Transform transform => m_go?.m_transform;
		public override string name { get { return m_go != null ? m_go.name : base.name; } set { if (m_go != null) m_go.name = value; else base.name = value; } }
		public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
		public bool CompareTag(string t) => m_go.tag == t;
		public T GetComponent<T>() => m_go.GetComponent<T>();
		public Component GetComponent(Type type) => m_go.GetComponent(type);
		public T[] GetComponents<T>() => m_go.GetComponents<T>();
		public T GetComponentInChildren<T>() => m_go.GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => m_go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => m_go.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => m_go.GetComponentInParent<T>(false);
		public T GetComponentInParent<T>(bool includeInactive) => m_go.GetComponentInParent<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (this is MonoBehaviour mb && mb.awoken && m_go != null && m_go.activeInHierarchy)
				{
					if (value) mb.DoEnable(); else mb.DoDisable();
				}
			}
		}
		public bool isActiveAndEnabled => m_enabled && m_go != null && m_go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enableNotified;
		internal LifeCycle life => LifeCycle.Of(GetType());

		internal void DoAwake()
		{
			if (awoken) return;
			awoken = true;
			Engine.behaviours.Add(this);
			Engine.Call(life.Awake, this);
		}
		internal void DoEnable()
		{
			if (enableNotified) return;
			enableNotified = true;
			Engine.Call(life.OnEnable, this);
		}
		internal void DoDisable()
		{
			if (!enableNotified) return;
			enableNotified = false;
			Engine.Call(life.OnDisable, this);
		}
		internal void DoStart()
		{
			started = true;
			if (life.Start != null && Engine.Call(life.Start, this) is IEnumerator e) StartCoroutine(e);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (m_go == null || !m_go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.StartCoroutine(this, routine);
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in Engine.coroutines) if (c.owner == this && c.routine == routine) c.done = true;
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Engine.coroutines) if (c.owner == this) c.done = true;
		}
		public static void print(object message) => Debug.Log(message);
	}

	// life-cycle methods a behaviour class declares (any visibility), looked up once per type
	internal class LifeCycle
	{
		public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy;
		static readonly Dictionary<Type, LifeCycle> cache = new Dictionary<Type, LifeCycle>();
		public static LifeCycle Of(Type t)
		{
			if (cache.TryGetValue(t, out LifeCycle lc)) return lc;
			lc = new LifeCycle();
			foreach (FieldInfo f in typeof(LifeCycle).GetFields())
				if (f.FieldType == typeof(MethodInfo)) f.SetValue(lc, Find(t, f.Name));
			return cache[t] = lc;
		}
		static MethodInfo Find(Type t, string name)
		{
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == 0) return m;
			return null;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		internal Vector3 m_localPosition;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;

		// replace this transform by another (AddComponent<RectTransform>)
		internal void MoveTo(Transform nt)
		{
			GameObject go = m_go;
			nt.m_go = go;
			nt.m_parent = m_parent; nt.m_children = m_children;
			nt.m_localPosition = m_localPosition; nt.m_localRotation = m_localRotation; nt.m_localScale = m_localScale;
			if (m_parent != null) m_parent.m_children[m_parent.m_children.IndexOf(this)] = nt;
			foreach (Transform c in m_children) c.m_parent = nt;
			go.components[go.components.IndexOf(this)] = nt;
			go.m_transform = nt;
			destroyed = true;
		}

		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount => m_children.Count;
		public Transform GetChild(int index) => m_children[index];
		public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.m_children) if (c.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}
		/// <summary>
		/// Every root transform reports index 0 and SetSiblingIndex leaves roots untouched, whereas
		/// Unity orders root objects within their scene and reads and changes their index there.
		/// </summary>
		public int GetSiblingIndex() => m_parent != null ? m_parent.m_children.IndexOf(this) : 0;
		public void SetSiblingIndex(int index)
		{
			if (m_parent == null) return;
			var l = m_parent.m_children;
			l.Remove(this);
			l.Insert(Math.Max(0, Math.Min(index, l.Count)), this);
		}

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, m_parent)) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			Engine.ChangeActive(m_go, () =>
			{
				m_parent?.m_children.Remove(this);
				m_parent = p;
				p?.m_children.Add(this);
			});
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale => m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
			return m_parent == null ? v : m_parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = m_parent == null ? p : m_parent.InverseTransformPoint(p);
			v = Quaternion.Inverse(m_localRotation) * (v - m_localPosition);
			return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2(100, 100);
		/// <summary>
		/// The size is sizeDelta alone, with no anchors or parent size; in Unity that holds only
		/// when the min and max anchors coincide, as sizeDelta is otherwise added to the anchored
		/// span of the parent.
		/// </summary>
		public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
		// bottom-left, top-left, top-right, bottom-right in world space
		public void GetWorldCorners(Vector3[] corners)
		{
			Rect r = rect;
			corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin)); corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
			corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax)); corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
		}
	}
}
