// Stand-in for the Unity engine: the runtime (life cycle, frame loop, invokes, coroutines, scenes and
// prefabs) and its host side, which the start program (Player) and the tests use in place of the
// Unity player. The game's code never calls Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Engine
	{
		class InvokeItem
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
			public float rate;		// below zero: once
		}

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<InvokeItem> invokes = new List<InvokeItem>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int building;
		static string pendingLoad;
		static AsyncOperation pendingOperation;
		static bool backPending;
		internal static bool backDown;

		/// <summary>Exceptions thrown by the game's callbacks, logged and kept, as the engine goes on after them.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static Vector3 MousePosition { get; set; }
		public static bool QuitRequested { get; internal set; }
		public static string PlayerPrefsPath { get; set; }

		#region Host side

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		public static void RegisterPrefab(string path, Func<GameObject> build)
		{
			prefabs[path] = new GameObject(path.Substring(path.LastIndexOf('/') + 1), build);
		}

		public static void LoadScene(string name)
		{
			QueueLoad(name);
			LoadPending();
		}

		public static void PressBack()
		{
			backPending = true;
		}

		public static List<GameObject> AllObjects()
		{
			return objects.Where(o => !o.destroyed).ToList();
		}

		/// <summary>
		/// One line per active TextMesh with text: its object's path, then the text; and one per playing
		/// AudioSource: its object's path, its clip and its volume.
		/// </summary>
		public static string ReadScreen()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject go in AllObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components)
				{
					TextMesh t = c as TextMesh;
					if (t != null && !string.IsNullOrEmpty(t.text))
						sb.Append(PathOf(go.transform)).Append(": ").Append(t.text.Replace("\n", "\\n")).Append('\n');
					AudioSource a = c as AudioSource;
					if (a != null && a.isPlaying)
						sb.Append(PathOf(go.transform)).Append(": ").Append(a.clip.name).Append(", volume ")
							.Append(a.volume.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)).Append('\n');
				}
			}
			return sb.ToString();
		}

		static string PathOf(Transform t)
		{
			return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in Awoken())
			{
				Call(mb, "OnApplicationFocus", !paused);
				Call(mb, "OnApplicationPause", paused);
			}
		}

		public static void Quit()
		{
			foreach (MonoBehaviour mb in Awoken())
				Call(mb, "OnApplicationQuit");
			// Unity also destroys every object on quit, calling OnDisable and OnDestroy; here no
			// behaviour hears them and the objects stay.
			PlayerPrefs.Save();
		}

		/// <summary>
		/// One frame: Start for behaviours not yet started, Update, due invokes, coroutines, then the
		/// destroys and the scene load asked for during the frame.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = deltaTime;
			// No cap applies: Unity limits deltaTime to Time.maximumDeltaTime, a third of a second
			// by default, while a host step of 2 seconds here advances Time.time by the full 2
			// (times timeScale).
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += deltaTime;
			backDown = backPending;
			backPending = false;

			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.destroyed && mb.enabledState && !mb.started)
				{
					mb.started = true;
					Call(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.destroyed && mb.enabledState && mb.started)
					Call(mb, "Update");
			}
			// Unity would call LateUpdate after Update, and FixedUpdate on its fixed time step;
			// neither is called here, so a behaviour relying on them never runs that code.
			RunInvokes();
			RunCoroutines();
			backDown = false;

			while (destroyQueue.Count > 0)
			{
				Object[] queued = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queued)
					DestroyNow(o);
			}
			LoadPending();
		}

		#endregion

		#region Objects and life cycle

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static Object LoadPrefab(string path)
		{
			GameObject prefab;
			prefabs.TryGetValue(path, out prefab);
			return prefab;
		}

		/// <summary>
		/// Objects made by a builder get Awake only once the whole build is done.
		/// </summary>
		internal static GameObject Build(Func<GameObject> builder)
		{
			GameObject root;
			building++;
			try
			{
				root = builder();
			}
			finally
			{
				building--;
			}
			while (building == 0 && pendingAwake.Count > 0)
			{
				MonoBehaviour[] pending = pendingAwake.ToArray();
				pendingAwake.Clear();
				foreach (MonoBehaviour mb in pending)
					Refresh(mb);
			}
			return root;
		}

		internal static void ComponentAdded(Component component)
		{
			MonoBehaviour mb = component as MonoBehaviour;
			if (mb == null)
				return;
			behaviours.Add(mb);
			if (building > 0)
				pendingAwake.Add(mb);
			else
				Refresh(mb);
		}

		/// <summary>
		/// Awake when first active (outside a build), then OnEnable / OnDisable as enabled and activity change.
		/// </summary>
		internal static void Refresh(MonoBehaviour mb)
		{
			if (mb.destroyed)
				return;
			if (!mb.awoken)
			{
				if (building > 0 || !mb.gameObject.activeInHierarchy)
					return;
				mb.awoken = true;
				Call(mb, "Awake");
				if (mb.destroyed)
					return;
			}
			bool want = mb.enabled && mb.gameObject.activeInHierarchy;
			if (want != mb.enabledState)
			{
				mb.enabledState = want;
				Call(mb, want ? "OnEnable" : "OnDisable");
			}
		}

		internal static void ActivityChanged(GameObject go)
		{
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
			{
				Refresh(mb);
				if (!mb.gameObject.activeInHierarchy)
					StopCoroutines(mb);
			}
		}

		internal static void QueueDestroy(Object obj)
		{
			if (obj && !destroyQueue.Contains(obj))
				destroyQueue.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				// Every OnDisable of the hierarchy runs before any OnDestroy, as in the engine.
				MonoBehaviour[] scripts = go.GetComponentsInChildren<MonoBehaviour>(true);
				foreach (MonoBehaviour mb in scripts)
				{
					if (mb.enabledState)
					{
						mb.enabledState = false;
						Call(mb, "OnDisable");
					}
				}
				foreach (MonoBehaviour mb in scripts)
					DestroyNow(mb);
				foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
				{
					t.gameObject.destroyed = true;
					foreach (Component c in t.gameObject.components)
						c.destroyed = true;
					objects.Remove(t.gameObject);
				}
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				return;
			}
			MonoBehaviour behaviour = obj as MonoBehaviour;
			if (behaviour != null)
			{
				if (behaviour.enabledState)
				{
					behaviour.enabledState = false;
					Call(behaviour, "OnDisable");
				}
				if (behaviour.awoken)
					Call(behaviour, "OnDestroy");
				behaviours.Remove(behaviour);
				CancelInvokes(behaviour, null);
				StopCoroutines(behaviour);
			}
			Component component = obj as Component;
			// A Transform is not removed from its object's list but is still marked destroyed
			// below; Unity refuses to destroy a Transform and logs an error.
			if (component != null && !(component is Transform))
				component.gameObject.components.Remove(component);
			obj.destroyed = true;
		}

		static MonoBehaviour[] Awoken()
		{
			return behaviours.Where(b => b.awoken && !b.destroyed).ToArray();
		}

		#endregion

		#region Messages

		/// <summary>
		/// Calls a method by name, private ones and those of base classes too, as the engine's messages
		/// do; a coroutine method is started as a coroutine. False when the script has no such method.
		/// </summary>
		internal static bool Call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo method = FindMethod(mb.GetType(), name, arg != null);
			if (method == null)
				return false;
			try
			{
				object result = method.Invoke(mb, method.GetParameters().Length == 1 ? new object[] { arg } : null);
				IEnumerator routine = result as IEnumerator;
				if (routine != null)
					StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
			return true;
		}

		static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			string key = type.FullName + "." + name + (withArg ? "/1" : "/0");
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == name && (m.GetParameters().Length == 0 || (withArg && m.GetParameters().Length == 1)));
			}
			methods[key] = found;
			return found;
		}

		static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		#endregion

		#region Invokes

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new InvokeItem { owner = owner, method = method, due = Time.time + time, rate = rate });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeItem item in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToArray())
			{
				if (!invokes.Contains(item))
					continue;
				if (item.rate < 0 || item.owner.destroyed)
					invokes.Remove(item);
				else
					item.due += Math.Max(item.rate, 0.001f);
				if (!item.owner.destroyed && !Call(item.owner, item.method))
					Debug.LogError("Trying to Invoke method: " + item.owner.GetType().Name + "." + item.method + " couldn't be called.");
			}
		}

		#endregion

		#region Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner).ToArray())
			{
				co.done = true;
				coroutines.Remove(co);
			}
		}

		/// <summary>
		/// Runs a coroutine to its next yield.
		/// </summary>
		static void Step(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Report(e);
				more = false;
			}
			if (!more)
			{
				co.done = true;
				coroutines.Remove(co);
				return;
			}
			co.waitingFor = co.routine.Current;
			co.resumeFrame = Time.frameCount;
			if (co.waitingFor is WaitForSeconds wait)
				co.resumeTime = Time.time + wait.seconds;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done)
					continue;
				if (co.owner.destroyed)
				{
					StopCoroutines(co.owner);
					continue;
				}
				object waiting = co.waitingFor;
				bool ready;
				if (waiting is AsyncOperation operation)
					ready = operation.isDone;
				else if (waiting is Coroutine other)
					ready = other.done;
				else if (waiting is WaitForSeconds)
					ready = Time.frameCount > co.resumeFrame && Time.time >= co.resumeTime;
				else
					ready = Time.frameCount > co.resumeFrame;
				if (ready)
					Step(co);
			}
		}

		#endregion

		#region Scenes

		internal static AsyncOperation QueueLoad(string name)
		{
			pendingLoad = name;
			pendingOperation = new AsyncOperation();
			return pendingOperation;
		}

		/// <summary>
		/// Destroys what was not kept by DontDestroyOnLoad, then builds the scene.
		/// </summary>
		static void LoadPending()
		{
			if (pendingLoad == null)
				return;
			string name = pendingLoad;
			AsyncOperation operation = pendingOperation;
			pendingLoad = null;
			foreach (GameObject go in AllObjects().Where(o => o.transform.parent == null && !o.keptOnLoad))
				DestroyNow(go);
			Action build;
			// By now the old scene's objects are already gone; Unity's scene load with an unknown
			// name logs an error and leaves the current scene in place, while this throws out of
			// LoadScene or Frame.
			if (!scenes.TryGetValue(name, out build))
				throw new ArgumentException("No scene registered as " + name);
			Application.loadedLevelName = name;
			Build(() => { build(); return null; });
			operation.progress = 1;
			operation.isDone = true;
		}

		#endregion
	}
}
