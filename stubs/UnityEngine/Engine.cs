// A plain stand-in for the Unity engine (not Unity): the frame loop Unity runs (Awake, Start,
// Update, coroutines in scaled time, timed Destroy) and scene loading by name, where the host
// program registers a builder for each scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static bool loading;
		internal static string pendingLevel;
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static bool QuitRequested { get; internal set; }

		/// <summary>A scene object by name, active or not.</summary>
		public static GameObject FindAny(string name) { return Live().FirstOrDefault(g => g.name == name); }

		internal static IEnumerable<GameObject> Live() { return all.Where(g => g.inScene).ToList(); }

		public static void LoadScene(string sceneName)
		{
			foreach (GameObject go in Live().Where(g => g.transform.parent == null && !g.persistent)) go.DestroyNow();
			loading = true;
			try { Scenes[sceneName](); }
			finally { loading = false; }
			Application.loadedLevelName = sceneName;
			foreach (GameObject go in Live().Where(g => g.transform.parent == null).ToList()) AwakeTree(go);
		}

		/// <summary>
		/// Each call here is one frame of a fixed 0.02 seconds, scaled by timeScale, while in Unity
		/// deltaTime is the real time the last frame took.
		/// </summary>
		public static void Frame() { Frame(0.02f); }
		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			var behaviours = Running();
			foreach (var mb in behaviours)
				if (!mb.started && Runs(mb)) { mb.started = true; object r = Call(mb, "Start", null); if (r is IEnumerator e) StartCoroutine(mb, e); }
			// Only Start and Update are called each frame; Unity's FixedUpdate and LateUpdate are
			// never called here.
			foreach (var mb in behaviours)
				if (mb.started && Runs(mb)) Call(mb, "Update", null);
			foreach (var co in coroutines.ToList())
			{
				if (!coroutines.Contains(co)) continue;
				if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
				co.wait -= Time.deltaTime;
				if (co.wait <= 0f) Step(co);
			}
			foreach (var pair in timedDestroys.ToList())
			{
				timedDestroys.Remove(pair);
				if (pair.Value - Time.deltaTime <= 0f) Object.Destroy(pair.Key);
				else timedDestroys.Add(new KeyValuePair<Object, float>(pair.Key, pair.Value - Time.deltaTime));
			}
			Input.EndFrame();
			if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadScene(level); }
		}

		static List<MonoBehaviour> Running()
		{
			return Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}
		static bool Runs(MonoBehaviour mb) { return mb && mb.enabled && mb.gameObject.inScene && mb.gameObject.activeInHierarchy; }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			if (!co.routine.MoveNext()) { coroutines.Remove(co); return; }
			// Only WaitForSeconds holds a coroutine back here; any other yielded value resumes it
			// next frame, so yielding a started Coroutine does not wait for it to finish, as it
			// does in Unity.
			co.wait = co.routine.Current is WaitForSeconds w ? w.seconds : 0f;
		}

		internal static void DestroyLater(Object obj, float seconds) { timedDestroys.Add(new KeyValuePair<Object, float>(obj, seconds)); }

		internal static void AwakeTree(GameObject go)
		{
			if (loading || !go.inScene || !go.activeInHierarchy) return;
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) Awake(mb);
			foreach (Transform child in go.transform.children.ToList()) AwakeTree(child.gameObject);
		}

		/// <summary>
		/// Only Awake is called here; OnEnable and OnDisable, which Unity calls on each activation
		/// and deactivation, are never called.
		/// </summary>
		internal static void Awake(Component c)
		{
			if (c is MonoBehaviour mb && !mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
		}

		internal static void CallDestroy(Component c)
		{
			if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy", null);
			coroutines.RemoveAll(co => co.owner == c);
		}

		/// <summary>Calls a method by name (public or not) with no argument or the one given.</summary>
		public static object Call(object target, string methodName, object arg)
		{
			Type type = target.GetType();
			string key = type.FullName + "." + methodName;
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == methodName && x.GetParameters().Length <= 1)
						.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				methods[key] = m;
			}
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg == null || ps[0].ParameterType.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, ps[0].ParameterType) };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return null; }
		}

		public static Type FindType(string className)
		{
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
		}

		/// <summary>Makes a GameObject an asset: out of the scene until it is instantiated.</summary>
		public static GameObject Prefab(GameObject go) { go.asset = true; return go; }

		/// <summary>Removes every object, coroutine and pending load, as a fresh start of the program.</summary>
		public static void Reset()
		{
			foreach (GameObject go in all.ToList()) go.DestroyNow();
			all.Clear(); coroutines.Clear(); timedDestroys.Clear(); Scenes.Clear();
			pendingLevel = null; QuitRequested = false; Time.timeScale = 1f;
			Resources.assets.Clear();
		}
	}
}
