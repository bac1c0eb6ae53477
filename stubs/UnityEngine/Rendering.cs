// Stand-in for the engine's rendering types: renderers, materials, textures, meshes, cameras, render settings, GL (state only, nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = new Material[0];

		public Material sharedMaterial { get { return mats.Length > 0 ? mats[0] : null; } set { mats = new[] { value }; } }
		public Material material
		{
			get { if (mats.Length == 0) mats = new[] { new Material() }; return mats[0]; }
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }

	public class Shader : Object
	{
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

		public Shader shader;
		public Texture mainTexture;

		public Material() { }
		// The engine compiles the shader source; here only its name (the first quoted word) is kept.
		public Material(string shaderSource)
		{
			string[] parts = shaderSource.Split('"');
			shader = new Shader { name = parts.Length > 1 ? parts[1] : "" };
		}

		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float f; floats.TryGetValue(name, out f); return f; }
		public void SetVector(string name, Vector4 value) { vectors[name] = value; }
		public Vector4 GetVector(string name) { Vector4 v; vectors.TryGetValue(name, out v); return v; }
		public bool SetPass(int pass) { return true; }
	}

	public class ProceduralMaterial : Material
	{
		// The inputs feed the substance's texture generation, which is not here.
		public void SetProceduralColor(string inputName, Color value) { }
		public void RebuildTextures() { }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Mesh : Object { }

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float farClipPlane = 1000f;
		public Rect rect = new Rect(0, 0, 1, 1);
		public bool layerCullSpherical;
		public float[] layerCullDistances = new float[32];

		// The first enabled camera, active in the scene, tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public int pixelWidth { get { return (int)pixelRect.width; } }

		// Perspective projection of a world point: (0,0) bottom left, (1,1) top right, z the distance in front.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Rect px = pixelRect;
			float aspect = px.height > 0 ? px.width / px.height : 1f;
			float h = 2f * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
			if (h == 0) return new Vector3(0.5f, 0.5f, 0);
			return new Vector3(0.5f + local.x / (h * aspect), 0.5f + local.y / h, local.z);
		}
	}

	public static class RenderSettings
	{
		public static Color fogColor;
	}

	// Immediate-mode drawing: nothing is drawn, the calls are accepted.
	public static class GL
	{
		public const int LINES = 1;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
		public static void Vertex(Vector3 v) { }
	}
}
