// Stand-in for the Unity engine's built-in components (no physics, no drawing): colliders, rigidbody, joints, renderer, material, camera, particles, audio.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	[Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>(true);
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		// World AABB of a local box through a transform.
		internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
		{
			var b = new Bounds(t.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(t.TransformPoint(center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f))));
			return b;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds => WorldBox(transform, center, size);
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true, detectCollisions = true;
		public float mass = 1, drag, angularDrag = 0.05f;
		public RigidbodyInterpolation interpolation;
		public CollisionDetectionMode collisionDetectionMode;
		public RigidbodyConstraints constraints;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		public void MovePosition(Vector3 position) => transform.position = position;
		public void MoveRotation(Quaternion rot) => transform.rotation = rot;
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			velocity += mode == ForceMode.VelocityChange ? force : mode == ForceMode.Impulse ? force / mass
				: mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force / mass * Time.fixedDeltaTime;
		}
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor, connectedAnchor, axis = Vector3.right;
		public bool autoConfigureConnectedAnchor = true;
		public float breakForce = float.PositiveInfinity, breakTorque = float.PositiveInfinity;
	}

	public class SpringJoint : Joint
	{
		public float spring = 10, damper = 0.2f, minDistance, maxDistance, tolerance = 0.025f;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[SerializeField] Material[] shared = new Material[1];
		bool own;
		// Bounds: a unit cube through the object's transform.
		public Bounds bounds => Collider.WorldBox(transform, Vector3.zero, Vector3.one);
		public Material sharedMaterial { get => shared.Length > 0 ? shared[0] : null; set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; own = false; } }
		public Material[] sharedMaterials { get => (Material[])shared.Clone(); set { shared = (Material[])value.Clone(); own = false; } }
		// Reading material/materials gives this renderer its own copies, as in Unity.
		public Material material { get => materials.Length > 0 ? shared[0] : null; set => sharedMaterial = value; }
		public Material[] materials
		{
			get
			{
				if (!own) { for (int i = 0; i < shared.Length; i++) if (shared[i] != null) shared[i] = new Material(shared[i]); own = true; }
				return (Material[])shared.Clone();
			}
			set => sharedMaterials = value;
		}
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale; }
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5, fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, depth;
		float? aspectSet;
		public float aspect { get => aspectSet ?? (float)Screen.width / Screen.height; set => aspectSet = value; }
		public void ResetAspect() => aspectSet = null;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		public static Camera main
		{
			get { foreach (Object o in Engine.FindAll(typeof(Camera), false)) if (((Camera)o).enabled && ((Camera)o).CompareTag("MainCamera")) return (Camera)o; return null; }
		}
		// Half size of the view at distance z.
		Vector2 Half(float z) { float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); return new Vector2(h * aspect, h); }
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Vector2 h = Half(p.z);
			return transform.position + transform.rotation * new Vector3((p.x * 2 - 1) * h.x, (p.y * 2 - 1) * h.y, p.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 h = Half(l.z);
			return new Vector3((l.x / h.x + 1) * 0.5f, (l.y / h.y + 1) * 0.5f, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
	}

	public class ParticleSystem : Component
	{
		public struct EmissionModule
		{
			internal ParticleSystem ps;
			public bool enabled { get => ps.emitting; set => ps.emitting = value; }
		}
		bool playing, paused;
		[SerializeField] bool emitting = true;
		public bool isPlaying => playing && !paused;
		public bool isPaused => paused;
		public bool isStopped => !playing;
		public bool isEmitting => playing && !paused && emitting;
		public EmissionModule emission => new EmissionModule { ps = this };
		public void Play(bool withChildren = true) { foreach (ParticleSystem p in All(withChildren)) { p.playing = true; p.paused = false; } }
		public void Stop(bool withChildren = true) { foreach (ParticleSystem p in All(withChildren)) p.playing = false; }
		public void Pause(bool withChildren = true) { foreach (ParticleSystem p in All(withChildren)) p.paused = true; }
		public void Clear(bool withChildren = true) { }
		IEnumerable<ParticleSystem> All(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		/* host helper, not Unity: a clip of the given length in seconds */
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour, ITicking
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, time;
		public bool loop, mute;
		bool playing;
		float oneShotLeft;
		public bool isPlaying => playing || oneShotLeft > 0;
		public void Play() { if (clip == null) return; playing = true; time = 0; }
		public void Stop() { playing = false; oneShotLeft = 0; time = 0; }
		public void Pause() => playing = false;
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { if (clip != null) oneShotLeft = Mathf.Max(oneShotLeft, clip.length); }
		void ITicking.Tick()
		{
			oneShotLeft -= Time.deltaTime;
			if (!playing) return;
			time += Time.deltaTime * pitch;
			if (time < clip.length) return;
			if (loop) time %= Mathf.Max(clip.length, 1e-4f);
			else { playing = false; time = 0; }
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		[SerializeField] float fill = 1;
		public Color color = Color.white;
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
	}
}
