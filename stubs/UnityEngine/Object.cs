// Stand-in for the Unity engine (UnityEngine): objects, game objects and components, written from
// the game's calls. The frame loop that runs their messages is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Objects, game objects and components with Unity's null rules, finding, messaging and
	/// instantiating. AddComponent, SetActive, Destroy and Instantiate hand their work to Host,
	/// which wakes scripts, runs coroutines and invokes each frame, and destroys due objects at the
	/// end of a frame.
	/// </summary>
	public class Object
	{
		static int lastId;
		internal static int NewId() { return ++lastId; }
		internal int id = NewId();
		internal bool destroyed;
		public string name;

		// As in Unity, a destroyed object compares equal to null and is false.
		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if(!IsNull(obj)) Host.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		public static void DontDestroyOnLoad(Object obj) { GameObject go = obj as GameObject; (ReferenceEquals(go, null) ? ((Component)obj).gameObject : go).keep = true; }

		// Every component of that type on an active object of the scene.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach(GameObject go in Host.objects)
				if(go.activeInHierarchy) found.AddRange(go.components.FindAll(c => type.IsInstanceOfType(c)).ToArray());
			return found.ToArray();
		}

		public static Object Instantiate(Object original) { return Host.Wake(Host.Copy((GameObject)original)); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Host.Copy((GameObject)original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return Host.Wake(copy);
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal bool active = true, keep, asset;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Host.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (ReferenceEquals(transform.parentT, null) || transform.parentT.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if(active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if(was != activeInHierarchy && !asset) Host.Toggle(this, value);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if(!ReferenceEquals(mb, null)) {
				Host.scripts.Add(mb);
				// Unity runs Awake inside AddComponent on an active object. Here, a script added
				// outside a running frame, or while a level is built, waits in pending until the
				// next frame or the end of the build.
				if(Host.running && !Host.loading && activeInHierarchy && !asset) Host.Wake(mb);
				else Host.pending.Add(mb);
			}
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach(Component c in components) if(c is T) return (T)c;
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach(Component c in components) if(c is T) found.Add((T)c);
			foreach(Transform child in transform.children)
				if(child.gameObject.activeInHierarchy) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		public bool CompareTag(string t) { return tag == t; }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach(Component c in components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if(ReferenceEquals(mb, null)) continue;
				received |= (value != null && Host.Call(mb, methodName, new object[] { value })) || Host.Call(mb, methodName, new object[0]);
			}
			if(!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) { return Host.objects.Find(o => o.name == name && o.activeInHierarchy); }
		public static GameObject FindWithTag(string tag) { return Host.objects.Find(o => o.tag == tag && o.activeInHierarchy); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }

		// A copy for Instantiate, with nothing run and no coroutines.
		internal virtual Component Duplicate() { Component c = (Component)MemberwiseClone(); c.id = NewId(); c.destroyed = false; return c; }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<Routine> routines = new List<Routine>();
		internal List<Routine> invokes = new List<Routine>();

		internal override Component Duplicate()
		{
			MonoBehaviour mb = (MonoBehaviour)base.Duplicate();
			mb.awoken = mb.started = false;
			mb.routines = new List<Routine>();
			mb.invokes = new List<Routine>();
			return mb;
		}

		/// <summary>
		/// Returns nothing, where Unity returns a Coroutine to yield on or stop. The first step
		/// runs at once, and the next waits for a later frame and for any WaitForSeconds.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { Begin(new Routine { steps = routine }); }

		public void StartCoroutine(string methodName, object value)
		{
			Begin(new Routine { steps = (IEnumerator)Host.Method(GetType(), methodName, 1).Invoke(this, new object[] { value }), method = methodName });
		}

		// As in Unity, only coroutines started by name stop here.
		public void StopCoroutine(string methodName) { routines.RemoveAll(r => r.method == methodName); }

		void Begin(Routine r)
		{
			routines.Add(r);
			Advance(r);
		}

		internal void Advance(Routine r)
		{
			if(!r.steps.MoveNext()) { routines.Remove(r); return; }
			WaitForSeconds wait = r.steps.Current as WaitForSeconds;
			r.at = Time.time + (wait == null ? 0f : wait.seconds);
			r.frame = Host.frame + 1;
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) { invokes.Add(new Routine { method = methodName, at = Time.time + time, rate = repeatRate }); }
		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	// A running coroutine, or a repeating invoke.
	internal class Routine
	{
		public IEnumerator steps;
		public string method;
		public float at, rate;
		public int frame;
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();

		bool root { get { return ReferenceEquals(parentT, null); } }
		public Vector3 lossyScale { get { return root ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return root ? localPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition); }
			set { localPosition = root ? value : Vector3.Divide(Quaternion.Inverse(parentT.rotation) * (value - parentT.position), parentT.lossyScale); }
		}

		public Quaternion rotation
		{
			get { return root ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = root ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		// Keeps the world position, rotation and scale, as Unity does.
		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if(!root) parentT.children.Remove(this);
				parentT = value;
				if(!root) parentT.children.Add(this);
				localScale = root ? s : Vector3.Divide(s, parentT.lossyScale);
				rotation = r;
				position = p;
			}
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public void Translate(Vector3 translation) { position += TransformDirection(translation); }
	}
}
