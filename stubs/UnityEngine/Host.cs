// Stand-in for the Unity engine's player loop: scenes built by the host's builders, prefabs, and a
// frame loop of a fixed step that sends the messages Unity sends by name. Host is the stand-in's
// own API, for the program that plays Unity's part (example/) and for the tests.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Plays the engine's frame loop for the game's scripts. Each Step advances time by the fixed
	/// step and wakes scripts added since the last frame. It then sends Start, queued plug-in
	/// callbacks, Update, due coroutines and invokes, collisions and visibility changes, and
	/// destroys due objects. Last, it builds the level asked for by LoadLevel. Messages reach
	/// scripts by reflection, by name and argument count.
	/// </summary>
	public static class Host
	{
		public static float step = 0.05f;
		internal static int frame;
		internal static bool running, loading;
		internal static string nextLevel;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		internal static List<MonoBehaviour> pending = new List<MonoBehaviour>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
		static List<Action> later = new List<Action>();
		static HashSet<long> touching = new HashSet<long>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static Dictionary<string, GameObject> resources = new Dictionary<string, GameObject>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>A fresh world: every object destroyed, time at zero, nothing registered, the
		/// plug-ins signed out and emptied. The billing store keeps what it owns, as a store account does.</summary>
		public static void Reset()
		{
			foreach(GameObject go in objects.ToArray()) Kill(go);
			objects.Clear(); scripts.Clear(); pending.Clear(); destroys.Clear(); later.Clear();
			keys.Clear(); nextKeys.Clear(); touching.Clear(); scenes.Clear(); resources.Clear();
			frame = 0; nextLevel = null;
			Time.time = Time.deltaTime = 0f;
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.loadedLevelName = string.Empty;
			SystemInfo.operatingSystem = "Linux";
			PlayerPrefs.Open(null);
			NotificationServices.CancelAllLocalNotifications();
			PlayGameServices.Reset();
			KTGameCenter.Reset();
			KTInApp.Reset();
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Takes go out of the scene as a prefab; with a name, Resources.Load finds it.</summary>
		public static GameObject Prefab(GameObject go, string name = null)
		{
			go.asset = true;
			objects.Remove(go);
			foreach(Transform child in go.transform.children) Prefab(child.gameObject);
			if(name != null) resources[name] = go;
			return go;
		}

		public static void PressKey(KeyCode key) { nextKeys.Add(key); }

		public static void Run(float seconds) { for(int i = (int)Math.Round(seconds / step); i > 0; i--) Step(); }

		/// <summary>One frame: Start, plug-in callbacks queued earlier, Update, coroutines and
		/// invokes due, collisions, visibility, destroys due, then a pending LoadLevel.</summary>
		public static void Step()
		{
			running = true;
			frame++;
			Time.time = frame * step;
			Time.deltaTime = step;
			keys = nextKeys;
			nextKeys = new HashSet<KeyCode>();
			WakePending();
			foreach(MonoBehaviour mb in Live()) if(!mb.started && mb.enabled) { mb.started = true; Call(mb, "Start", new object[0]); }
			Action[] calls = later.ToArray();
			later.Clear();
			foreach(Action call in calls) call();
			foreach(MonoBehaviour mb in Live()) if(mb.started && mb.enabled) Call(mb, "Update", new object[0]);
			foreach(MonoBehaviour mb in Live()) {
				foreach(Routine r in mb.routines.ToArray())
					if(mb.routines.Contains(r) && frame >= r.frame && Due(r.at)) mb.Advance(r);
				foreach(Routine r in mb.invokes.ToArray()) {
					if(!mb.invokes.Contains(r) || !Due(r.at)) continue;
					r.at += r.rate;
					Call(mb, r.method, new object[0]);
				}
			}
			Collide();
			See();
			foreach(KeyValuePair<Object, float> d in destroys.ToArray())
				if(Due(d.Value)) { destroys.Remove(d); Kill(d.Key); }
			if(nextLevel != null) Load();
			running = false;
		}

		static bool Due(float at) { return Time.time >= at - 0.001f; }

		/// <summary>Plug-in callbacks reach the game on the next frame, as through the engine.</summary>
		internal static void Later(Action call) { later.Add(call); }

		static List<MonoBehaviour> Live()
		{
			scripts.RemoveAll(s => s.destroyed);
			return scripts.FindAll(s => s.awoken && !s.gameObject.asset && s.gameObject.activeInHierarchy);
		}

		static void Load()
		{
			string name = nextLevel;
			nextLevel = null;
			foreach(GameObject go in objects.ToArray())
				if(ReferenceEquals(go.transform.parentT, null) && !go.keep) Kill(go);
			Action build;
			if(!scenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			Application.loadedLevelName = name;
			loading = true;
			build();
			loading = false;
			WakePending();
		}

		static void WakePending()
		{
			MonoBehaviour[] woken = pending.ToArray();
			pending.Clear();
			foreach(MonoBehaviour mb in woken)
				if(!mb.destroyed && !mb.awoken && !mb.gameObject.asset && mb.gameObject.activeInHierarchy) Wake(mb);
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if(!mb.awoken) { mb.awoken = true; Call(mb, "Awake", new object[0]); }
			if(mb.enabled && !mb.destroyed) Call(mb, "OnEnable", new object[0]);
		}

		internal static GameObject Wake(GameObject go)
		{
			if(go.activeInHierarchy) Toggle(go, true);
			return go;
		}

		// go and its active children were switched on or off.
		internal static void Toggle(GameObject go, bool on)
		{
			foreach(Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if(ReferenceEquals(mb, null)) continue;
				if(on) Wake(mb);
				else if(mb.awoken) { mb.routines.Clear(); if(mb.enabled) Call(mb, "OnDisable", new object[0]); }
			}
			foreach(Transform child in go.transform.children.ToArray())
				if(child.gameObject.active) Toggle(child.gameObject, on);
		}

		/// <summary>
		/// Sends OnDisable where the object was live, but never sends OnDestroy, which Unity sends
		/// to each awoken script it destroys.
		/// </summary>
		static void Kill(Object obj)
		{
			if(obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if(!ReferenceEquals(go, null)) {
				if(go.activeInHierarchy && !go.asset) Toggle(go, false);
				foreach(Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
				foreach(Component k in go.components) k.destroyed = true;
				if(!ReferenceEquals(go.transform.parentT, null)) go.transform.parentT.children.Remove(go.transform);
				objects.Remove(go);
			} else {
				MonoBehaviour mb = c as MonoBehaviour;
				if(!ReferenceEquals(mb, null) && mb.awoken && mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable", new object[0]);
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		/// <summary>Calls a script's method by name, private ones too, as Unity's messages do.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object[] args)
		{
			MethodInfo method = Method(mb.GetType(), name, args.Length);
			if(method == null) return false;
			try { method.Invoke(mb, args); }
			catch(TargetInvocationException e) { Debug.LogError(e.InnerException); }
			return true;
		}

		internal static MethodInfo Method(Type type, string name, int count)
		{
			string key = type.FullName + "." + name + count;
			MethodInfo method;
			if(!methods.TryGetValue(key, out method)) {
				for(Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if(m.Name == name && m.GetParameters().Length == count) method = m;
				methods[key] = method;
			}
			return method;
		}

		// Instantiate's copy: the hierarchy with its components; fields that point into the copied
		// hierarchy point at the copies.
		internal static GameObject Copy(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, map, null);
			copy.name = original.name + "(Clone)";
			foreach(Object o in map.Values)
				for(Type t = o.GetType(); t != typeof(Component) && o is Component; t = t.BaseType)
					foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object v = f.GetValue(o) as Object, m;
						if(!ReferenceEquals(v, null) && map.TryGetValue(v, out m)) f.SetValue(o, m);
					}
			return copy;
		}

		static GameObject Copy(GameObject original, Dictionary<Object, Object> map, Transform parent)
		{
			GameObject go = new GameObject(original.name);
			go.tag = original.tag;
			go.active = original.active;
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localRotation = original.transform.localRotation;
			go.transform.localScale = original.transform.localScale;
			go.transform.parentT = parent;
			if(!ReferenceEquals(parent, null)) parent.children.Add(go.transform);
			map[original] = go;
			map[original.transform] = go.transform;
			foreach(Component c in original.components) {
				if(c is Transform) continue;
				// The clone keeps every field of the original, private and unserialized ones too,
				// and shares its lists and arrays. Unity's Instantiate copies only serialized
				// fields and gives the copy lists of its own.
				Component k = c.Duplicate();
				k.gameObject = go;
				go.components.Add(k);
				map[c] = k;
				if(k is MonoBehaviour) scripts.Add((MonoBehaviour)k);
			}
			foreach(Transform child in original.transform.children) Copy(child.gameObject, map, go.transform);
			return go;
		}

		static List<Collider> Colliders()
		{
			List<Collider> all = new List<Collider>();
			foreach(GameObject go in objects) {
				Collider c = go.GetComponent<Collider>();
				if(!ReferenceEquals(c, null) && c.enabled && go.activeInHierarchy) all.Add(c);
			}
			return all;
		}

		internal static Collider[] Overlap(Vector3 center, float radius)
		{
			// Tests each collider as the box of its position and scale, whatever its shape, unlike
			// Unity's OverlapSphere, which uses the real collider shapes.
			return Colliders().FindAll(c => c.bounds.SqrDistance(center) <= radius * radius).ToArray();
		}

		// OnCollisionEnter to both objects' scripts in the frame two colliders begin to overlap.
		static void Collide()
		{
			// Unlike Unity, no Rigidbody is needed and the boxes come from position and scale.
			// Only OnCollisionEnter is sent, never OnCollisionStay or OnCollisionExit.
			List<Collider> all = Colliders();
			HashSet<long> now = new HashSet<long>();
			foreach(Collider a in all) {
				if(!Receives(a.gameObject, "OnCollisionEnter")) continue;
				foreach(Collider b in all) {
					if(ReferenceEquals(a, b) || !a.bounds.Intersects(b.bounds)) continue;
					long pair = Math.Min(a.id, b.id) * 100000000L + Math.Max(a.id, b.id);
					if(!now.Add(pair) || touching.Contains(pair) || a.destroyed || b.destroyed) continue;
					a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject }, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject }, SendMessageOptions.DontRequireReceiver);
				}
			}
			touching = now;
		}

		static bool Receives(GameObject go, string message)
		{
			foreach(Component c in go.components)
				if(c is MonoBehaviour && Method(c.GetType(), message, 1) != null) return true;
			return false;
		}

		// OnBecameVisible / OnBecameInvisible when a renderer's visibility changes.
		static void See()
		{
			// Visibility here is the distance to the main camera's far plane, not the view frustum
			// Unity tests, and only the main camera counts.
			Camera cam = Camera.main;
			foreach(GameObject go in objects.ToArray()) {
				Renderer r = go.GetComponent<Renderer>();
				if(ReferenceEquals(r, null) || go.destroyed) continue;
				bool visible = r.Seen(cam);
				if(visible == r.wasVisible) continue;
				r.wasVisible = visible;
				go.SendMessage(visible ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
