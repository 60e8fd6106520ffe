// Stand-in for Unity's engine services (UnityEngine): Time, Application, Debug, Input, Screen, Camera, Resources, WWW, GUI, Animator, AnimationCurve, audio and assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime => Engine.Step_seconds;
		/// <summary>
		/// Equals the frame step here, unlike Unity, where fixedDeltaTime is its own setting for
		/// physics steps.
		/// </summary>
		public static float fixedDeltaTime => Engine.Step_seconds;
		public static float time => (float)Engine.time;
		public static float timeSinceLevelLoad => (float)Engine.time;
		public static int frameCount => Engine.frame;
	}

	public static class Application
	{
		public static int targetFrameRate;
		/// <summary>What OpenURL and LoadLevel were last given, kept for the host.</summary>
		public static string openedURL, loadedLevel;
		/// <summary>
		/// Only records and prints the URL, unlike Unity, which opens it; LoadLevel likewise
		/// records the name and loads no scene.
		/// </summary>
		public static void OpenURL(string url) { openedURL = url; Console.WriteLine("[OpenURL] " + url); }
		public static void LoadLevel(string name) { loadedLevel = name; Console.WriteLine("[LoadLevel] " + name); }
		public static void LoadLevel(int index) => LoadLevel(index.ToString());
		internal static void Clear() { openedURL = null; loadedLevel = null; }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("[error] " + message);
		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which shows the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0) { }
	}

	public static class Screen
	{
		public static int width = 800, height = 600;
	}

	/// <summary>Reads what the host sets: axes, buttons, the mouse.</summary>
	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<string> buttons = new HashSet<string>();
		static readonly HashSet<int> mouse = new HashSet<int>();
		public static Vector3 mousePosition { get; set; }
		public static void SetAxis(string name, float value) => axes[name] = value;
		public static void SetButton(string name, bool down) { if (down) buttons.Add(name); else buttons.Remove(name); }
		public static void SetMouseButton(int button, bool down) { if (down) mouse.Add(button); else mouse.Remove(button); }
		public static float GetAxisRaw(string name) => axes.TryGetValue(name, out float v) ? v : 0;
		public static bool GetButton(string name) => buttons.Contains(name);
		public static bool GetMouseButton(int button) => mouse.Contains(button);
		internal static void Clear() { axes.Clear(); buttons.Clear(); mouse.Clear(); mousePosition = Vector3.zero; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		/// <summary>
		/// Picks the first camera whose object is tagged MainCamera without checking that it is
		/// enabled, unlike Unity, which returns only an enabled one.
		/// </summary>
		public static Camera main => Engine.Components<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
		public Ray ScreenPointToRay(Vector3 pos)
		{
			float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
			Vector3 local = new Vector3((pos.x / Screen.width * 2 - 1) * tan * aspect, (pos.y / Screen.height * 2 - 1) * tan, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture
	{
		public byte[] bytes;
	}
	public class Sprite : Object { }
	public class Material : Object { }
	public class Gradient { }
	public class AnimationClip : Object { }
	public class Renderer : Component
	{
		public Material material;
	}
	public class MeshRenderer : Renderer { }

	public static class Resources
	{
		/// <summary>From the Resources folder beside the build: a picture gives a Texture, anything else a prefab named after it.</summary>
		public static Object Load(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == path) : null;
			if (file == null) return null;
			string ext = Path.GetExtension(file).ToLowerInvariant();
			if (ext == ".png" || ext == ".jpg") return new Texture2D { name = path, bytes = File.ReadAllBytes(file) };
			return Engine.Prefab(path);
		}
	}

	/// <summary>A real HTTP GET, done in the background; a coroutine that yields it waits until it is done.</summary>
	public class WWW
	{
		byte[] data;
		public string error { get; private set; }
		public bool isDone { get; private set; }
		public WWW(string url)
		{
			System.Threading.Tasks.Task.Run(async () =>
			{
				try
				{
					using HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
					using HttpResponseMessage response = await client.GetAsync(url);
					data = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception e) { error = e.Message; data = new byte[0]; }
				isDone = true;
			});
		}
		public byte[] bytes => data;
		public string text => data == null ? null : System.Text.Encoding.UTF8.GetString(data);
		public Texture2D texture => new Texture2D { name = "www", bytes = data };
	}

	public static class GUI
	{
		public static Color color = Color.white;
		/// <summary>This frame's labels, for the host to print.</summary>
		public static readonly List<(Rect rect, string text, Color color)> labels = new List<(Rect, string, Color)>();
		/// <summary>
		/// Only records the label with the current color for the host; nothing is drawn, unlike
		/// Unity.
		/// </summary>
		public static void Label(Rect position, string text) => labels.Add((position, text, color));
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }
		/// <summary>
		/// Interpolates in straight lines between keys, unlike Unity, which follows each key's
		/// tangents. For keys (0,0), (0.5,1), (1,0) this gives 0.8 at 0.4.
		/// </summary>
		public float Evaluate(float t)
		{
			if (keys.Length == 0) return 0;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (t <= keys[i].time)
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return keys[keys.Length - 1].value;
		}
	}

	public struct AnimatorStateInfo
	{
		public int fullPathHash;
		public float normalizedTime;
		public float length;
		public bool IsName(string name) => fullPathHash == Animator.StringToHash(name) || fullPathHash == Animator.StringToHash("Base Layer." + name);
	}
	public class Animator : Behaviour
	{
		/// <summary>State lengths in seconds, by full name ("Base Layer.x"); 1 s where none is set.</summary>
		public Dictionary<string, float> lengths = new Dictionary<string, float>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		string state = string.Empty;
		float stateTime;
		internal override void AfterClone()
		{
			lengths = new Dictionary<string, float>(lengths); floats = new Dictionary<string, float>(floats); bools = new Dictionary<string, bool>(bools);
		}
		static string Full(string name) => name.StartsWith("Base Layer.") ? name : "Base Layer." + name;
		float Length => lengths.TryGetValue(state, out float l) ? l : 1;
		public void Play(string stateName) => Play(stateName, 0, 0);
		public void Play(string stateName, int layer) => Play(stateName, layer, 0);
		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = Full(stateName);
			stateTime = normalizedTime * Length;
		}
		internal void Advance(float dt) => stateTime += dt;
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
		public void SetFloat(string name, float value) => floats[name] = value;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
			new AnimatorStateInfo { fullPathHash = StringToHash(state), normalizedTime = stateTime / Length, length = Length };
		/// <summary>A fixed hash of the text (FNV-1a).</summary>
		public static int StringToHash(string name)
		{
			unchecked
			{
				uint h = 2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return (int)h;
			}
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		double playedAt = double.NegativeInfinity;
		public void Play() => playedAt = Engine.time;
		public bool isPlaying => clip != null && Engine.time < playedAt + clip.length;
	}
}
