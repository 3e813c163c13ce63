// Stand-in for UnityEngine (Unity engine): Camera (orthographic screen/world mapping) and renderers, meshes, canvas as plain holders (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TransparencySortMode { Default, Perspective, Orthographic, CustomAxis }

	public class Camera : Behaviour
	{
		internal static readonly List<Camera> all = new List<Camera>();
		public Camera() { all.Add(this); }

		// the enabled camera tagged MainCamera, else the first enabled camera created
		public static Camera main
		{
			get
			{
				// With no enabled camera tagged MainCamera, Unity returns null rather than falling
				// back to another camera.
				all.RemoveAll(c => c.destroyed);
				Camera first = null;
				foreach (Camera c in all)
				{
					if (!c.isActiveAndEnabled) continue;
					if (c.m_go.tag == "MainCamera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		public bool orthographic = true;
		public float orthographicSize = 5f;
		public RenderTexture targetTexture;
		public TransparencySortMode transparencySortMode;
		public Vector3 transparencySortAxis = Vector3.forward;
		[SerializeField] float m_aspect = -1f;
		public float aspect { get { return m_aspect > 0 ? m_aspect : (float)pixelWidth / pixelHeight; } set { m_aspect = value; } }
		public void ResetAspect() { m_aspect = -1f; }
		public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
		public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

		// orthographic camera looking along +z from its position
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// Camera rotation is ignored here, unlike Unity, whose screen and world mapping
			// follows the camera's orientation.
			Vector3 c = transform.position;
			float h = orthographicSize, w = h * aspect;
			return new Vector3(c.x + (p.x / pixelWidth * 2 - 1) * w, c.y + (p.y / pixelHeight * 2 - 1) * h, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float h = orthographicSize, w = h * aspect;
			return new Vector3(((p.x - c.x) / w + 1) / 2 * pixelWidth, ((p.y - c.y) / h + 1) / 2 * pixelHeight, p.z - c.z);
		}
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		[SerializeField] MaterialPropertyBlock m_block;
		public void SetPropertyBlock(MaterialPropertyBlock properties) { m_block = new MaterialPropertyBlock(); foreach (var kv in properties.props) m_block.props[kv.Key] = kv.Value; }
		public void GetPropertyBlock(MaterialPropertyBlock dest) { dest.props.Clear(); if (m_block != null) foreach (var kv in m_block.props) dest.props[kv.Key] = kv.Value; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector2[] uv = new Vector2[0], uv2 = new Vector2[0];
		public Color32[] colors32 = new Color32[0];
	}

	public class MeshFilter : Component
	{
		[SerializeField] Mesh m_mesh;
		public Mesh mesh => m_mesh ?? (m_mesh = new Mesh());
	}

	public class Canvas : Behaviour { }
}
