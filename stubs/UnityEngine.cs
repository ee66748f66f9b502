// Stand-in for the Unity engine (old Unity 4 API), not the engine itself: only the members that
// the game's scripts call, doing the plain work that the game needs. Nothing is drawn. The
// engine's own side (scenes, frames, input, quitting) is in EngineHost.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object obj)
		{
			return (object)obj != null && !obj.destroyed;
		}

		// Clones a GameObject with its children and components, field values copied.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned here, and the rotation argument is ignored. Unity
			// also clones components and applies the rotation.
			GameObject copy = ((GameObject)original).Clone(null);
			copy.transform.position = position;
			EngineHost.AwakeAll(copy);
			return copy;
		}

		// Takes the object out of the scene at the end of the frame.
		public static void Destroy(Object obj)
		{
			EngineHost.destroyQueue.Add(obj);
		}
	}

	public enum PrimitiveType { Cube, Quad }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			EngineHost.scene.Add(this);
		}

		// Finds only active objects of the loaded scene.
		public static GameObject Find(string name)
		{
			// The name must match exactly. Unity's GameObject.Find also takes a slash-separated
			// path through parents.
			return EngineHost.scene.Find(o => o.name == name && o.activeInHierarchy);
		}

		// A cube comes with a box collider, a quad with a mesh collider.
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject primitive = new GameObject(type.ToString());
			primitive.AddComponent<Renderer>();
			if (type == PrimitiveType.Cube)
			{
				primitive.AddComponent<BoxCollider>();
			}
			else
			{
				primitive.AddComponent<MeshCollider>();
			}
			return primitive;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)components.Find(c => c is T);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			EngineHost.Awake(component);
			return component;
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			EngineHost.AwakeAll(this);
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		internal GameObject Clone(Transform parent)
		{
			GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name);
			copy.activeSelf = activeSelf;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.eulerAngles = transform.eulerAngles;
			foreach (Component component in components)
			{
				if (!(component is Transform))
				{
					copy.components.Add(component.CopyTo(copy));
				}
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.Clone(copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		// Calls the named method on every script of this object that has it.
		public void SendMessage(string methodName)
		{
			// A method that no script has is skipped silently, and only parameterless methods are
			// found. Unity by default logs an error when nothing receives the message.
			foreach (Component component in gameObject.components.ToArray())
			{
				if (component is MonoBehaviour)
				{
					EngineHost.Call((MonoBehaviour)component, methodName);
				}
			}
		}

		internal virtual Component CopyTo(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		internal override Component CopyTo(GameObject owner)
		{
			MonoBehaviour copy = (MonoBehaviour)base.CopyTo(owner);
			copy.awoken = copy.started = false;
			return copy;
		}

		// Runs to the first yield at once, then on from frame to frame.
		public void StartCoroutine(IEnumerator routine)
		{
			EngineHost.StartCoroutine(this, routine, null);
		}

		public void StartCoroutine(string methodName)
		{
			EngineHost.StartCoroutine(this, (IEnumerator)EngineHost.Call(this, methodName), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			EngineHost.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);
		}

		public void StopAllCoroutines()
		{
			EngineHost.coroutines.RemoveAll(c => c.owner == this);
		}
	}

	// Positions only add up: a child's world position is its parent's plus its local one.
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;

		// Keeps the world position, as Unity does.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
				position = world;
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform Find(string name)
		{
			// Only direct children are searched, by exact name. Unity's Transform.Find also
			// follows slash-separated paths.
			return children.Find(c => c.name == name);
		}

		public void Rotate(Vector3 eulers)
		{
			eulerAngles = eulerAngles + eulers;
		}
	}

	public class Renderer : Component
	{
		bool ownMaterial;

		public bool enabled = true;
		public Material sharedMaterial = new Material();

		// The renderer's own copy, made on first use.
		public Material material
		{
			get
			{
				if (!ownMaterial)
				{
					sharedMaterial = new Material(sharedMaterial);
					ownMaterial = true;
				}
				return sharedMaterial;
			}
		}
	}

	public class BoxCollider : Component
	{
	}

	public class MeshCollider : Component
	{
	}

	// Particles are not drawn.
	public class ParticleSystem : Component
	{
		public void Emit(int count)
		{
		}

		public void Play()
		{
		}

		public void Stop()
		{
		}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Material material = new Material();
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// This is always the same camera, whereas Unity returns the enabled camera tagged
		/// MainCamera, or null if there is none.
		/// </summary>
		public static readonly Camera main = new Camera();

		public float aspect { get { return (float)Screen.width / Screen.height; } }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is fixed at 720 by 1280, so Camera.main.aspect is always 0.5625. Unity
		/// reports the real screen size.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Color color = new Color(1, 1, 1, 1);
		public Shader shader;
		public Texture mainTexture;

		internal Material()
		{
		}

		public Material(Material source)
		{
			color = source.color;
			shader = source.shader;
			mainTexture = source.mainTexture;
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 offset;
			offsets.TryGetValue(propertyName, out offset);
			return offset;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			offsets[propertyName] = offset;
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Any name gives a new shader, whereas Unity returns null for a shader it cannot find.
			return new Shader { name = name };
		}
	}

	public class Texture : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class GUISkin : Object
	{
	}

	// Plays until the clip's length has passed in game time.
	public class AudioSource : Behaviour
	{
		double endTime;

		public AudioClip clip;
		public float volume = 1;

		public bool isPlaying { get { return EngineHost.time < endTime; } }

		public void Play()
		{
			endTime = EngineHost.time + clip.length;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
		public bool isReadyToPlay { get; internal set; }
	}

	// Reads the local file that a file:// URL names.
	public class WWW
	{
		readonly string path;

		public WWW(string url)
		{
			path = new Uri(url).LocalPath;
		}

		public AudioClip GetAudioClip(bool threeD, bool stream)
		{
			AudioClip clip = new AudioClip();
			if (!File.Exists(path))
			{
				return clip;
			}
			if (path.EndsWith(".mp3", StringComparison.OrdinalIgnoreCase))
			{
				using (NLayer.MpegFile mp3 = new NLayer.MpegFile(path))
				{
					clip.length = (float)mp3.Duration.TotalSeconds;
				}
			}
			else
			{
				clip.length = WavLength(File.ReadAllBytes(path));
			}
			clip.isReadyToPlay = clip.length > 0;
			return clip;
		}

		// A WAV file's chunks follow its 12-byte header: "fmt " holds the bytes per second at
		// offset 8 of its data, "data" the samples.
		static float WavLength(byte[] wav)
		{
			int bytesPerSecond = 0;
			for (int pos = 12; pos + 8 <= wav.Length; )
			{
				string id = Encoding.ASCII.GetString(wav, pos, 4);
				int size = BitConverter.ToInt32(wav, pos + 4);
				if (id == "fmt " && size >= 12)
				{
					bytesPerSecond = BitConverter.ToInt32(wav, pos + 16);
				}
				if (id == "data" && bytesPerSecond > 0)
				{
					return (float)size / bytesPerSecond;
				}
				if (size < 0)
				{
					break;
				}
				pos += 8 + size + (size & 1);
			}
			return 0;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		// The scene is loaded at the end of the frame.
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation operation = new AsyncOperation();
			EngineHost.loads.Add(new KeyValuePair<string, AsyncOperation>(name, operation));
			return operation;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	/// <summary>
	/// Only the keys the game uses are defined, and their numbers differ from Unity's, where A is
	/// 97, so keys should be parsed by name, not cast from integers.
	/// </summary>
	public enum KeyCode { None, A, S, D, Escape, Home, Menu }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return pressed.Contains(key);
		}
	}

	// Kept in a file under the user's config folder, so that the values outlive a restart.
	public static class PlayerPrefs
	{
		static Dictionary<string, float> values;

		static string FilePath
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity3d", "PlayerPrefs.txt"); }
		}

		static Dictionary<string, float> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, float>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int cut = line.LastIndexOf('=');
							values[line.Substring(0, cut)] = float.Parse(line.Substring(cut + 1), CultureInfo.InvariantCulture);
						}
					}
				}
				return values;
			}
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			float value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value;
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, float> pair in Values)
			{
				lines.Add(pair.Key + "=" + pair.Value.ToString("R", CultureInfo.InvariantCulture));
			}
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllLines(FilePath, lines);
		}

		// On quit: written, then read again from the file on next use.
		internal static void Unload()
		{
			Save();
			values = null;
		}
	}

	public static class Mathf
	{
		public static float Floor(float f)
		{
			return (float)Math.Floor(f);
		}

		public static float Ceil(float f)
		{
			return (float)Math.Ceiling(f);
		}

		public static float Clamp(float value, float min, float max)
		{
			return Math.Min(Math.Max(value, min), max);
		}

		public static float Clamp01(float value)
		{
			return Clamp(value, 0, 1);
		}

		public static int RoundToInt(float f)
		{
			return (int)Math.Round(f);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class GUI
	{
		public static GUISkin skin;
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect)
		{
		}

		public static void EndArea()
		{
		}
	}

	public struct Rect
	{
		/// <summary>
		/// The arguments are dropped, unlike Unity's Rect, which keeps the position and size.
		/// </summary>
		public Rect(float x, float y, float width, float height)
		{
		}
	}

	public struct Vector2
	{
		public float x, y;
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

		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
	}

	public struct Vector4
	{
		public float x, y, z, w;

		public Vector4(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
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

		public static bool operator ==(Color x, Color y)
		{
			// This comparison is exact. Unity's Color == compares within a small tolerance,
			// through Vector4.
			return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
		}

		public static bool operator !=(Color x, Color y)
		{
			return !(x == y);
		}

		public static Color operator *(Color x, Color y)
		{
			return new Color(x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a);
		}

		public static implicit operator Color(Vector4 v)
		{
			return new Color(v.x, v.y, v.z, v.w);
		}

		public override bool Equals(object other)
		{
			return other is Color && this == (Color)other;
		}

		public override int GetHashCode()
		{
			return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode();
		}
	}
}
