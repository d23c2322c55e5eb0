// Stand-in for the Unity engine: cameras, lights, audio, animators, particles, renderers, colliders and physics,
// plain holders of what the code sets and reads (nothing is drawn, played or simulated).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }

	// Orthographic math only: the view spans orthographicSize above and below its centre.
	public class Camera : Behaviour
	{
		/// <summary>
		/// Unity's cameras start perspective with an orthographicSize of 5; here they start
		/// orthographic with 1.
		/// </summary>
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 1f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		public float aspect { get { return pixelRect.width / pixelRect.height; } }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = transform.InverseTransformPoint(p);
			return new Vector3(l.x / (orthographicSize * aspect) * 0.5f + 0.5f, l.y / orthographicSize * 0.5f + 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			return transform.TransformPoint(new Vector3((v.x - 0.5f) * 2f * orthographicSize * aspect, (v.y - 0.5f) * 2f * orthographicSize, v.z));
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { Rect r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
		public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward); }
	}

	public enum LightType { Spot = 0, Directional = 1, Point = 2 }

	public class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public int cullingMask { get; set; } = -1;
	}

	public class AudioSource : Behaviour
	{
		bool mPlaying;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public float pan { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float time { get; set; }
		/// <summary>
		/// As every AudioClip here has length 0, a clip that doesn't loop never counts as playing,
		/// even right after Play.
		/// </summary>
		public bool isPlaying { get { return mPlaying && (loop || clip.length > 0f); } }
		public void Play() { mPlaying = clip != null; }
		public void Play(ulong delay) { Play(); }
		public void Stop() { mPlaying = false; }
		public void Pause() { mPlaying = false; }
	}

	public struct AnimatorStateInfo
	{
		internal int hash;
		internal float time;
		public int nameHash { get { return hash; } }
		public bool loop { get { return false; } }
	}

	// Plays nothing: a state that is played reports itself finished (normalizedTime 1).
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		int state;
		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }
		/// <summary>
		/// String.GetHashCode gives other numbers than Unity's hash, so state hashes kept as fixed
		/// numbers won't match.
		/// </summary>
		public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }
		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		/// <summary>
		/// Layer and normalizedTime are ignored.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime) { state = StringToHash(stateName); }
		public void Play(int stateNameHash) { state = stateNameHash; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { hash = state, time = 1f }; }
		public void SetTrigger(string name) { parameters[name] = true; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
	}

	public enum ParticleSystemSimulationSpace { Local = 0, World = 1 }

	public class ParticleSystem : Component
	{
		bool mPlaying;
		public bool isPlaying { get { return mPlaying; } }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float duration { get; set; } = 1f;
		public float startLifetime { get; set; } = 1f;
		public float startSpeed { get; set; } = 1f;
		public int particleCount { get { return 0; } }
		public float time { get; set; }
		public ParticleSystemSimulationSpace simulationSpace { get; set; }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { mPlaying = true; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.mPlaying = true; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { mPlaying = false; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.mPlaying = false; }
		public void Pause() { mPlaying = false; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float lifetime { get; set; }
			public float startLifetime { get; set; }
			public float size { get; set; }
			public Color32 color { get; set; }
		}
		// No particles are simulated.
		public int GetParticles(Particle[] particles) { return 0; }
		public void SetParticles(Particle[] particles, int size) { }
		public bool IsAlive() { return mPlaying; }
		public bool IsAlive(bool withChildren) { return mPlaying; }
	}

	public class Renderer : Component
	{
		Material[] mMaterials = new Material[0];
		public bool enabled { get; set; } = true;
		/// <summary>
		/// Unity's isVisible means some camera sees the renderer; here it only needs to be enabled
		/// and active.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public Material material
		{
			// Art that doesn't ship: a renderer without a material gets a blank one, as the prefabs' renderers had theirs.
			get { if (mMaterials.Length == 0) mMaterials = new[] { new Material((Shader)null) }; return mMaterials[0]; }
			set { mMaterials = new[] { value }; }
		}
		public Material[] materials { get { return mMaterials; } set { mMaterials = value ?? new Material[0]; } }
	}

	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component
	{
		Mesh mMesh;
		// As Unity: the mesh is made on first use when none is set.
		public Mesh mesh { get { return mMesh ?? (mMesh = new Mesh()); } set { mMesh = value; } }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		/// <summary>
		/// A zero-size box at the transform's position, whatever the collider's centre or size,
		/// unlike Unity's world-space bounds of the shape.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	// Nothing is simulated: rays hit nothing.
	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) { return new RaycastHit[0]; }
	}
}
