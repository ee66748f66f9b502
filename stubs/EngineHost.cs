// The engine's own side of the Unity stand-in, for the example and the tests: scenes are
// registered by name and built by the host, frames are run with a given delta time, keys are
// pressed and released, and quitting writes the PlayerPrefs. Scripts get Awake, Start, Update
// and OnGUI as Unity calls them, and their coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal class Coroutine
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public string name;
			public int frame;
			public double until;
			public AsyncOperation operation;
		}

		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<string, AsyncOperation>> loads = new List<KeyValuePair<string, AsyncOperation>>();
		internal static double time;

		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		static int frame;
		static bool loading;

		public static void RegisterScene(string name, Action build)
		{
			builders[name] = build;
		}

		// Destroys the loaded scene, builds the named one, then wakes its active objects.
		public static void LoadScene(string name)
		{
			foreach (GameObject obj in scene)
			{
				obj.destroyed = true;
			}
			scene.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			Application.loadedLevelName = name;
			loading = true;
			builders[name]();
			loading = false;
			foreach (GameObject obj in scene.ToArray())
			{
				AwakeAll(obj);
			}
		}

		// Keeps an object and its children outside the loaded scene, as a prefab is.
		public static void MakePrefab(GameObject prefab)
		{
			scene.Remove(prefab);
			foreach (Transform child in prefab.transform.children)
			{
				MakePrefab(child.gameObject);
			}
		}

		public static void Press(KeyCode key)
		{
			Input.held.Add(key);
			Input.pressed.Add(key);
		}

		public static void Release(KeyCode key)
		{
			Input.held.Remove(key);
		}

		/// <summary>
		/// Unity also calls FixedUpdate, LateUpdate, OnEnable and OnDestroy, but this host never
		/// does.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			time += deltaTime;
			frame++;
			MonoBehaviour[] scripts = scene.SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
			foreach (MonoBehaviour script in scripts)
			{
				if (!script.started && Runs(script))
				{
					script.started = true;
					Call(script, "Start");
				}
			}
			foreach (MonoBehaviour script in scripts)
			{
				if (script.started && Runs(script))
				{
					Call(script, "Update");
				}
			}
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutines.Contains(coroutine) && coroutine.frame < frame && time >= coroutine.until
					&& (coroutine.operation == null || coroutine.operation.isDone))
				{
					Step(coroutine);
				}
			}
			foreach (MonoBehaviour script in scripts)
			{
				if (script.started && Runs(script))
				{
					Call(script, "OnGUI");
				}
			}
			foreach (Object obj in destroyQueue.ToArray())
			{
				Remove(obj);
			}
			destroyQueue.Clear();
			Input.pressed.Clear();
			foreach (KeyValuePair<string, AsyncOperation> load in loads.ToArray())
			{
				LoadScene(load.Key);
				load.Value.isDone = true;
			}
			loads.Clear();
		}

		public static void Quit()
		{
			PlayerPrefs.Unload();
		}

		static bool Runs(MonoBehaviour script)
		{
			return script.enabled && !script.destroyed && !script.gameObject.destroyed && script.gameObject.activeInHierarchy;
		}

		static void Remove(Object obj)
		{
			obj.destroyed = true;
			Component component = obj as Component;
			if (component != null)
			{
				component.gameObject.components.Remove(component);
				return;
			}
			GameObject gameObject = (GameObject)obj;
			scene.Remove(gameObject);
			coroutines.RemoveAll(c => c.owner.gameObject == gameObject);
			gameObject.transform.parent = null;
			foreach (Transform child in gameObject.transform.children.ToArray())
			{
				Remove(child.gameObject);
			}
		}

		internal static void Awake(Component component)
		{
			MonoBehaviour script = component as MonoBehaviour;
			if (script != null && !script.awoken && !loading && script.gameObject.activeInHierarchy && scene.Contains(script.gameObject))
			{
				script.awoken = true;
				Call(script, "Awake");
			}
		}

		internal static void AwakeAll(GameObject obj)
		{
			foreach (Component component in obj.components.ToArray())
			{
				Awake(component);
			}
			foreach (Transform child in obj.transform.children.ToArray())
			{
				AwakeAll(child.gameObject);
			}
		}

		// Calls a script's method by name, as Unity does for its messages.
		internal static object Call(MonoBehaviour script, string methodName)
		{
			Tuple<Type, string> key = Tuple.Create(script.GetType(), methodName);
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (Type type = key.Item1; method == null && type != typeof(MonoBehaviour); type = type.BaseType)
				{
					// Only parameterless methods are found, so a message method that takes
					// arguments is never called, unlike Unity, which passes arguments such as the
					// pause flag.
					method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[key] = method;
			}
			return method == null ? null : method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine coroutine = new Coroutine { owner = owner, routine = routine, name = name };
			coroutines.Add(coroutine);
			Step(coroutine);
		}

		// null waits a frame, WaitForSeconds that much game time, an AsyncOperation until it is done.
		static void Step(Coroutine coroutine)
		{
			if (!coroutine.routine.MoveNext())
			{
				coroutines.Remove(coroutine);
				return;
			}
			object wait = coroutine.routine.Current;
			coroutine.frame = frame;
			coroutine.until = wait is WaitForSeconds ? time + ((WaitForSeconds)wait).seconds - 1e-6 : 0;
			coroutine.operation = wait as AsyncOperation;
		}
	}
}
