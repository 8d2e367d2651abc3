// Stand-in for the Unity engine's services (time, screen, camera, input, 2D physics queries,
// sprites, animator, audio, application, log, JSON, resources): only what the game's scripts
// call, doing their work without a device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return 1 / 60f; } }
		public static float time { get { return Host.Frame / 60f; } }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	// Orthographic, size 5: the screen's height is 10 world units.
	public class Camera : Behaviour
	{
		const float UnitsPerPixel = 10f / 720;

		public static Camera main { get { return FindObjectOfType<Camera>(); } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2) * UnitsPerPixel, c.y + (p.y - Screen.height / 2) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2, (p.y - c.y) / UnitsPerPixel + Screen.height / 2, p.z - c.z);
		}
	}

	public enum KeyCode { None, Escape }

	public enum TouchPhase { Began }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	// A desktop player: the mouse and keys the host queued, for one frame; no touches.
	public static class Input
	{
		public static Vector3 mousePosition { get { return Host.Mouse; } }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }

		public static bool GetMouseButtonDown(int button) { return button == 0 && Host.Clicked; }
		public static bool GetKeyDown(KeyCode key) { return Host.Key == key; }
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 offset;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		// The enabled box collider of an active object whose box holds the point.
		public static Collider2D OverlapPoint(Vector2 point)
		{
			foreach (var go in Host.World)
				if (go.activeInHierarchy && go.GetComponent<BoxCollider2D>() is BoxCollider2D box && box.enabled)
				{
					var center = go.transform.position;
					if (Math.Abs(point.x - center.x - box.offset.x) <= box.size.x / 2 && Math.Abs(point.y - center.y - box.offset.y) <= box.size.y / 2)
						return box;
				}
			return null;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			return new RaycastHit2D { collider = OverlapPoint(origin) };
		}
	}

	public class Sprite : Object
	{
		public Bounds bounds;
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public struct AnimatorStateInfo
	{
		public int shortNameHash;
		public float normalizedTime;
	}

	// What the controller asset holds is set up by the scene: the state it starts in, the state each
	// trigger leads to (else the trigger's own name), the state that follows one that ends, the
	// method sent to the object when a state ends, and state lengths (0.25 s unless set).
	public class Animator : Behaviour
	{
		public string state = "Idle";
		public Dictionary<string, string> triggers = new Dictionary<string, string>();
		public Dictionary<string, string> next = new Dictionary<string, string>();
		public Dictionary<string, string> events = new Dictionary<string, string>();
		public Dictionary<string, float> lengths = new Dictionary<string, float>();

		float _time;
		bool _ended;

		public static int StringToHash(string name) { return name.GetHashCode(); }

		public void SetTrigger(string name)
		{
			state = triggers.TryGetValue(name, out var target) ? target : name;
			_time = 0;
			_ended = false;
		}

		// No state here reads a parameter: the value is dropped.
		public void SetInteger(string name, int value) { }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { shortNameHash = StringToHash(state), normalizedTime = _time / Length };
		}

		float Length { get { return lengths.TryGetValue(state, out var length) ? length : 0.25f; } }

		void Update()
		{
			_time += Time.deltaTime;
			if (_ended || _time < Length)
				return;
			_ended = true;
			var ended = state;
			if (events.TryGetValue(ended, out var method))
				Host.Send(gameObject, method);
			// Unless the event moved it on already.
			if (state == ended && next.TryGetValue(ended, out var following))
				SetTrigger(following);
		}
	}

	public class AudioClip : Object { }

	// No device: a clip that starts writes one line, named after the source's mixer group.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public Audio.AudioMixerGroup outputAudioMixerGroup;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Host.Out.WriteLine(outputAudioMixerGroup.name + ": " + clip.name);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1)
		{
			Host.Out.WriteLine(outputAudioMixerGroup.name + ": " + clip.name);
		}

		public void Stop() { isPlaying = false; }
	}

	public static class Application
	{
		public static bool isMobilePlatform { get { return false; } }

		// GAME_DATA_DIR, else a folder under the user's local application data.
		public static string persistentDataPath
		{
			get
			{
				var path = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// Stops the player's loop, not the process.
		public static void Quit() { Host.Running = false; }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Out.WriteLine(message); }
		public static void LogWarning(object message) { Host.Out.WriteLine("warning: " + message); }
		public static void LogError(object message) { Host.Out.WriteLine("error: " + message); }
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

		public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), Options); }

		public static T FromJson<T>(string json)
		{
			try
			{
				return JsonSerializer.Deserialize<T>(json, Options);
			}
			catch (JsonException e)
			{
				throw new ArgumentException(e.Message, e);
			}
		}
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			return Host.Resources.TryGetValue(path, out var found) ? found as T : null;
		}
	}
}
