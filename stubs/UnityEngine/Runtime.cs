// Stand-in for the Unity engine's runtime services (Time, Application, Screen, Input, Debug,
// Cursor) and scene components (Camera, Physics, colliders, renderers, animation, audio): plain,
// only what the game's scripts call. Nothing is rendered or played; see Player for the frame loop.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
		public static int frameCount;
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer }

	public static class Application
	{
		internal static int pendingLevel = -1;
		internal static bool quitRequested;
		public static int loadedLevel;
		/// <summary>The stand-in plays the Windows player the game is made for.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		/// <summary>Takes effect at the next frame.</summary>
		public static void LoadLevel(int index) { pendingLevel = index; }
		public static void Quit() { quitRequested = true; }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 768;
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool clicked;
		public static bool GetMouseButtonDown(int button) { return button == 0 && clicked; }
	}

	public static class Debug
	{
		public static void Log(object message) { Player.Out.WriteLine("log: " + message); }
	}

	public enum CursorMode { Auto }

	public static class Cursor
	{
		internal static Texture2D current;
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { current = texture; }
	}

	public class Texture2D : Object
	{
		public Texture2D(int width, int height) { }
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Player.Out.WriteLine("sound " + (clip == null ? "none" : clip.name)); }
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public string clip;
		public void CrossFade(string animation) { clip = animation; }
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Ray(Vector3 origin) { this.origin = origin; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	/// <summary>Looks straight down: screen point (sx, sy), y up, sees world (x + sx - width/2,
	/// z + sy - height/2), one unit a pixel.</summary>
	public class Camera : Behaviour
	{
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Ray(new Vector3(c.x + p.x - Screen.width / 2, c.y, c.z + p.y - Screen.height / 2));
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3(w.x - c.x + Screen.width / 2, w.z - c.z + Screen.height / 2, 0);
		}

		internal bool Sees(Vector3 w)
		{
			Vector3 s = WorldToScreenPoint(w);
			return s.x >= 0 && s.x < Screen.width && s.y >= 0 && s.y < Screen.height;
		}
	}

	public static class Physics
	{
		/// <summary>Hits the first active object whose enabled box collider holds the ray's x/z
		/// and whose layer is in the mask.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			foreach (GameObject go in Player.Live())
			{
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (box == null || !box.enabled || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				Vector3 p = go.transform.position;
				if (Math.Abs(ray.origin.x - p.x) <= box.size.x / 2 && Math.Abs(ray.origin.z - p.z) <= box.size.z / 2)
				{
					hit.collider = box;
					return true;
				}
			}
			return false;
		}
	}
}
