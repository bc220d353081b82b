// Stand-in for the Unity engine's built-in components (no physics, no drawing): colliders, rigidbody, joints, renderer, material, camera, particles, audio.

namespace UnityEngine
{
	/// <summary>
	/// Only some of Unity's members are declared, so the numbers behind them differ: Extrapolate
	/// and ContinuousDynamic are 1 here but 2 in Unity.
	/// </summary>
	public enum RigidbodyInterpolation { None, Extrapolate }
	public enum CollisionDetectionMode { Discrete, ContinuousDynamic }

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>(true);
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
		public Bounds bounds => WorldBox(transform, center, size);
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic;
		public float drag, angularDrag = 0.05f;
		public RigidbodyInterpolation interpolation;
		public CollisionDetectionMode collisionDetectionMode;
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor, connectedAnchor;
	}

	public class SpringJoint : Joint
	{
		public float maxDistance;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[SerializeField] Material shared;
		bool own;
		// Bounds: a unit cube through the object's transform.
		public Bounds bounds => Collider.WorldBox(transform, Vector3.zero, Vector3.one);
		public Material sharedMaterial { get => shared; set { shared = value; own = false; } }
		// Reading material gives this renderer its own copy, as in Unity.
		public Material material
		{
			get
			{
				if (!own && shared != null) { shared = new Material(shared); own = true; }
				return shared;
			}
			set => sharedMaterial = value;
		}
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; mainTextureOffset = source.mainTextureOffset; }
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		/// <summary>
		/// The aspect starts at a fixed 16:9 and changes only when set, whereas Unity derives it
		/// from the screen or target texture unless a script sets it.
		/// </summary>
		public float orthographicSize = 5, fieldOfView = 60, aspect = 1280f / 720f;
		public static Camera main
		{
			get { foreach (Camera c in Engine.FindAll(typeof(Camera))) if (c.enabled && c.CompareTag("MainCamera")) return c; return null; }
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
	}

	public class ParticleSystem : Component
	{
		bool playing;
		public bool isPlaying => playing;
		// With its children, as in Unity.
		public void Play() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = true; }
		public void Stop() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = false; }
		/// <summary>
		/// Clear does nothing in this stub, where Unity removes the live particles of the system
		/// and, by default, of its children.
		/// </summary>
		public void Clear() { }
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
		float oneShotLeft;
		public bool isPlaying => oneShotLeft > 0;
		public void PlayOneShot(AudioClip clip) { if (clip != null) oneShotLeft = Mathf.Max(oneShotLeft, clip.length); }
		void ITicking.Tick() => oneShotLeft -= Time.deltaTime;
	}
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		[SerializeField] float fill = 1;
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
	}
}
