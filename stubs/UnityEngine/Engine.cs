// Stand-in for the Unity engine: scene loading, the frame loop, saved settings, resources, time and maths.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>The host registers here the code that builds each scene.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

		/// <summary>Destroys what is not kept, builds the named scene, then sends OnLevelWasLoaded.</summary>
		public static void LoadLevel(string name)
		{
			foreach (GameObject o in GameObject.all.Where(o => o.transform.parent == null && !o.kept).ToArray())
				Object.Destroy(o);
			Scenes[name]();
			foreach (MonoBehaviour b in Live()) b.Send("OnLevelWasLoaded");
		}

		/// <summary>Runs one frame: Awake and Start once for new behaviours, then FixedUpdate and Update.</summary>
		public static void Frame()
		{
			foreach (MonoBehaviour b in Live())
				if (!b.started)
				{
					b.Wake();
					b.started = true;
					b.Send("Start");
				}
			foreach (MonoBehaviour b in Live()) if (b.started) b.Send("FixedUpdate");
			foreach (MonoBehaviour b in Live()) if (b.started) b.Send("Update");
		}

		// Checked as each one is reached, so what an earlier call destroys or hides is skipped.
		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject o in GameObject.all.ToArray())
				foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
					if (b != null && b.enabled && o.activeInHierarchy) yield return b;
		}
	}

	/// <summary>Saved settings, kept in a plain key=value file beside the program.</summary>
	public static class PlayerPrefs
	{
		static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static readonly Dictionary<string, int> values = File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}
		public static void SetInt(string key, int value)
		{
			values[key] = value;
			Save();
		}
		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}
		static void Save()
		{
			File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Resources
	{
		/// <summary>Finds the file of that name under Resources/ beside the program. The scripts load only music.</summary>
		public static Object Load(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			bool found = Directory.Exists(dir) && Directory.GetFiles(dir, path + ".*").Length > 0;
			return found ? new AudioClip { name = path } : null;
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Mathf
	{
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	/// <summary>Rotations are only handed on, never computed, in the scripts.</summary>
	public struct Quaternion { }
}
