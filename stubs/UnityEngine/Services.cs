// Stand-in for the Unity engine's services (UnityEngine): Debug, PlayerPrefs, Resources, Input and
// the device's location service, Application, Screen, immediate-mode GUI and Handheld. Settings:
// BASKET_PREFS names the file PlayerPrefs are kept in (memory when unset); BASKET_LOCATION=lat,lng
// turns the location service on at that position (off when unset).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, JsonElement> values;

		private static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
				{
					string file = Environment.GetEnvironmentVariable("BASKET_PREFS");
					values = !string.IsNullOrEmpty(file) && File.Exists(file)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
						: new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}

		private static void Set(string key, object value)
		{
			Values[key] = JsonSerializer.SerializeToElement(value);
			Save();
		}

		private static void Save()
		{
			string file = Environment.GetEnvironmentVariable("BASKET_PREFS");
			if (!string.IsNullOrEmpty(file))
				File.WriteAllText(file, JsonSerializer.Serialize(Values));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
	}

	/// <summary>Reads the game's Resources folder, copied next to the binaries.</summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		/// <summary>A .png becomes a Texture2D with its header's size, a .txt a TextAsset; null when there is no such file.</summary>
		public static Object Load(string path, Type type)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			Object asset = null;
			if (file != null && file.EndsWith(".png"))
			{
				byte[] header = File.ReadAllBytes(file).Take(24).ToArray();
				asset = new Texture2D(header[16] << 24 | header[17] << 16 | header[18] << 8 | header[19], header[20] << 24 | header[21] << 16 | header[22] << 8 | header[23]);
			}
			else if (file != null && file.EndsWith(".txt"))
				asset = new TextAsset { text = File.ReadAllText(file) };
			if (asset != null)
				asset.name = Path.GetFileName(path);
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		public static void UnloadUnusedAssets() { }
	}

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode { Escape }

	public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

	public struct LocationInfo
	{
		public float latitude, longitude, altitude, horizontalAccuracy;
		public double timestamp;
	}

	/// <summary>The device's location service: enabled, at a position, only when BASKET_LOCATION gives lat,lng.</summary>
	public class LocationService
	{
		public LocationServiceStatus status { get; private set; }
		public LocationInfo lastData { get; private set; }

		private static string[] Setting()
		{
			string s = Environment.GetEnvironmentVariable("BASKET_LOCATION");
			return string.IsNullOrEmpty(s) ? null : s.Split(',');
		}

		public bool isEnabledByUser { get { return Setting() != null; } }

		public void Start()
		{
			string[] s = Setting();
			if (s == null)
			{
				status = LocationServiceStatus.Failed;
				return;
			}
			lastData = new LocationInfo {
				latitude = float.Parse(s[0], CultureInfo.InvariantCulture), longitude = float.Parse(s[1], CultureInfo.InvariantCulture),
				horizontalAccuracy = 10, timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
			status = LocationServiceStatus.Running;
		}

		public void Stop() { status = LocationServiceStatus.Stopped; }
	}

	/// <summary>Input as the host sets it before each frame.</summary>
	public static class Input
	{
		private static bool held, down, up;
		private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches { get; } = new Touch[0];
		public static LocationService location { get; } = new LocationService();

		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		/// <summary>Host: the left button's state and the pointer's position for the next frame.</summary>
		public static void SetMouse(bool pressed, Vector2 position)
		{
			down = pressed && !held;
			up = !pressed && held;
			held = pressed;
			mousePosition = new Vector3(position.x, position.y, 0);
		}

		/// <summary>Host: the key is down for the next frame.</summary>
		public static void PressKey(KeyCode key) { keys.Add(key); }

		internal static void EndFrame()
		{
			down = up = false;
			keys.Clear();
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage { English, French, German, Italian, Spanish }

	public static class Application
	{
		/// <summary>Set by the host; reachable by default.</summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>From the process culture's language; English when it names none of these.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = new CultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName;
				return Enum.TryParse(lang, out SystemLanguage l) ? l : SystemLanguage.English;
			}
		}
	}

	/// <summary>Set by the host.</summary>
	public static class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static float dpi { get; set; } = 320;
	}

	/// <summary>Renderer stand-in: keeps what the frame drew in Host.guiDraws.</summary>
	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;

		private static string At()
		{
			return " under matrix at (" + matrix.m03.ToString("0.##") + ", " + matrix.m13.ToString("0.##") + ")";
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Host.guiDraws.Add("texture " + (image == null ? "none" : image.name) + " " + position + At());
		}

		public static void Label(Rect position, string text)
		{
			Host.guiDraws.Add("label \"" + text + "\" " + position + At());
		}
	}

	public enum AndroidActivityIndicatorStyle { Small = 2 }

	/// <summary>The device's activity indicator: its state is only logged.</summary>
	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { Debug.Log("Handheld: activity indicator on"); }
		public static void StopActivityIndicator() { Debug.Log("Handheld: activity indicator off"); }
	}
}
