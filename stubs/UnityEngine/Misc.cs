// Stand-in for the Unity engine (UnityEngine): Debug, PlayerPrefs, Resources, JsonUtility and state-only components.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine("[error] " + message);
	}

	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, object> prefs;
		public static string path { get => file; set { file = value; prefs = null; } }

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (file != null && File.Exists(file))
					foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(file)).RootElement.EnumerateObject())
						prefs[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
							: p.Value.GetRawText().IndexOfAny(new[] { '.', 'e', 'E' }) < 0 ? p.Value.GetInt32() : (object)p.Value.GetSingle();
				return prefs;
			}
		}
		/// <summary>
		/// Every Set rewrites the whole file at once, unlike Unity, which writes on Save or on
		/// quit; with path null, values last only in memory.
		/// </summary>
		static void Set(string key, object v) { Prefs[key] = v; Save(); }
		static T Get<T>(string key, T def) => Prefs.TryGetValue(key, out object v) && v is T t ? t : def;

		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static void Save()
		{
			if (file == null) return;
			StringBuilder sb = new StringBuilder("{");
			foreach (var kv in Prefs)
			{
				if (sb.Length > 1) sb.Append(',');
				sb.Append("\n\t").Append(JsonSerializer.Serialize(kv.Key)).Append(": ");
				if (kv.Value is float f) { string s = f.ToString("R", CultureInfo.InvariantCulture); sb.Append(s.IndexOfAny(new[] { '.', 'E' }) < 0 ? s + ".0" : s); }
				else sb.Append(JsonSerializer.Serialize(kv.Value));
			}
			File.WriteAllText(file, sb.Append("\n}\n").ToString());
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static void Register(string path, Object asset) => assets[path] = asset;
		/// <summary>
		/// Load finds only assets given to Register; unlike Unity, nothing is read from Resources
		/// folders, and UnloadUnusedAssets frees nothing.
		/// </summary>
		public static Object Load(string path, Type type) => assets.TryGetValue(path, out Object o) && o && type.IsInstanceOfType(o) ? o : null;
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options);
		/// <summary>
		/// Serialization follows System.Text.Json rules: public properties are included and private
		/// [SerializeField] fields are not, the reverse of Unity's JsonUtility.
		/// </summary>
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
	}

	public static class Handheld { public static void Vibrate() => Console.WriteLine("[vibrate]"); }

	public static class Gizmos { public static Color color; public static void DrawLine(Vector3 from, Vector3 to) { } }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public Color startColor = Color.white;
		public float startSize = 1, startRotation, emissionRate = 10;
		public void Play(bool withChildren = true) => isPlaying = true;
		public void Stop(bool withChildren = true) => isPlaying = false;
	}

	public class Animation : Behaviour
	{
		public string clip = "";
		public bool isPlaying { get; private set; }
		public bool Play() => Play(clip, PlayMode.StopSameLayer);
		public bool Play(PlayMode mode) => Play(clip, mode);
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer) { clip = animation ?? ""; isPlaying = true; return true; }
		public void Stop() => isPlaying = false;
	}

	public class AudioClip : Object { }
	public class AudioSource : Behaviour
	{
		public float volume = 1, pitch = 1;
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public bool paused { get; private set; }
		public void Play() { isPlaying = true; paused = false; }
		public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
		public void UnPause() { if (paused) { isPlaying = true; paused = false; } }
		public void Stop() { isPlaying = paused = false; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { public Texture2D(int width, int height) { } }
	public class Material : Object { public Texture mainTexture; }
	public class Renderer : Component { public bool enabled = true; }
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { public float startWidth = 1, time = 5; }
}

namespace UnityEngine.UI
{
	internal static class Placeholder { }
}
