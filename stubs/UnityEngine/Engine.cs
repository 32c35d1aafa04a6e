// Stand-in for the Unity engine (UnityEngine): application, time, input, saves (PlayerPrefs in a
// text file), logging, resources, audio (the speaker prints what it plays), camera and renderer
// (visibility by distance), colliders and physics (boxes), animation and iOS local notifications
// (the device keeps a list). Only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }
	public enum KeyCode { UpArrow, RightArrow, B }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum AudioRolloffMode { Logarithmic, Linear }

	public class HideInInspector : Attribute { }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName = string.Empty;
		// At the end of the frame the scene's objects go, but for those kept by DontDestroyOnLoad,
		// and the scene is built with the builder the host registered for the name.
		public static void LoadLevel(string name) { Host.nextLevel = name; }
	}

	public static class Time
	{
		public static float deltaTime, time;
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Host.keys.Contains(key); }
	}

	public static class SystemInfo
	{
		public static string operatingSystem = "Linux";
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Resources
	{
		public static Object Load(string name) { GameObject go; return Host.resources.TryGetValue(name, out go) ? go : null; }
		public static void UnloadUnusedAssets() { }
	}

	/// <summary>Saves, kept in a plain text file whose path the host gives to Open.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		public static void Open(string path)
		{
			file = path;
			values.Clear();
			if(path == null || !File.Exists(path)) return;
			foreach(string line in File.ReadAllLines(path)) {
				string[] f = line.Split('\t');
				values[f[0]] = f[1] == "int" ? (object)int.Parse(f[2]) : f[2];
			}
		}

		public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : string.Empty; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static void Save()
		{
			if(file == null) return;
			List<string> lines = new List<string>();
			foreach(KeyValuePair<string, object> kv in values) lines.Add(kv.Key + "\t" + (kv.Value is int ? "int" : "string") + "\t" + kv.Value);
			File.WriteAllLines(file, lines);
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute, playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		public void Play() { if(clip) Debug.Log("Sound: " + clip.name); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { if(clip) Debug.Log("Sound: " + clip.name); }
	}

	public class AudioListener : Behaviour { }

	public class Material : Object { }

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public class Camera : Behaviour
	{
		public float farClipPlane = 1000f;
		public static Camera main
		{
			get { GameObject go = GameObject.FindWithTag("MainCamera"); return go ? go.GetComponent<Camera>() : null; }
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		internal bool wasVisible;
		public bool isVisible { get { return Seen(Camera.main); } }
		// Seen while enabled, on an active object, within the camera's far plane.
		internal bool Seen(Camera cam)
		{
			return enabled && gameObject.activeInHierarchy && cam && Vector3.Distance(cam.transform.position, transform.position) <= cam.farClipPlane;
		}
	}

	/// <summary>A box at the object's position, sized by its scale.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public static class Physics
	{
		public static Collider[] OverlapSphere(Vector3 position, float radius) { return Host.Overlap(position, radius); }
	}

	public class Animation : Behaviour
	{
		string playing;
		public bool Play(string animation) { playing = animation; return true; }
		public void Stop() { playing = null; }
		public bool IsPlaying(string name) { return playing == name; }
	}

	public class LocalNotification
	{
		public DateTime fireDate;
		public string alertBody;
	}

	public static class NotificationServices
	{
		static List<LocalNotification> scheduled = new List<LocalNotification>();
		public static LocalNotification[] scheduledLocalNotifications { get { return scheduled.ToArray(); } }
		public static void ScheduleLocalNotification(LocalNotification notification)
		{
			scheduled.Add(notification);
			Debug.Log("Notification at " + notification.fireDate + ": " + notification.alertBody);
		}
		public static void CancelAllLocalNotifications() { scheduled.Clear(); }
	}
}
