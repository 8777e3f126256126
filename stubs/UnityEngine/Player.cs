// Stand-in for the Unity player's frame loop: loads the registered scenes, sends the messages
// (Awake, Start, OnGUI, Update, OnApplicationQuit, OnDestroy) and steps coroutines, one fixed
// frame after each typed command. Nothing is rendered: "screen" prints what the last frame drew.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace UnityEngine
{
	public static class Player
	{
		/// <summary>Scene builders by index: each only creates the objects a scene file holds.</summary>
		public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
		public static TextWriter Out = Console.Out;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static List<string> drawing = new List<string>();
		static List<string> drawn = new List<string>();
		static readonly List<MonoBehaviour> awaiting = new List<MonoBehaviour>();
		static bool building;
		static bool handlerSet;
		static Vector2 mouse;

		internal static GameObject[] Live() { return objects.FindAll(o => !o.destroyed).ToArray(); }

		/// <summary>A behaviour added while a scene is built gets Awake once the whole scene is
		/// built; one added at any other time gets it at once.</summary>
		internal static void Added(MonoBehaviour b)
		{
			if (building) awaiting.Add(b);
			else Send(b, "Awake");
		}

		internal static void Report(Exception e)
		{
			string at = e.StackTrace == null ? string.Empty : e.StackTrace.Split('\n')[0].Trim();
			Out.WriteLine("exception: " + e.GetType().Name + ": " + e.Message + " " + at);
		}

		static void Send(MonoBehaviour b, string message)
		{
			for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m == null) continue;
				try
				{
					IEnumerator routine = m.Invoke(b, null) as IEnumerator;
					if (routine != null) b.StartCoroutine(routine);
				}
				catch (TargetInvocationException e) { Report(e.InnerException); }
				return;
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject go in Live())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour) all.Add((MonoBehaviour)c);
			return all;
		}

		static bool Runs(MonoBehaviour b) { return b.enabled && b.gameObject.activeInHierarchy; }

		/// <summary>Sends a message to the started, enabled behaviours of active objects.</summary>
		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && Runs(b)) Send(b, message);
		}

		internal static void Step(Coroutine c)
		{
			if (c.waitFor != null && !c.waitFor.done) return;
			try
			{
				if (c.routine.MoveNext()) c.waitFor = c.routine.Current as Coroutine;
				else c.done = true;
			}
			catch (Exception e)
			{
				Report(e);
				c.done = true;
			}
		}

		static void Load()
		{
			int level = Application.pendingLevel;
			Application.pendingLevel = -1;
			foreach (GameObject go in Live())
			{
				if (go.keep) continue;
				foreach (Component c in go.components)
					if (c is MonoBehaviour) Send((MonoBehaviour)c, "OnDestroy");
				go.destroyed = true;
			}
			objects.RemoveAll(o => o.destroyed);
			building = true;
			try { Scenes[level](); }
			catch (Exception e) { Report(e); }
			finally { building = false; }
			Application.loadedLevel = level;
			MonoBehaviour[] woken = awaiting.ToArray();
			awaiting.Clear();
			foreach (MonoBehaviour b in woken) Send(b, "Awake");
		}

		/// <summary>Loads a registered scene at once, as the next frame would (for tests of the
		/// scripts' rules).</summary>
		public static void Load(int level)
		{
			Application.LoadLevel(level);
			Load();
		}

		/// <summary>One fixed frame: load, Start, the click's OnGUI pass, Update, coroutines and
		/// the Repaint pass.</summary>
		static void Frame(bool click)
		{
			Time.frameCount++;
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.time += Time.deltaTime;
			if (Application.pendingLevel >= 0) Load();
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && Runs(b))
				{
					b.started = true;
					Send(b, "Start");
				}
			Input.mousePosition = new Vector3(mouse.x, Screen.height - mouse.y, 0);
			if (click)
			{
				Event.current = new Event { type = EventType.MouseDown, mousePosition = mouse };
				GUI.ResetGroups();
				Broadcast("OnGUI");
			}
			Input.clicked = click;
			Broadcast("Update");
			Input.clicked = false;
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.owner.gameObject != null && c.owner.gameObject.destroyed) c.done = true;
				if (!c.done && c.startFrame != Time.frameCount) Step(c);
			}
			routines.RemoveAll(c => c.done);
			Event.current = new Event { type = EventType.Repaint, mousePosition = mouse };
			drawing = new List<string>();
			GUI.ResetGroups();
			Broadcast("OnGUI");
			drawn = drawing;
			// Real time passes too, so the replies of other threads (the planner's) come in.
			Thread.Sleep(1);
		}

		/// <summary>The point where an enabled camera sees the object, in GUI coordinates.</summary>
		static bool PointOf(GameObject go, out Vector2 point)
		{
			point = default(Vector2);
			foreach (GameObject c in Live())
			{
				Camera cam = c.GetComponent<Camera>();
				if (cam == null || !cam.enabled || !c.activeInHierarchy || !cam.Sees(go.transform.position)) continue;
				Vector3 s = cam.WorldToScreenPoint(go.transform.position);
				point = new Vector2(s.x, Screen.height - s.y);
				return true;
			}
			return false;
		}

		static void PrintScreen()
		{
			foreach (string line in drawn) Out.WriteLine(line);
			Out.WriteLine("cursor " + (Cursor.current == null ? "none" : Cursor.current.name));
			Out.WriteLine("level " + Application.loadedLevel);
			foreach (GameObject go in Live())
			{
				Renderer r = go.GetComponent<Renderer>();
				Vector2 p;
				if (r == null || !r.enabled || !go.activeInHierarchy || !PointOf(go, out p)) continue;
				Animation a = go.GetComponentInChildren<Animation>();
				Out.WriteLine("object " + go.name + " " + p.x + " " + p.y + (a == null || a.clip == null ? string.Empty : " " + a.clip));
			}
		}

		/// <summary>Loads scene 0, then runs one frame after each command: click X Y, click NAME,
		/// move X Y, wait S, screen, quit. The end of the input quits.</summary>
		public static void Run(TextReader commands, TextWriter output)
		{
			Out = output;
			if (!handlerSet)
			{
				handlerSet = true;
				ExceptionHandling.SetUnhandledExceptionHandler(e => { Report(e); return true; });
			}
			Application.LoadLevel(0);
			Frame(false);
			string line;
			while (!Application.quitRequested && (line = commands.ReadLine()) != null)
			{
				string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 0) continue;
				bool click = false;
				if ((w[0] == "click" || w[0] == "move") && w.Length == 3)
				{
					mouse = new Vector2(float.Parse(w[1]), float.Parse(w[2]));
					click = w[0] == "click";
				}
				else if (w[0] == "click" && w.Length == 2)
				{
					foreach (GameObject go in Live())
						if (!click && go.name == w[1] && go.activeInHierarchy) click = PointOf(go, out mouse);
					if (!click) Out.WriteLine("not seen: " + w[1]);
				}
				else if (w[0] == "wait" && w.Length == 2)
				{
					for (int i = (int)Math.Round(float.Parse(w[1]) / 0.02f); i > 1; i--) Frame(false);
				}
				else if (w[0] == "screen") PrintScreen();
				else if (w[0] == "quit") Application.Quit();
				else Out.WriteLine("unknown command: " + line);
				Frame(click);
				Out.Flush();
			}
			foreach (MonoBehaviour b in Behaviours()) Send(b, "OnApplicationQuit");
			foreach (MonoBehaviour b in Behaviours()) Send(b, "OnDestroy");
			Out.Flush();
		}
	}
}
