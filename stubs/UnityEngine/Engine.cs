// Stand-in for the Unity engine: the player loop. Scenes and prefabs are registered by the start,
// which then steps simulated frames (60 a simulated second) and sets input between them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		class Scene
		{
			public string name;
			public Action build;
		}
		class InvokeEntry
		{
			public MonoBehaviour target;
			public string method;
			public float time;
			public float repeat;
		}
		class DestroyEntry
		{
			public Object target;
			public float time;
		}

		static Dictionary<int, Scene> scenes = new Dictionary<int, Scene> ();
		static Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>> ();
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();
		static List<GameObject> live = new List<GameObject> ();
		static List<Component> pendingAwake = new List<Component> ();
		static List<Behaviour> pendingStart = new List<Behaviour> ();
		static List<Coroutine> coroutines = new List<Coroutine> ();
		static List<InvokeEntry> invokes = new List<InvokeEntry> ();
		static List<DestroyEntry> destroys = new List<DestroyEntry> ();
		static HashSet<Behaviour> started = new HashSet<Behaviour> ();
		static int deferAwake;
		internal static int buildingPrefab;
		static int pendingLevel = -1;
		internal static int loadedLevel = -1;
		internal static bool quitRequested;

		internal static float time, deltaTime, fixedTime, realTime, levelLoadTime, timeScale = 1, fixedDeltaTime = 0.02f;
		internal static int frameCount;

		public static bool QuitRequested { get { return quitRequested; } }

		// Told of each scene as it starts to load, so the start can print it.
		public static event Action<int, string> LevelLoading;

		public static void RegisterScene (int index, string name, Action build)
		{
			scenes [index] = new Scene { name = name, build = build };
		}

		// A prefab is built on its first load and kept outside the scene, with no callbacks.
		public static void RegisterPrefab (string path, Func<GameObject> build)
		{
			prefabBuilders [path] = build;
		}

		internal static int SceneCount { get { return scenes.Count; } }

		internal static bool HasScene (int index) { return scenes.ContainsKey (index); }

		internal static string SceneName (int index)
		{
			Scene s;
			return scenes.TryGetValue (index, out s) ? s.name : "";
		}

		internal static int SceneIndex (string name)
		{
			foreach (KeyValuePair<int, Scene> pair in scenes)
				if (pair.Value.name == name)
					return pair.Key;
			return -1;
		}

		internal static GameObject LoadPrefab (string path)
		{
			GameObject prefab;
			if (prefabs.TryGetValue (path, out prefab))
				return prefab;
			Func<GameObject> build;
			if (!prefabBuilders.TryGetValue (path, out build))
				return null;
			buildingPrefab++;
			try {
				prefab = build ();
			} finally {
				buildingPrefab--;
			}
			prefabs [path] = prefab;
			return prefab;
		}

		// Builds objects as a scene holds them: their fields are set before any Awake runs.
		public static void Build (Action build)
		{
			deferAwake++;
			try {
				build ();
			} finally {
				deferAwake--;
			}
			if (deferAwake == 0)
				FlushAwake ();
		}

		internal static void Register (GameObject go)
		{
			if (!go.isPrefab)
				live.Add (go);
		}

		internal static IEnumerable<GameObject> LiveObjects ()
		{
			foreach (GameObject go in live.ToArray ())
				if (!go.destroyed)
					yield return go;
		}

		internal static void ComponentAdded (Component c)
		{
			if (c.owner.isPrefab)
				return;
			if (deferAwake > 0)
				pendingAwake.Add (c);
			else
				Wake (c);
		}

		internal static void Wake (IEnumerable<Component> list)
		{
			if (deferAwake > 0)
				pendingAwake.AddRange (list);
			else
				foreach (Component c in list)
					Wake (c);
		}

		static void FlushAwake ()
		{
			while (pendingAwake.Count > 0) {
				Component[] list = pendingAwake.ToArray ();
				pendingAwake.Clear ();
				foreach (Component c in list)
					Wake (c);
			}
		}

		static void Wake (Component c)
		{
			if (c.awoken || c.destroyed || !c.owner.activeInHierarchy)
				return;
			c.awoken = true;
			Behaviour b = c as Behaviour;
			if (b == null)
				return;
			Call (b, "Awake");
			if (b.enabled && !b.destroyed && b.owner.activeInHierarchy) {
				Call (b, "OnEnable");
				pendingStart.Add (b);
			}
		}

		internal static void ActivationChanged (GameObject go, bool active)
		{
			List<Component> list = go.Collect (typeof(Component), true, true);
			if (active) {
				List<Component> toWake = new List<Component> ();
				foreach (Component c in list) {
					if (!c.owner.activeInHierarchy)
						continue;
					if (!c.awoken)
						toWake.Add (c);
					else if (c is Behaviour && ((Behaviour)c).enabled) {
						Call ((Behaviour)c, "OnEnable");
						pendingStart.Add ((Behaviour)c);
					}
				}
				Wake (toWake);
			} else {
				foreach (Component c in list)
					if (c.awoken && c is Behaviour && ((Behaviour)c).enabled)
						Call ((Behaviour)c, "OnDisable");
			}
		}

		internal static void EnabledChanged (Behaviour b)
		{
			if (!b.awoken || b.destroyed || !b.owner.activeInHierarchy)
				return;
			if (b.enabled) {
				Call (b, "OnEnable");
				pendingStart.Add (b);
			} else
				Call (b, "OnDisable");
		}

		internal static object Call (Component c, string method, object arg = null)
		{
			MethodInfo m = Messages.Find (c.GetType (), method);
			if (m == null)
				return null;
			return Messages.Invoke (c, m, arg);
		}

		static void RunStarts ()
		{
			while (pendingStart.Count > 0) {
				Behaviour[] list = pendingStart.ToArray ();
				pendingStart.Clear ();
				foreach (Behaviour b in list) {
					if (b.destroyed || started.Contains (b))
						continue;
					if (!b.enabled || !b.owner.activeInHierarchy)
						continue;
					started.Add (b);
					Call (b, "Start");
				}
			}
		}

		static void CallAll (string method)
		{
			foreach (GameObject go in live.ToArray ()) {
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				foreach (Component c in go.components.ToArray ()) {
					Behaviour b = c as Behaviour;
					if (b != null && b.enabled && !b.destroyed && started.Contains (b) && go.activeInHierarchy)
						Call (b, method);
				}
			}
		}

		// Sends a message to every active behaviour of every live object.
		public static void SendToAll (string method, object arg = null)
		{
			foreach (GameObject go in live.ToArray ())
				if (!go.destroyed)
					Messages.Send (go, method, arg, true);
		}

		// Runs one frame of the player loop.
		public static void Step ()
		{
			// Every frame lasts exactly one sixtieth of a second here, and the real clock advances
			// by that amount too, unlike Unity, where frame length and real time follow the wall
			// clock.
			frameCount++;
			realTime += FrameTime;
			deltaTime = FrameTime * timeScale;
			time += deltaTime;
			Input.BeginFrame ();
			RunStarts ();
			float frameDelta = deltaTime;
			while (timeScale > 0 && fixedTime + fixedDeltaTime <= time + 1e-5f) {
				fixedTime += fixedDeltaTime;
				deltaTime = fixedDeltaTime;
				CallAll ("FixedUpdate");
				Physics.Simulate (fixedDeltaTime);
				deltaTime = frameDelta;
			}
			CallAll ("Update");
			RunInvokes ();
			RunCoroutines (false);
			CallAll ("LateUpdate");
			GUI.Drawn.Clear ();
			// OnGUI runs once a frame here, while Unity calls it several times a frame, once for
			// each GUI event such as layout and repaint.
			CallAll ("OnGUI");
			RunCoroutines (true);
			RunDestroys ();
			if (pendingLevel >= 0) {
				int level = pendingLevel;
				pendingLevel = -1;
				LoadLevelNow (level);
			}
		}

		public static void Run (float seconds)
		{
			int frames = Mathf.RoundToInt (seconds / FrameTime);
			for (int i = 0; i < frames && !quitRequested; i++)
				Step ();
		}

		internal static void LoadLevel (int index)
		{
			if (!HasScene (index)) {
				Debug.LogError ("no scene " + index + " was registered");
				return;
			}
			pendingLevel = index;
		}

		// Loads the first scene at once, as the player does on start.
		public static void Start (int level = 0)
		{
			LoadLevelNow (level);
		}

		static void LoadLevelNow (int index)
		{
			foreach (GameObject go in live.ToArray ())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
					DestroyNow (go);
			live.RemoveAll (go => go.destroyed);
			loadedLevel = index;
			levelLoadTime = time;
			if (LevelLoading != null)
				LevelLoading (index, scenes [index].name);
			Build (scenes [index].build);
			SendToAll ("OnLevelWasLoaded", index);
		}

		internal static void Quit ()
		{
			SendToAll ("OnApplicationQuit");
			PlayerPrefs.Save ();
			quitRequested = true;
		}

		internal static void QueueDestroy (Object obj, float delay)
		{
			destroys.Add (new DestroyEntry { target = obj, time = time + delay });
		}

		static void RunDestroys ()
		{
			foreach (DestroyEntry d in destroys.ToArray ())
				if (d.time <= time + 1e-5f) {
					destroys.Remove (d);
					DestroyNow (d.target);
				}
		}

		internal static void DestroyNow (Object obj)
		{
			if (obj == null)
				return;
			GameObject go = obj as GameObject;
			if (go != null) {
				if (go.isPrefab)
					return;
				foreach (Transform child in go.transform.children.ToArray ())
					DestroyNow (child.gameObject);
				bool wasActive = go.activeInHierarchy;
				foreach (Component c in go.components.ToArray ())
					DestroyComponent (c, wasActive);
				if (go.transform.parent != null)
					go.transform.parent.children.Remove (go.transform);
				go.destroyed = true;
				live.Remove (go);
				return;
			}
			Component comp = obj as Component;
			if (comp != null) {
				if (comp is Transform) {
					DestroyNow (comp.owner);
					return;
				}
				DestroyComponent (comp, comp.owner.activeInHierarchy);
				comp.owner.components.Remove (comp);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyComponent (Component c, bool active)
		{
			if (c.destroyed)
				return;
			Behaviour b = c as Behaviour;
			if (b != null && c.awoken && active && b.enabled)
				Call (b, "OnDisable");
			if (b != null && c.awoken)
				Call (b, "OnDestroy");
			c.destroyed = true;
			started.Remove (b);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				StopCoroutines (mb, null);
				CancelInvoke (mb, null);
			}
		}

		internal static void AddInvoke (MonoBehaviour target, string method, float delay, float repeat)
		{
			invokes.Add (new InvokeEntry { target = target, method = method, time = time + delay, repeat = repeat });
		}

		internal static void CancelInvoke (MonoBehaviour target, string method)
		{
			invokes.RemoveAll (i => i.target == (object)target && (method == null || i.method == method));
		}

		static void RunInvokes ()
		{
			foreach (InvokeEntry entry in invokes.ToArray ()) {
				if (entry.time > time + 1e-5f || !invokes.Contains (entry))
					continue;
				if (entry.target.destroyed) {
					invokes.Remove (entry);
					continue;
				}
				if (entry.repeat >= 0)
					entry.time += Mathf.Max (entry.repeat, FrameTime);
				else
					invokes.Remove (entry);
				if (entry.target.owner.activeInHierarchy)
					Call (entry.target, entry.method);
			}
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { owner = owner, methodName = name };
			if (routine == null) {
				co.done = true;
				return co;
			}
			co.stack.Push (routine);
			Advance (co);
			if (!co.done)
				coroutines.Add (co);
			return co;
		}

		internal static void StopCoroutines (MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)owner && (name == null || co.methodName == name))
					co.done = true;
		}

		static void Advance (Coroutine co)
		{
			while (!co.done) {
				IEnumerator top = co.stack.Peek ();
				bool more;
				try {
					more = top.MoveNext ();
				} catch (Exception e) {
					Debug.LogException (e);
					co.done = true;
					return;
				}
				if (co.done)
					return;
				if (!more) {
					co.stack.Pop ();
					if (co.stack.Count == 0)
						co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) {
					co.stack.Push ((IEnumerator)y);
					continue;
				}
				Coroutine waitFor = y as Coroutine;
				if (waitFor != null) {
					if (waitFor.done)
						continue;
					co.waitingFor = waitFor;
					return;
				}
				co.resumeFrame = frameCount + 1;
				co.resumeTime = y is WaitForSeconds ? time + ((WaitForSeconds)y).seconds : 0;
				co.atEndOfFrame = y is WaitForEndOfFrame;
				return;
			}
		}

		static void RunCoroutines (bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray ()) {
				if (co.done)
					continue;
				if (co.owner.destroyed || !co.owner.owner.activeInHierarchy) {
					co.done = true;
					continue;
				}
				if (co.atEndOfFrame != endOfFrame)
					continue;
				if (co.waitingFor != null) {
					if (!co.waitingFor.done)
						continue;
					co.waitingFor = null;
				} else if (!endOfFrame && (frameCount < co.resumeFrame || time + 1e-5f < co.resumeTime))
					continue;
				co.atEndOfFrame = false;
				Advance (co);
			}
			coroutines.RemoveAll (c => c.done);
		}
	}
}
