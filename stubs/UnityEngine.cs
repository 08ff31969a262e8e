// Stand-in for the Unity engine: the objects, components, scenes, resources, settings and frame loop that
// the game's scripts use. EngineHost is the host's side: it runs one frame at a time.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Acts at once, and a removed component gets no OnDestroy; Unity defers destruction to the
		/// frame's end and calls OnDestroy for components too.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject)
				((GameObject)obj).Destroy();
			else if (obj is Component)
				((Component)obj).gameObject.components.Remove((Component)obj);
		}

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Destroy(obj); }

		public static void DontDestroyOnLoad(Object target) { ((target as Component)?.gameObject ?? (GameObject)target).persistent = true; }

		/// <summary>
		/// Rebuilds from prefab text rather than copying, so only prefabs from Resources.Load can
		/// be instantiated and any later changes to the original are lost; Unity clones any object
		/// as it stands.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object { return (T)(Object)Prefab.Build(((GameObject)(Object)original).prefabText); }

		public static T FindObjectOfType<T>() where T : Object
		{
			return GameObject.live.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().FirstOrDefault();
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> live = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public readonly List<GameObject> children = new List<GameObject>();
		internal GameObject parent;
		internal bool persistent, destroyed;
		internal string prefabText;
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			live.Add(this);
		}

		internal GameObject(string name, string prefabText)
		{
			this.name = name;
			this.prefabText = prefabText;
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return !destroyed && active && (parent == null || parent.activeInHierarchy); } }

		/// <summary>
		/// Matches the plain name only, newest object first; Unity's Find also takes a
		/// slash-separated path.
		/// </summary>
		public static GameObject Find(string name) { return live.LastOrDefault(go => go.name == name && go.activeInHierarchy); }

		/// <summary>
		/// Wakes only this object's own sleeping components; Unity also awakes those of children
		/// becoming active and sends OnEnable or OnDisable.
		/// </summary>
		public void SetActive(bool value)
		{
			active = value;
			foreach (Component component in components.Where(c => c.asleep && activeInHierarchy).ToList())
				component.Wake();
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() { return Tree().Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().ToArray(); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			component.asleep = true;
			if (activeInHierarchy)
				component.Wake();
			return component;
		}

		internal void SetParent(GameObject newParent)
		{
			newParent.children.Add(this);
			parent = newParent;
		}

		internal IEnumerable<GameObject> Tree() { return new[] { this }.Concat(children.SelectMany(child => child.Tree())); }

		internal void Destroy()
		{
			if (destroyed)
				return;
			destroyed = true;
			foreach (GameObject child in children.ToList())
				child.Destroy();
			foreach (Component component in components.ToList())
				component.Send("OnDestroy");
			live.Remove(this);
			parent?.children.Remove(this);
		}
	}

	public class Component : Object
	{
		internal bool asleep;

		public GameObject gameObject { get; internal set; }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		internal void Wake()
		{
			asleep = false;
			Send("Awake");
			EngineHost.starting.Add(this);
		}

		internal void Send(string message)
		{
			for (Type type = GetType(); type != typeof(Component); type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method == null)
					continue;
				try
				{
					method.Invoke(this, null);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
				}
				return;
			}
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour { }

	public class BoxCollider2D : Behaviour { }

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class TextAsset : Object
	{
		public string text;

		public override string ToString() { return text; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute, loop;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
			Debug.Log("AudioSource plays " + clip?.name);
		}

		public void Stop() { isPlaying = false; }
	}

	public class AsyncOperation
	{
		public bool isDone { get; private set; }
		public event Action<AsyncOperation> completed;

		internal void Complete()
		{
			isDone = true;
			completed?.Invoke(this);
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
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
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }

		public static void LogException(Exception exception) { Console.WriteLine("EXCEPTION: " + exception); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) { return random.Next(min, max); }

		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Mathf
	{
		public static int Abs(int value) { return Math.Abs(value); }
	}

	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();

		/// <summary>
		/// Keeps advancing within a frame; Unity's time stays fixed for the whole frame.
		/// </summary>
		public static float time { get { return (float)clock.Elapsed.TotalSeconds; } }
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		internal static KeyCode? keyDown;

		public static bool GetKeyDown(KeyCode key) { return keyDown == key; }
	}

	public enum RuntimePlatform { Android }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static readonly string dataRoot = Environment.GetEnvironmentVariable("UNITY_DATA_ROOT") ?? Path.Combine(AppContext.BaseDirectory, "data");

		public static string persistentDataPath { get { return Directory.CreateDirectory(Path.Combine(dataRoot, "persistent")).FullName; } }
		public static string temporaryCachePath { get { return Directory.CreateDirectory(Path.Combine(dataRoot, "cache")).FullName; } }
		/// <summary>
		/// Android whatever machine runs this; Unity reports the actual platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string version { get { return "1.0"; } }

		public static NetworkReachability internetReachability
		{
			get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Gives the computer's name, not an opaque device identifier as Unity does.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
		public static string deviceModel { get { return RuntimeInformation.OSDescription; } }
	}

	public static class WWW
	{
		/// <summary>
		/// Spaces become %20 here, where Unity's EscapeURL writes +.
		/// </summary>
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Held in memory only and lost when the process ends, where Unity saves them to disk;
		/// reading a key with a getter of another type throws here instead of returning the
		/// default.
		/// </summary>
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static string GetString(string key, string defaultValue) { return prefs.TryGetValue(key, out object value) ? (string)value : defaultValue; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static int GetInt(string key, int defaultValue) { return prefs.TryGetValue(key, out object value) ? (int)value : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static float GetFloat(string key, float defaultValue) { return prefs.TryGetValue(key, out object value) ? (float)value : defaultValue; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null)
				return null;
			string name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file))
			{
				case ".prefab":
					return new GameObject(name, File.ReadAllText(file));
				case ".png":
					return new Sprite { name = name };
				case ".wav":
					return new AudioClip { name = name };
				default:
					return new TextAsset { name = name, text = File.ReadAllText(file) };
			}
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		public static void UnloadUnusedAssets() { GC.Collect(); }
	}

	/// <summary>
	/// Builds a GameObject from a prefab's text: the root component's type on the first line, a child for each
	/// of its public GameObject or Component fields, "field Type..." lines adding components to a child, and
	/// "-field" lines making a child start inactive.
	/// </summary>
	static class Prefab
	{
		static Type Find(string typeName) { return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).First(t => t != null); }

		internal static GameObject Build(string text)
		{
			string[] lines = text.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
			Type rootType = Find(lines[0]);
			GameObject root = new GameObject(rootType.Name);
			Component view = root.AddComponent(rootType);
			foreach (FieldInfo field in rootType.GetFields().Where(f => f.FieldType == typeof(GameObject) || f.FieldType.IsSubclassOf(typeof(Component))))
			{
				GameObject child = new GameObject(field.Name);
				child.SetParent(root);
				field.SetValue(view, field.FieldType == typeof(GameObject) ? child : child.AddComponent(field.FieldType));
			}
			foreach (string[] words in lines.Skip(1).Select(line => line.Split(' ')))
			{
				GameObject child = root.children.First(go => go.name == words[0].TrimStart('-'));
				child.SetActive(!words[0].StartsWith("-"));
				foreach (string typeName in words.Skip(1))
					child.AddComponent(Find(typeName));
			}
			return root;
		}
	}

	public static class EngineHost
	{
		internal static readonly List<Component> starting = new List<Component>();
		static readonly ConcurrentQueue<Action> done = new ConcurrentQueue<Action>();
		static int working;

		/// <summary>True while a request runs in the background or a scene is loading.</summary>
		public static bool Busy { get { return working > 0 || SceneManagement.SceneManager.loading != null; } }

		internal static void RunInBackground(Func<Action> work)
		{
			Interlocked.Increment(ref working);
			Task.Run(() =>
			{
				Action callback = work();
				done.Enqueue(() =>
				{
					Interlocked.Decrement(ref working);
					callback();
				});
			});
		}

		/// <summary>Runs one frame: finished background work, a pending scene load, Start and Update.</summary>
		public static void Frame(KeyCode? keyDown = null)
		{
			Input.keyDown = keyDown;
			while (done.TryDequeue(out Action callback))
			{
				try
				{
					callback();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			SceneManagement.SceneManager.FinishLoading();
			foreach (Component component in starting.Where(c => c.gameObject.activeInHierarchy).ToList())
			{
				starting.Remove(component);
				component.Send("Start");
			}
			foreach (Behaviour behaviour in GameObject.live.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<Behaviour>().Where(b => b.enabled).ToList())
				behaviour.Send("Update");
			Input.keyDown = null;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		static Scene active;
		static AsyncOperation operation;
		internal static string loading;

		public static event Action<Scene> sceneLoaded;

		public static Scene GetActiveScene() { return active; }

		/// <summary>
		/// Accepts any name and loads at the next EngineHost.Frame; Unity rejects scenes missing
		/// from the build, and its sceneLoaded passes a load mode too.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			loading = sceneName;
			return operation = new AsyncOperation();
		}

		internal static void FinishLoading()
		{
			if (loading == null)
				return;
			foreach (GameObject go in GameObject.live.Where(go => go.parent == null && !go.persistent).ToList())
				go.Destroy();
			active = new Scene { name = loading };
			loading = null;
			sceneLoaded?.Invoke(active);
			operation.Complete();
		}
	}
}
