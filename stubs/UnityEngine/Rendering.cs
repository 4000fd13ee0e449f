// Stand-in for the Unity engine: cameras, renderers, materials, meshes, textures, GL, GUI; they keep their values and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { SolidColor = 2, Depth = 3 }
	public enum FogMode { Linear = 1 }

	public class Camera : Behaviour
	{
		static List<Camera> s_cameras = new List<Camera>();
		public Camera() { s_cameras.Add(this); }
		public static Camera current { get; internal set; }	// the camera rendering now (set while the player loop renders)
		public static Camera[] allCameras { get { s_cameras.RemoveAll(c => c.m_destroyed); return s_cameras.FindAll(c => c.isActiveAndEnabled).ToArray(); } }
		float m_aspect;
		public float aspect { get { return m_aspect > 0f ? m_aspect : pixelRect.width / pixelRect.height; } set { m_aspect = value; } }
		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.SolidColor;
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		Rect pixelRect { get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); } }
		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (!orthographic) return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
				float h = orthographicSize, w = h * aspect;
				return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
			}
		}
		public Matrix4x4 worldToCameraMatrix { get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * transform.worldToLocalMatrix; } }
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = worldToCameraMatrix.MultiplyPoint3x4(p);
			Vector4 c = projectionMatrix * new Vector4(v.x, v.y, v.z, 1f);
			if (c.w == 0f) return Vector3.zero;
			Rect r = pixelRect;
			return new Vector3(r.x + (c.x / c.w + 1f) * 0.5f * r.width, r.y + (c.y / c.w + 1f) * 0.5f * r.height, -v.z);
		}
	}

	public class Projector : Behaviour { }

	public class Renderer : Component
	{
		Material[] m_materials = new Material[] { new Material("") };
		public bool enabled { get; set; } = true;
		/// <summary>
		/// Returns the stored first material itself; Unity's getter returns a copy unique to this
		/// renderer, so in this stub changing it also changes that material wherever else it is
		/// assigned.
		/// </summary>
		public Material material { get { return m_materials.Length > 0 ? m_materials[0] : null; } set { m_materials = new Material[] { value }; } }
		public Material[] materials { get { return m_materials; } set { m_materials = value; } }
		public Material[] sharedMaterials { get { return m_materials; } set { m_materials = value; } }
		public Bounds bounds { get; set; }
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; } = new Mesh();
	}

	public sealed class Mesh : Object
	{
		int[][] m_triangles = new int[][] { new int[0] };
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Bounds bounds { get; set; }
		public int subMeshCount { get { return m_triangles.Length; } set { Array.Resize(ref m_triangles, value); for (int i = 0; i < value; i++) if (m_triangles[i] == null) m_triangles[i] = new int[0]; } }
		public int[] triangles
		{
			get { List<int> all = new List<int>(); foreach (int[] t in m_triangles) all.AddRange(t); return all.ToArray(); }
			set { m_triangles = new int[][] { value }; }
		}
		public int[] GetTriangles(int submesh) { return m_triangles[submesh]; }
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; m_triangles = new int[][] { new int[0] }; bounds = new Bounds(); }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Fixed at 2000 in this stub; Unity reports the queue the shader declares.
		/// </summary>
		public int renderQueue { get { return 2000; } }
		/// <summary>
		/// Gives a new shader for any name, never null; Unity returns null when no shader has that
		/// name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static void WarmupAllShaders() { }
	}

	public class Material : Object
	{
		Dictionary<string, object> m_props = new Dictionary<string, object>();
		public Material(string contents) { shader = new Shader(); }
		public Material(Material source) { shader = source.shader; name = source.name; m_props = new Dictionary<string, object>(source.m_props); renderQueue = source.renderQueue; }
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		/// <summary>
		/// Always 1 here; Unity counts the passes of the material's shader.
		/// </summary>
		public int passCount { get { return 1; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		/// <summary>
		/// True for every name in this stub; Unity answers from the properties the shader declares.
		/// </summary>
		public bool HasProperty(string propertyName) { return true; }
		public Color GetColor(string propertyName) { object v; return m_props.TryGetValue(propertyName, out v) ? (Color)v : Color.white; }
		public void SetColor(string propertyName, Color color) { m_props[propertyName] = color; }
		public Texture GetTexture(string propertyName) { object v; return m_props.TryGetValue(propertyName, out v) ? (Texture)v : null; }
		public void SetTexture(string propertyName, Texture texture) { m_props[propertyName] = texture; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_props[propertyName + "_ST.offset"] = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { m_props[propertyName + "_ST.scale"] = scale; }
		public bool SetPass(int pass) { return true; }
		internal override Object CloneObject() { return new Material(this) { name = name + "(Clone)" }; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public sealed class Texture2D : Texture { }

	public sealed class RenderTexture : Texture
	{
		bool m_created;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture active { get; set; }
		public bool useMipMap { get; set; }
		public bool Create() { m_created = true; return true; }
		public bool IsCreated() { return m_created; }
		public void Release() { m_created = false; }
		public void DiscardContents() { }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
		public static void ReleaseTemporary(RenderTexture temp) { if ((object)temp != null) temp.Release(); }
	}

	public sealed class Font : Object { }

	public sealed class GUIStyle
	{
		public Font font { get; set; }
	}

	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, string text) { }
		/// <summary>
		/// Never pressed here; Unity returns true for each frame the button is held down.
		/// </summary>
		public static bool RepeatButton(Rect position, string text) { return false; }
	}

	public static class GL
	{
		public const int TRIANGLES = 4, TRIANGLE_STRIP = 5, QUADS = 7, LINES = 1;
		internal static int s_drawn;	// the primitives begun in this frame's render
		public static void Begin(int mode) { s_drawn++; }
		public static void End() { }
		public static void Color(Color c) { }
		public static void TexCoord(Vector3 v) { }
		public static void TexCoord2(float x, float y) { }
		public static void Vertex(Vector3 v) { }
		public static void Vertex3(float x, float y, float z) { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void LoadPixelMatrix() { }
		public static void MultMatrix(Matrix4x4 mat) { }
		public static void Viewport(Rect pixelRect) { }
		public static void IssuePluginEvent(int eventID) { }
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = Color.gray;
		public static FogMode fogMode { get; set; } = FogMode.Linear;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
	}

	public static class GeometryUtility
	{
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Matrix4x4 m = camera.projectionMatrix * camera.worldToCameraMatrix;
			Vector4 r0 = m.GetRow(0), r1 = m.GetRow(1), r2 = m.GetRow(2), r3 = m.GetRow(3);
			Vector4[] p = { r3 + r0, r3 - r0, r3 + r1, r3 - r1, r3 + r2, r3 - r2 };
			Plane[] planes = new Plane[6];
			for (int i = 0; i < 6; i++)
			{
				Vector3 n = p[i];
				float len = n.magnitude;
				planes[i] = new Plane(n, p[i].w / len);
			}
			return planes;
		}
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane pl in planes)
			{
				Vector3 n = pl.normal, e = bounds.extents;
				float r = e.x * Mathf.Abs(n.x) + e.y * Mathf.Abs(n.y) + e.z * Mathf.Abs(n.z);
				if (pl.GetDistanceToPoint(bounds.center) < -r) return false;
			}
			return true;
		}
	}

	public sealed class ParticleSystem : Component
	{
		public bool enableEmission { get; set; } = true;
		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color) { }
		/// <summary>
		/// Always false in this stub, which never emits; Unity returns true while particles live or
		/// emission goes on.
		/// </summary>
		public bool IsAlive() { return false; }
	}

	public struct LayerMask
	{
		static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "GUI", "GUI 3D" };
		public static int NameToLayer(string layerName) { return Array.IndexOf(s_names, layerName); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < s_names.Length ? s_names[layer] : ""; }
	}
}
