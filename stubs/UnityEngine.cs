// Stand-in for the Unity engine, so the game's scripts build and run without Unity: only the members that the
// scripts call and that the host (example/) needs to set input and time and to read back the scene, each
// doing plain real work. Not Unity's code: written from its callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		// The live GameObjects of the loaded scene.
		static readonly List<GameObject> levend = new List<GameObject>();

		public string name;

		internal static void Registreer(GameObject gameObject)
		{
			levend.Add(gameObject);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject kopie = ((GameObject)original).Kopieer(null);
			kopie.transform.position = position;
			kopie.transform.rotation = rotation;
			return kopie;
		}

		// includeInactive lets the host find every object of a scene it unloads.
		public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Component
		{
			return levend.Where(g => includeInactive || g.activeSelf).SelectMany(g => g.componenten.OfType<T>()).ToArray();
		}

		public static void Destroy(Object obj)
		{
			levend.Remove((GameObject)obj);
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> componenten = new List<Component>();

		public int layer;

		public bool activeSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Registreer(this);
		}

		public Transform transform => (Transform)componenten[0];

		public GameObject gameObject => this;

		public Renderer renderer => GetComponent<Renderer>();

		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			componenten.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return componenten.OfType<T>().FirstOrDefault();
		}

		// A copy with its components, children, name, layer and active state, under the given parent.
		internal GameObject Kopieer(Transform ouder)
		{
			GameObject kopie = new GameObject(name) { layer = layer, activeSelf = activeSelf };
			foreach (Component component in componenten.Skip(1))
			{
				kopie.componenten.Add(component.Kopieer(kopie));
			}
			kopie.transform.parent = ouder;
			kopie.transform.localPosition = transform.localPosition;
			kopie.transform.localScale = transform.localScale;
			kopie.transform.rotation = transform.rotation;
			foreach (Transform kind in transform.kinderen.ToList())
			{
				kind.gameObject.Kopieer(kopie.transform);
			}
			return kopie;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public AudioSource audio => GetComponent<AudioSource>();

		public Renderer renderer => gameObject.renderer;

		public bool active
		{
			get { return gameObject.activeSelf; }
			set { gameObject.SetActive(value); }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return gameObject.componenten.FirstOrDefault(type.IsInstanceOfType);
		}

		internal Component Kopieer(GameObject eigenaar)
		{
			Component kopie = (Component)MemberwiseClone();
			kopie.gameObject = eigenaar;
			return kopie;
		}
	}

	public class MonoBehaviour : Component
	{
	}

	// A child follows its parent: its world position is the parent's plus its localPosition.
	public class Transform : Component
	{
		public Vector3 localPosition;

		public Vector3 localScale = new Vector3(1, 1, 1);

		public Quaternion rotation;

		Transform ouder;

		internal readonly List<Transform> kinderen = new List<Transform>();

		public Vector3 position
		{
			get { return ouder == null ? localPosition : ouder.position + localPosition; }
			set { localPosition = ouder == null ? value : value - ouder.position; }
		}

		// A new parent keeps the world position.
		public Transform parent
		{
			get { return ouder; }
			set
			{
				Vector3 wereld = position;
				ouder?.kinderen.Remove(this);
				ouder = value;
				ouder?.kinderen.Add(this);
				position = wereld;
			}
		}

		public Transform Find(string name)
		{
			return kinderen.FirstOrDefault(k => k.gameObject.name == name);
		}
	}

	// An orthographic camera looking along +z; screen pixels count from the bottom left.
	public class Camera : Component
	{
		public float orthographicSize = 5;

		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float eenheid = 2 * orthographicSize / Screen.height;
			Vector3 midden = transform.position;
			return new Vector3(midden.x + (position.x - Screen.width / 2f) * eenheid, midden.y + (position.y - Screen.height / 2f) * eenheid, midden.z + position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), new Vector3(0, 0, 1));
		}
	}

	public static class Screen
	{
		public static int width;

		public static int height;
	}

	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public struct Ray
	{
		public Vector3 origin;

		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		// The nearest active box whose size times localScale holds the ray's x and y, ahead within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float dichtst = float.MaxValue;
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				Vector3 plek = box.transform.position;
				Vector3 schaal = box.transform.localScale;
				float afstand = plek.z - ray.origin.z;
				if (Math.Abs(ray.origin.x - plek.x) <= box.size.x * schaal.x / 2 && Math.Abs(ray.origin.y - plek.y) <= box.size.y * schaal.y / 2 && afstand >= 0 && afstand <= maxDistance && afstand < dichtst)
				{
					dichtst = afstand;
					hitInfo.collider = box;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public struct LayerMask
	{
		static readonly List<string> namen = new List<string> { "Default" };

		// A number a name, given out as the names are first asked for.
		public static int NameToLayer(string layerName)
		{
			if (!namen.Contains(layerName))
			{
				namen.Add(layerName);
			}
			return namen.IndexOf(layerName);
		}
	}

	public enum KeyCode
	{
		Escape
	}

	// Set by the host each frame; only mouse button 0 is kept.
	public static class Input
	{
		public static Vector3 mousePosition;

		public static bool muisNeer;

		public static bool muisVast;

		public static bool muisOp;

		public static readonly HashSet<KeyCode> toetsen = new HashSet<KeyCode>();

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && muisNeer;
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && muisVast;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && muisOp;
		}

		public static bool GetKey(KeyCode key)
		{
			return toetsen.Contains(key);
		}
	}

	// Set by the host each frame.
	public static class Time
	{
		public static float time;

		public static float deltaTime;
	}

	// The host, as the scene loader, acts on the level asked for.
	public static class Application
	{
		public static string loadedLevelName;

		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
		}
	}

	// Kept in PlayerPrefs.txt in the working folder, key=value a line.
	public static class PlayerPrefs
	{
		const string bestand = "PlayerPrefs.txt";

		static Dictionary<string, int> Lees()
		{
			if (!File.Exists(bestand))
			{
				return new Dictionary<string, int>();
			}
			return File.ReadAllLines(bestand).Where(r => r.Contains('=')).Select(r => r.Split('=')).ToDictionary(d => d[0].Trim(), d => int.Parse(d[1]));
		}

		static void Bewaar(Dictionary<string, int> waarden)
		{
			File.WriteAllLines(bestand, waarden.Select(w => w.Key + "=" + w.Value));
		}

		public static bool HasKey(string key)
		{
			return Lees().ContainsKey(key);
		}

		public static int GetInt(string key)
		{
			return Lees().TryGetValue(key, out int waarde) ? waarde : 0;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> waarden = Lees();
			waarden[key] = value;
			Bewaar(waarden);
		}

		public static void DeleteAll()
		{
			Bewaar(new Dictionary<string, int>());
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip)
		{
		}
	}

	// The bounds of a 1 x 1 sprite under the object's scale.
	public class Renderer : Component
	{
		public Bounds bounds => new Bounds(transform.position, new Vector3(transform.localScale.x, transform.localScale.y, 0));
	}

	public class ParticleEmitter : Component
	{
		public int particleCount;

		public void Emit(int count)
		{
			particleCount += count;
		}
	}

	public struct Bounds
	{
		public Vector3 center;

		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Quaternion
	{
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

		public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;

		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

		public override bool Equals(object other) => other is Vector3 v && v == this;

		public override int GetHashCode() => (x, y, z).GetHashCode();

		// A step of at most maxDistanceDelta towards target, landing on it when that is nearer.
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 verschil = target - current;
			float lengte = (float)Math.Sqrt(verschil.x * verschil.x + verschil.y * verschil.y + verschil.z * verschil.z);
			return lengte <= maxDistanceDelta ? target : current + verschil * (maxDistanceDelta / lengte);
		}
	}

	public static class Mathf
	{
		public static float Round(float f) => (float)Math.Round(f);

		public static float Abs(float f) => Math.Abs(f);
	}
}
