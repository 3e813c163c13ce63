// Stand-in for UnityEngine (Unity engine): textures with real pixels, sprites, materials, text assets, Resources, prefab descriptions and asset bundles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
	public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }
	public enum RenderTextureReadWrite { Default, Linear, sRGB }

	public class Texture : Object
	{
		internal int m_width, m_height;
		public virtual int width { get { return m_width; } set { m_width = value; } }
		public virtual int height { get { return m_height; } set { m_height = value; } }
		public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
		// pixel storage (row 0 at the bottom, as Unity)
		internal Color32[] px = new Color32[0];
		internal void Alloc(int w, int h) { m_width = w; m_height = h; px = new Color32[w * h]; }
		internal override Object CloneAsset() { var t = (Texture)base.CloneAsset(); t.px = (Color32[])px.Clone(); return t; }
	}

	public class Texture2D : Texture
	{
		public TextureFormat format { get; private set; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// mipChain is ignored, so no mip levels are built. Unity allocates a mip chain when it is
		/// true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { format = textureFormat; Alloc(width, height); }
		/// <summary>
		/// linear is ignored as well. Unity uses it to choose linear rather than sRGB colour
		/// handling.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height, textureFormat, mipChain) { }

		void Check(int x, int y, int w, int h)
		{
			if (x < 0 || y < 0 || w < 0 || h < 0 || x + w > m_width || y + h > m_height)
				throw new ArgumentException("Texture rectangle is out of bounds (" + x + "," + y + " " + w + "x" + h + " in " + m_width + "x" + m_height + ")");
		}
		public Color[] GetPixels() => GetPixels(0, 0, m_width, m_height);
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Check(x, y, blockWidth, blockHeight);
			var r = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = px[(y + j) * m_width + x + i];
			return r;
		}
		public void SetPixels(Color[] colors) => SetPixels(0, 0, m_width, m_height, colors);
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			Check(x, y, blockWidth, blockHeight);
			if (colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) px[(y + j) * m_width + x + i] = colors[j * blockWidth + i];
		}
		public Color32[] GetPixels32() => (Color32[])px.Clone();
		public void SetPixels32(Color32[] colors) => SetPixels32(0, 0, m_width, m_height, colors);
		public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors)
		{
			Check(x, y, blockWidth, blockHeight);
			if (colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
			for (int j = 0; j < blockHeight; j++) Array.Copy(colors, j * blockWidth, px, (y + j) * m_width + x, blockWidth);
		}
		int Wrap(int v, int size) => wrapMode == TextureWrapMode.Repeat ? ((v % size) + size) % size : Math.Max(0, Math.Min(size - 1, v));
		public Color GetPixel(int x, int y) => px[Wrap(y, m_height) * m_width + Wrap(x, m_width)];
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < m_width && y < m_height) px[y * m_width + x] = c; }
		public Color GetPixelBilinear(float u, float v)
		{
			float fx = u * m_width - 0.5f, fy = v * m_height - 0.5f;
			int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
			float tx = fx - x0, ty = fy - y0;
			Color a = Color.LerpUnclamped(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
			Color b = Color.LerpUnclamped(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
			return Color.LerpUnclamped(a, b, ty);
		}
		/// <summary>
		/// Both Apply overloads do nothing. Pixels live only in px, so Blit and every read see
		/// SetPixel changes at once, while in Unity the GPU copy is updated only after Apply.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }

		// copies from RenderTexture.active (the rect in its pixels, bottom-left origin)
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			// With no active RenderTexture, Unity reads from the screen, but this stub copies
			// nothing and returns.
			Texture src = RenderTexture.active;
			if (src == null) return;
			for (int j = 0; j < (int)source.height; j++)
				for (int i = 0; i < (int)source.width; i++)
				{
					int sx = (int)source.x + i, sy = (int)source.y + j, dx = destX + i, dy = destY + j;
					if (sx < 0 || sy < 0 || sx >= src.m_width || sy >= src.m_height || dx >= m_width || dy >= m_height) continue;
					px[dy * m_width + dx] = src.px[sy * src.m_width + sx];
				}
		}

		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult img;
			try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			if (format != TextureFormat.RGB24) format = TextureFormat.RGBA32;
			Alloc(img.Width, img.Height);
			byte[] d = img.Data;
			for (int y = 0; y < m_height; y++)
			{
				int row = (m_height - 1 - y) * m_width * 4;
				for (int x = 0; x < m_width; x++)
				{
					int o = row + x * 4;
					px[y * m_width + x] = new Color32(d[o], d[o + 1], d[o + 2], d[o + 3]);
				}
			}
			return true;
		}
		byte[] TopDownRgba()
		{
			var d = new byte[m_width * m_height * 4];
			for (int y = 0; y < m_height; y++)
				for (int x = 0; x < m_width; x++)
				{
					Color32 c = px[y * m_width + x];
					int o = ((m_height - 1 - y) * m_width + x) * 4;
					d[o] = c.r; d[o + 1] = c.g; d[o + 2] = c.b; d[o + 3] = c.a;
				}
			return d;
		}
		public byte[] EncodeToPNG()
		{
			using (var ms = new MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WritePng(TopDownRgba(), m_width, m_height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
				return ms.ToArray();
			}
		}
		public byte[] EncodeToJPG(int quality = 75)
		{
			using (var ms = new MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WriteJpg(TopDownRgba(), m_width, m_height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms, quality);
				return ms.ToArray();
			}
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTextureFormat format;
		public int depth;
		public bool useMipMap;
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.depth = depth; this.format = format; Alloc(width, height); }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth, format) { }
	}

	public static class Graphics
	{
		// no shading: copies the source pixels (scaled to fit) so a later ReadPixels sees them
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
			// mat is ignored. Unity leaves dest as RenderTexture.active after a Blit, but this
			// stub leaves RenderTexture.active unchanged. Scaling picks the nearest source pixel:
			// a 4-wide source into a 2-wide dest reads source columns 0 and 2.
			if (source == null || dest == null || source.m_width == 0 || source.m_height == 0) return;
			for (int y = 0; y < dest.m_height; y++)
				for (int x = 0; x < dest.m_width; x++)
					dest.px[y * dest.m_width + x] = source.px[(y * source.m_height / dest.m_height) * source.m_width + x * source.m_width / dest.m_width];
		}
	}

	public class WebCamTexture : Texture
	{
		// one back camera; what it films is a plain grey picture
		public static WebCamDevice[] devices => new[] { new WebCamDevice { name = "Back Camera", isFrontFacing = false } };
		public bool isPlaying { get; private set; }
		/// <summary>
		/// deviceName is ignored and the requested size is allocated at once. Unity may open a size
		/// the camera supports and reports the real size only once the camera is running.
		/// </summary>
		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight) { Alloc(requestedWidth, requestedHeight); }
		public void Play() { isPlaying = true; for (int i = 0; i < px.Length; i++) px[i] = new Color32(128, 128, 128, 255); }
		public void Stop() { isPlaying = false; }
		public Color32[] GetPixels32() => (Color32[])px.Clone();
	}
	public struct WebCamDevice
	{
		public string name { get; internal set; }
		public bool isFrontFacing { get; internal set; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect => rect;
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }
		public Bounds bounds => new Bounds(new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0), new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			if (texture == null) return null;
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture.name };
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Returns a new Shader for any name. Unity returns null when no shader of that name is
		/// available.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		internal Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }
		internal override Object CloneAsset() { var m = (Material)base.CloneAsset(); m.props = new Dictionary<string, object>(props); return m; }
		public void SetFloat(string n, float v) => props[n] = v;
		public float GetFloat(string n) => props.TryGetValue(n, out object v) && v is float f ? f : 0f;
		public void SetTexture(string n, Texture v) => props[n] = v;
		public Texture GetTexture(string n) => props.TryGetValue(n, out object v) ? v as Texture : null;
	}

	public sealed class MaterialPropertyBlock
	{
		internal Dictionary<string, object> props = new Dictionary<string, object>();
		public void SetFloat(string n, float v) => props[n] = v;
		public float GetFloat(string n) => props.TryGetValue(n, out object v) && v is float f ? f : 0f;
	}

	/// <summary>
	/// A clip here carries no sample data, unlike a Unity AudioClip.
	/// </summary>
	public sealed class AudioClip : Object { }

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_bytes = System.Text.Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public byte[] bytes => m_bytes;
		public string text
		{
			get
			{
				int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return System.Text.Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
			}
		}
		public override string ToString() => text;
	}

	// loading of asset files from a folder (Resources/, an unpacked asset bundle)
	internal static class AssetFiles
	{
		static readonly string[] TextExt = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };
		static readonly string[] ImageExt = { ".png", ".jpg", ".jpeg" };
		static readonly string[] AudioExt = { ".mp3", ".wav", ".ogg" };
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		static bool Fits(string file, Type type)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			if (ext == ".meta" || ext == ".sprites") return false;
			if (type == typeof(Object)) return true;
			if (type == typeof(TextAsset)) return TextExt.Contains(ext);
			if (type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Sprite)) return ImageExt.Contains(ext);
			if (type == typeof(GameObject)) return ext == ".prefab";
			if (type == typeof(Material)) return ext == ".mat";
			if (type == typeof(AudioClip)) return AudioExt.Contains(ext);
			return false;
		}

		// case-insensitive look-up of a directory below root
		internal static string Dir(string root, string relDir)
		{
			string dir = root;
			foreach (string part in relDir.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (!Directory.Exists(dir)) return null;
				string next = Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase));
				if (next == null) return null;
				dir = next;
			}
			return Directory.Exists(dir) ? dir : null;
		}

		internal static string Find(string root, string path, Type type)
		{
			path = path.Replace('\\', '/').Trim('/');
			int slash = path.LastIndexOf('/');
			string dir = Dir(root, slash < 0 ? "" : path.Substring(0, slash));
			if (dir == null) return null;
			string name = path.Substring(slash + 1);
			return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
				.FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase) && Fits(f, type));
		}

		static string Kind(string file, Type type)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			if (type == typeof(Sprite)) return "sprite";
			if (ImageExt.Contains(ext)) return "texture";
			if (ext == ".prefab") return "prefab";
			if (ext == ".mat") return "material";
			if (AudioExt.Contains(ext)) return "audio";
			return "text";
		}

		internal static Object Load(string file, Type type)
		{
			string kind = Kind(file, type), key = file + "|" + kind;
			if (cache.TryGetValue(key, out Object o) && o) return o;
			string name = Path.GetFileNameWithoutExtension(file);
			switch (kind)
			{
				case "sprite": o = Sprites(file)[0]; break;
				case "texture": o = Texture(file); break;
				case "prefab": o = Prefab.Parse(File.ReadAllLines(file), name); break;
				case "material": o = new Material((Shader)null) { name = name }; break;
				case "audio": o = new AudioClip { name = name }; break;
				default: o = new TextAsset(File.ReadAllBytes(file)) { name = name }; break;
			}
			return cache[key] = o;
		}

		static Texture2D Texture(string file)
		{
			string key = file + "|texture";
			if (cache.TryGetValue(key, out Object o) && o) return (Texture2D)o;
			var tex = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(file) };
			tex.LoadImage(File.ReadAllBytes(file));
			cache[key] = tex;
			return tex;
		}

		// the sprites of an image: those listed in "<name>.sprites" beside it (a line "name x y width height [pivotX pivotY]",
		// pixels from the bottom-left), else one sprite of the whole image
		internal static Sprite[] Sprites(string file)
		{
			string key = file + "|sprites";
			if (cache.TryGetValue(key, out Object o) && o) return ((SpriteSheet)o).sprites;
			Texture2D tex = Texture(file);
			var list = new List<Sprite>();
			string sheet = Path.ChangeExtension(file, ".sprites");
			if (File.Exists(sheet))
			{
				foreach (string line in File.ReadAllLines(sheet))
				{
					string[] p = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
					if (p.Length < 5 || p[0].StartsWith("#")) continue;
					float F(int i, float d) => p.Length > i ? float.Parse(p[i], System.Globalization.CultureInfo.InvariantCulture) : d;
					Sprite s = Sprite.Create(tex, new Rect(F(1, 0), F(2, 0), F(3, 0), F(4, 0)), new Vector2(F(5, 0.5f), F(6, 0.5f)));
					s.name = p[0];
					list.Add(s);
				}
			}
			else list.Add(Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)));
			cache[key] = new SpriteSheet { sprites = list.ToArray() };
			return list.ToArray();
		}
		class SpriteSheet : Object { public Sprite[] sprites; }

		internal static Object[] LoadAll(string root, string path, Type type)
		{
			var res = new List<Object>();
			string dir = Dir(root, path);
			IEnumerable<string> files = dir != null
				? Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
				: new[] { Find(root, path, type == typeof(Sprite) ? typeof(Texture2D) : type) };
			foreach (string f in files)
			{
				if (f == null || !Fits(f, type)) continue;
				if (type == typeof(Sprite)) res.AddRange(Sprites(f));
				else res.Add(Load(f, type));
			}
			return res.ToArray();
		}
	}

	// Prefab description: one GameObject a line, two spaces of indentation per level, "name: Comp1, Comp2"; '#' starts a comment
	internal static class Prefab
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		static Type TypeOf(string name)
		{
			if (types.TryGetValue(name, out Type t)) return t;
			t = typeof(GameObject).Assembly.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x) && x.Namespace != null && x.Namespace.StartsWith("UnityEngine"));
			if (t == null)
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					try { t = a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x)); }
					catch (ReflectionTypeLoadException) { }
					if (t != null) break;
				}
			if (t == null) throw new Exception("Prefab component type not found: " + name);
			return types[name] = t;
		}

		internal static GameObject Parse(string[] lines, string assetName)
		{
			GameObject root = null;
			var stack = new List<Transform>();
			foreach (string raw in lines)
			{
				if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("#")) continue;
				int depth = (raw.Length - raw.TrimStart(' ').Length) / 2;
				string line = raw.Trim();
				int colon = line.IndexOf(':');
				string name = colon < 0 ? line : line.Substring(0, colon).Trim();
				var go = new GameObject(name, true);
				if (root == null) root = go;
				else
				{
					Transform parent = stack[Math.Min(depth, stack.Count) - 1];
					go.m_transform.m_parent = parent;
					parent.m_children.Add(go.m_transform);
					go.isAsset = false;
				}
				stack.RemoveRange(Math.Min(depth, stack.Count), stack.Count - Math.Min(depth, stack.Count));
				stack.Add(go.m_transform);
				if (colon >= 0)
					foreach (string c in line.Substring(colon + 1).Split(','))
						if (c.Trim().Length > 0) go.AddComponent(TypeOf(c.Trim()));
			}
			if (root != null) root.name = assetName;
			return root;
		}
	}

	public static class Resources
	{
		static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
		internal static void ClearCache() => AssetFiles.cache.Clear();
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = AssetFiles.Find(Root, path, systemTypeInstance);
			return file == null ? null : AssetFiles.Load(file, systemTypeInstance);
		}
		public static T[] LoadAll<T>(string path) where T : Object => AssetFiles.LoadAll(Root, path, typeof(T)).Cast<T>().ToArray();
		public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest { asset = Load<T>(path) };
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	// An asset bundle is a folder of asset files (or a zip of one, unpacked into the cache folder); assets are found by file name at any depth.
	public class AssetBundle : Object
	{
		internal string root;
		public static AssetBundle LoadFromFile(string path)
		{
			if (Directory.Exists(path)) return new AssetBundle { root = path, name = Path.GetFileName(path) };
			return File.Exists(path) ? LoadFromMemory(File.ReadAllBytes(path)) : null;
		}
		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			string dir = Path.Combine(Application.temporaryCachePath, "bundles", Guid.NewGuid().ToString("N"));
			try
			{
				System.IO.Compression.ZipFile.ExtractToDirectory(new MemoryStream(binary), dir);
			}
			catch (InvalidDataException) { Debug.LogError("Failed to read data for the AssetBundle"); return null; }
			return new AssetBundle { root = dir };
		}
		string FindFile(string name, Type type)
		{
			string n = Path.GetFileNameWithoutExtension(name.Replace('\\', '/'));
			Type look = type == typeof(Sprite) ? typeof(Texture2D) : type;
			foreach (string d in Directory.GetDirectories(root, "*", SearchOption.AllDirectories).Prepend(root))
			{
				string f = AssetFiles.Find(d, n, look);
				if (f != null) return f;
			}
			return null;
		}
		public T LoadAsset<T>(string name) where T : Object
		{
			string f = FindFile(name, typeof(T));
			return f == null ? null : (T)AssetFiles.Load(f, typeof(T));
		}
		public T[] LoadAssetWithSubAssets<T>(string name) where T : Object
		{
			string f = FindFile(name, typeof(T));
			if (f == null) return new T[0];
			return typeof(T) == typeof(Sprite) ? AssetFiles.Sprites(f).Cast<T>().ToArray() : new[] { (T)AssetFiles.Load(f, typeof(T)) };
		}
		/// <summary>
		/// The argument is ignored, so assets already loaded from the bundle stay alive and cached.
		/// Unity destroys them when unloadAllLoadedObjects is true.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}
}
