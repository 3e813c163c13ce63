// Stand-in for UnityEngine (Unity engine): frame loop, coroutines, Time, Debug, Application, Screen, Input, PlayerPrefs, scenes and the host side (EngineHost).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
#pragma warning disable SYSLIB0050 // Unity's serialization rule reads [Serializable]/[NonSerialized]

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string pendingScene;
		internal static bool inFrame;

		internal static object Call(MethodInfo mi, object target)
		{
			if (mi == null) return null;
			try { return mi.Invoke(target, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}

		static void Collect(Transform t, List<GameObject> l) { l.Add(t.m_go); foreach (Transform c in t.m_children) Collect(c, l); }

		// applies a change of activity (SetActive, reparenting, end of construction) and runs Awake/OnEnable/OnDisable where the state flips
		internal static void ChangeActive(GameObject go, Action change)
		{
			var l = new List<GameObject>();
			Collect(go.m_transform, l);
			var was = new bool[l.Count];
			for (int i = 0; i < l.Count; i++) was[i] = l[i].activeInHierarchy;
			change();
			for (int i = 0; i < l.Count; i++)
			{
				GameObject g = l[i];
				if (g.destroyed) continue;
				bool now = g.activeInHierarchy;
				if (now && !was[i]) g.Activated();
				else if (!now && was[i]) g.Deactivated();
			}
		}

		internal static void Destroy(Object o, float t)
		{
			if ((object)o == null || o.destroyed) return;
			pendingDestroy.Add(new KeyValuePair<Object, double>(o, Time.s_time + t));
		}

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.destroyed) return;
			if (o is GameObject go)
			{
				var l = new List<GameObject>();
				Collect(go.m_transform, l);
				foreach (GameObject g in l) g.Deactivated();
				foreach (GameObject g in l)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb.life.OnDestroy, mb);
				go.m_transform.m_parent?.m_children.Remove(go.m_transform);
				foreach (GameObject g in l)
				{
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
				}
			}
			else if (o is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					mb.DoDisable();
					mb.StopAllCoroutines();
					if (mb.awoken) Call(mb.life.OnDestroy, mb);
				}
				c.m_go?.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		// ---------- Instantiate ----------
		internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return original.CloneAsset();
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (var kv in map)
			{
				if (kv.Key is Behaviour sb) ((Behaviour)kv.Value).m_enabled = sb.m_enabled;
				if (kv.Key is Component sc) CopyFields(sc, (Component)kv.Value, map);
			}
			Transform rt = root.m_transform;
			if (parent != null) rt.SetParent(parent, worldPositionStays);
			else if (src.m_transform.m_parent != null) { rt.position = src.m_transform.position; rt.rotation = src.m_transform.rotation; }
			ChangeActive(root, () => root.isAsset = false);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, true);
			go.m_active = src.m_active; go.tag = src.tag; go.layer = src.layer;
			if (src.m_transform is RectTransform) go.AddComponent<RectTransform>();
			Transform st = src.m_transform, t = go.m_transform;
			t.m_localPosition = st.m_localPosition; t.m_localRotation = st.m_localRotation; t.m_localScale = st.m_localScale;
			map[src] = go;
			map[st] = t;
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed) map[c] = go.AddComponent(c.GetType());
			if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); go.isAsset = false; }
			foreach (Transform ch in st.m_children) CloneTree(ch.m_go, t, map);
			return go;
		}

		static bool Serialized(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && (f.Attributes & FieldAttributes.NotSerialized) == 0
			&& (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth = 0)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f) && CopyValue(f.GetValue(src), f.FieldType, map, depth, out object v)) f.SetValue(dst, v);
		}

		// Unity's rule: Object references remapped into the clone, plain values copied, arrays/lists and [Serializable] classes copied deeply, the rest left as constructed
		static bool CopyValue(object v, Type type, Dictionary<object, object> map, int depth, out object result)
		{
			result = v;
			if (v == null || v is string || type.IsValueType || type.IsEnum) return true;
			if (v is Object o) { if (map.TryGetValue(o, out object m)) result = m; return true; }
			if (depth > 10) return false;
			if (v is Array a && a.Rank == 1)
			{
				Type et = type.GetElementType() ?? a.GetType().GetElementType();
				Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { CopyValue(a.GetValue(i), et, map, depth + 1, out object e); na.SetValue(e, i); }
				result = na;
				return true;
			}
			Type vt = v.GetType();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(vt);
				Type et = vt.GetGenericArguments()[0];
				foreach (object e in (IList)v) { CopyValue(e, et, map, depth + 1, out object ne); nl.Add(ne); }
				result = nl;
				return true;
			}
			if ((vt.Attributes & TypeAttributes.Serializable) != 0 && vt.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(vt))
			{
				object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
				ConstructorInfo ci = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (ci != null) n = ci.Invoke(null);
				CopyFields(v, n, map, depth + 1);
				result = n;
				return true;
			}
			return false;
		}

		// ---------- coroutines ----------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.wait = null; co.endOfFrame = false;
			while (!co.done)
			{
				if (co.stack.Count == 0) { co.done = true; return; }
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (!moved) { co.stack.Pop(); continue; }
				object y = top.Current;
				co.yieldFrame = Time.frameCount;
				if (y is WaitForSeconds w) { co.until = Time.s_time + w.seconds; co.wait = w; return; }
				if (y is WaitForEndOfFrame) { co.endOfFrame = true; return; }
				if (y is CustomYieldInstruction || y is Coroutine || y is AsyncOperation) { co.wait = y; return; }
				if (y is IEnumerator e2) { co.stack.Push(e2); continue; }
				return;
			}
		}

		static bool Ready(Coroutine co)
		{
			if (co.endOfFrame || co.yieldFrame >= Time.frameCount) return false;
			switch (co.wait)
			{
				case WaitForSeconds _: return Time.s_time >= co.until - 1e-6;
				case CustomYieldInstruction c: return !c.keepWaiting;
				case Coroutine c: return c.done;
				case AsyncOperation a: return a.isDone;
				default: return true;
			}
		}

		static bool Alive(Coroutine co)
		{
			if (!co.done && (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)) co.done = true;
			return !co.done;
		}

		// ---------- the frame ----------
		internal static void Frame()
		{
			inFrame = true;
			Time.Advance();
			Input.NextFrame();
			behaviours.RemoveAll(b => b.destroyed);
			objects.RemoveAll(g => g.destroyed);
			MonoBehaviour[] bs = behaviours.ToArray();
			foreach (MonoBehaviour b in bs) if (!b.destroyed && !b.started && b.isActiveAndEnabled) b.DoStart();
			bs = behaviours.ToArray();
			foreach (MonoBehaviour b in bs) if (b.started && !b.destroyed && b.isActiveAndEnabled && b.life.Update != null) Call(b.life.Update, b);
			foreach (AsyncOperation op in operations.ToArray()) op.Poll();
			operations.RemoveAll(op => op.fired);
			foreach (Coroutine co in coroutines.ToArray()) if (Alive(co) && Ready(co)) Step(co);
			foreach (MonoBehaviour b in bs) if (b.started && !b.destroyed && b.isActiveAndEnabled && b.life.LateUpdate != null) Call(b.life.LateUpdate, b);
			foreach (Coroutine co in coroutines.ToArray()) if (Alive(co) && co.endOfFrame) Step(co);
			coroutines.RemoveAll(co => co.done);
			for (int i = 0; i < pendingDestroy.Count; i++)
			{
				var kv = pendingDestroy[i];
				if (kv.Value <= Time.s_time + 1e-6) { pendingDestroy.RemoveAt(i--); DestroyNow(kv.Key); }
			}
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
			inFrame = false;
		}

		internal static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action create))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.m_transform.m_parent == null && !go.ddol && !go.isAsset) DestroyNow(go);
			create();
		}

		// destroys everything as a quit would (OnDisable/OnDestroy run), then forgets it
		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.m_transform.m_parent == null) DestroyNow(go);
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); Camera.all.Clear(); Collider2D.all.Clear(); coroutines.Clear(); operations.Clear(); pendingDestroy.Clear();
			pendingScene = null;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, endOfFrame;
		internal object wait;
		internal int yieldFrame;
		internal double until;
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}
	// done from the frame after it was created (web requests, scene loads)
	public class AsyncOperation : YieldInstruction
	{
		internal readonly int startFrame = Time.frameCount;
		internal bool fired;
		Action<AsyncOperation> m_completed;
		public AsyncOperation() { Engine.operations.Add(this); }
		public virtual bool isDone => Time.frameCount > startFrame;
		public float progress => isDone ? 1f : 0f;
		public event Action<AsyncOperation> completed
		{
			add { if (fired) value(this); else m_completed += value; }
			remove { m_completed -= value; }
		}
		internal void Poll()
		{
			if (fired || !isDone) return;
			fired = true;
			try { m_completed?.Invoke(this); } catch (Exception e) { Debug.LogException(e); }
		}
	}

	public static class Time
	{
		internal static double s_time, s_unscaled;
		/// <summary>
		/// Each frame advances time by exactly 1/60 second, scaled by timeScale, however much real
		/// time passed. Unity measures the real frame duration.
		/// </summary>
		internal static void Advance()
		{
			frameCount++;
			s_unscaled += 1.0 / 60;
			s_time += 1.0 / 60 * timeScale;
		}
		internal static void Reset() { s_time = s_unscaled = 0; frameCount = 0; timeScale = 1; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;
		public static float time => (float)s_time;
		/// <summary>
		/// realtimeSinceStartup also counts frames at 1/60 second each rather than wall-clock time
		/// as in Unity, so it only moves when a frame runs.
		/// </summary>
		public static float realtimeSinceStartup => (float)s_unscaled;
		public static float deltaTime => 1f / 60 * timeScale;
		public static float unscaledDeltaTime => 1f / 60;
	}

	public static class Debug
	{
		/// <summary>
		/// Output goes to EngineHost.Log as one line with a level prefix such as "[Error] ", not to
		/// Unity's console with a log type.
		/// </summary>
		static void Out(string prefix, object message) => EngineHost.Log?.Invoke(prefix + (message ?? "Null"));
		public static void Log(object message) => Out("", message);
		public static void LogWarning(object message) => Out("[Warning] ", message);
		public static void LogError(object message) => Out("[Error] ", message);
		public static void LogException(Exception e) => Out("[Exception] ", e);
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian,
		Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
		ChineseSimplified, ChineseTraditional, Unknown
	}
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static string s_data;
		public static string persistentDataPath
		{
			get { return s_data ?? (s_data = Path.Combine(AppContext.BaseDirectory, "data")); }
			internal set { s_data = value; }
		}
		public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		public static string temporaryCachePath => Path.Combine(persistentDataPath, "cache");
		/// <summary>
		/// version, productName and identifier are fixed here. Unity reads them from the build's
		/// player settings.
		/// </summary>
		public static string version => "1.0.0";
		public static string productName => "Jigsaw Puzzle";
		public static string identifier => "com.jigsaw.puzzle";
		/// <summary>
		/// targetFrameRate is only stored: frames run when the host calls them, while Unity paces
		/// its frames by this value.
		/// </summary>
		public static int targetFrameRate = -1;
		/// <summary>
		/// systemLanguage is always English here, and internetReachability is always a local
		/// network, whatever the device. Unity queries the device for both.
		/// </summary>
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>
		/// OpenURL only records the address in EngineHost.openedUrls, and Quit only sets
		/// EngineHost.quitRequested. Unity opens the URL in the system browser and ends the player.
		/// </summary>
		public static void OpenURL(string url) => EngineHost.openedUrls.Add(url);
		public static void Quit() => EngineHost.quitRequested = true;
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
		public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
	}
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public static class Screen
	{
		public static int width { get; internal set; } = 1080;
		public static int height { get; internal set; } = 1920;
		internal static Resolution s_resolution = new Resolution { width = 1080, height = 1920, refreshRate = 60 };
		public static Resolution currentResolution => s_resolution;
		/// <summary>
		/// dpi is fixed at 440, and safeArea always covers the whole screen with no insets, whereas
		/// Unity reports the device's values.
		/// </summary>
		public static float dpi => 440f;
		public static Rect safeArea => new Rect(0, 0, width, height);
		/// <summary>
		/// Setting orientation here only stores the value: width and height are not swapped and
		/// nothing rotates, while Unity rotates the screen.
		/// </summary>
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static bool autorotateToLandscapeRight;
		/// <summary>
		/// fullscreen is ignored. Unity uses it to switch between fullscreen and windowed.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		static readonly List<KeyCode> keysPending = new List<KeyCode>(), keysDown = new List<KeyCode>();
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		internal static void PressKey(KeyCode key) => keysPending.Add(key);

		enum Ev { Down, Move, Up }
		static readonly Queue<KeyValuePair<Ev, Vector2>> queue = new Queue<KeyValuePair<Ev, Vector2>>();
		static Vector2 pos, lastPos;
		static bool touching, moved;
		static TouchPhase phase;
		static int count;
		public static bool multiTouchEnabled = true;
		public static int touchCount => count;
		public static Vector3 mousePosition => pos;
		/// <summary>
		/// Only one finger is modelled: index 0 is the sole valid touch and fingerId is always 0,
		/// whereas Unity reports each finger on the screen.
		/// </summary>
		public static Touch GetTouch(int index)
		{
			if (index != 0 || count == 0) throw new ArgumentException("Index out of bounds.");
			return new Touch { position = pos, deltaPosition = pos - lastPos, phase = phase };
		}
		public static bool GetMouseButton(int button) => button == 0 && count > 0 && phase != TouchPhase.Ended;
		public static bool GetMouseButtonDown(int button) => button == 0 && count > 0 && phase == TouchPhase.Began;

		internal static void Feed(int kind, Vector2 p) => queue.Enqueue(new KeyValuePair<Ev, Vector2>((Ev)kind, p));
		internal static void Reset() { keysPending.Clear(); keysDown.Clear(); queue.Clear(); touching = moved = false; count = 0; pos = lastPos = Vector2.zero; }
		internal static void NextFrame()
		{
			keysDown.Clear(); keysDown.AddRange(keysPending); keysPending.Clear();
			Vector2 before = pos;
			bool phaseSet = false;
			while (queue.Count > 0)
			{
				var e = queue.Peek();
				if (e.Key == Ev.Move) { if (touching || phaseSet) { pos = e.Value; moved = true; } queue.Dequeue(); continue; }
				if (phaseSet) break;
				queue.Dequeue();
				phaseSet = true;
				if (e.Key == Ev.Down) { phase = TouchPhase.Began; count = 1; touching = true; pos = before = e.Value; }
				else if (touching) { phase = TouchPhase.Ended; touching = false; }
				else phaseSet = false;
			}
			if (!phaseSet)
			{
				if (touching) phase = moved ? TouchPhase.Moved : TouchPhase.Stationary;
				else count = 0;
			}
			lastPos = before;
			moved = false;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> data;
		static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
		static Dictionary<string, string> Data
		{
			get
			{
				if (data == null) Load();
				return data;
			}
		}
		internal static void Load()
		{
			data = File.Exists(FilePath)
				? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
				: new Dictionary<string, string>();
		}
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(Data));
		}
		/// <summary>
		/// Every set writes the whole file at once. Unity keeps changes in memory and writes them
		/// on Save or when the application quits.
		/// </summary>
		static void Set(string key, string value) { Data[key] = value; Save(); }
		static string Get(string key, char type) => Data.TryGetValue(key, out string v) && v.Length > 0 && v[0] == type ? v.Substring(2) : null;
		public static void SetInt(string key, int value) => Set(key, "i:" + value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Set(key, "s:" + value);
		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v != null ? int.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue; }
		public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
	}

	/// <summary>Host side of the engine: used by the player program and the tests, never by game code.</summary>
	public static class EngineHost
	{
		public static Action<string> Log = Console.WriteLine;
		public static List<string> openedUrls = new List<string>();
		public static bool quitRequested;

		public static void Init(string dataFolder, int screenWidth = 1920, int screenHeight = 1080)
		{
			Engine.Reset();
			Time.Reset();
			Input.Reset();
			Random.InitState(20240601);
			Resources.ClearCache();
			openedUrls.Clear();
			quitRequested = false;
			Application.persistentDataPath = Path.GetFullPath(dataFolder);
			Directory.CreateDirectory(Application.persistentDataPath);
			PlayerPrefs.Load();
			Screen.width = screenWidth; Screen.height = screenHeight;
			Screen.s_resolution = new Resolution { width = screenWidth, height = screenHeight, refreshRate = 60 };
			Application.targetFrameRate = -1;
		}

		public static void RegisterScene(string name, Action createRoots) => Engine.scenes[name] = createRoots;

		public static void Frame() => Engine.Frame();
		public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }
		public static void Seconds(float s) => Frames((int)Math.Ceiling(s * 60 - 1e-3));

		public static void TouchDown(Vector2 pos) => Input.Feed(0, pos);
		public static void TouchMove(Vector2 pos) => Input.Feed(1, pos);
		public static void TouchUp() => Input.Feed(2, Vector2.zero);
		// a key (the device's back button is KeyCode.Escape) pressed during the next frame
		public static void KeyPress(KeyCode key) => Input.PressKey(key);

		// what the main camera shows of the world: one line per active mesh showing a region of a texture,
		// "name x y rot u v": screen position of its centre, rotation in degrees, the region's left-bottom uv
		public static string CameraView()
		{
			Camera cam = Camera.main;
			var sb = new System.Text.StringBuilder();
			if (cam == null) return string.Empty;
			foreach (GameObject go in Engine.objects)
			{
				MeshFilter mf = go.GetComponent<MeshFilter>();
				if (!go.activeInHierarchy || go.GetComponent<MeshRenderer>() == null || mf == null || mf.mesh.uv.Length == 0) continue;
				Vector3 p = cam.WorldToScreenPoint(go.transform.position);
				if (p.x < 0 || p.y < 0 || p.x > Screen.width || p.y > Screen.height) continue;
				sb.Append(FormattableString.Invariant($"{go.name} {p.x:F0} {p.y:F0} {go.transform.eulerAngles.z:F0} {mf.mesh.uv[0].x:F4} {mf.mesh.uv[0].y:F4}\n"));
			}
			return sb.ToString();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Unity loads the scene at the end of the running frame; a call from the host loads it at once
		public static void LoadScene(string sceneName)
		{
			if (Engine.inFrame) Engine.pendingScene = sceneName;
			else Engine.LoadScene(sceneName);
		}
	}
}
