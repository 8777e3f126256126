// Stand-in for the Unity engine's immediate-mode GUI (GUI, Event, styles and skins): plain, only
// what the game's scripts call. Nothing is drawn: the Repaint pass is recorded as lines of text, and
// a button answers a click in the MouseDown pass.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType { MouseDown, MouseUp, Repaint, Layout, Used }

	public class Event
	{
		public static Event current = new Event { type = EventType.Layout };
		public EventType type;
		public Vector2 mousePosition;
		public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp; } }
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public GUIStyleState normal = new GUIStyleState();

		/// <summary>18 px a line, 8 px a character, wrapped at the width.</summary>
		public float CalcHeight(GUIContent content, float width)
		{
			int perLine = Math.Max(1, (int)(width / 8));
			int lines = Math.Max(1, (content.text.Length + perLine - 1) / perLine);
			return 18 * lines;
		}
	}

	/// <summary>Missing art is a blank placeholder: a style is made blank on first ask.</summary>
	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s;
			if (!styles.TryGetValue(styleName, out s))
			{
				s = new GUIStyle { name = styleName };
				s.normal.background = new Texture2D(1, 1) { name = styleName };
				styles[styleName] = s;
			}
			return s;
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot) { }
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot) { }
	}

	public static class GUI
	{
		public static int depth;
		public static GUISkin skin;
		public static Matrix4x4 matrix;
		static readonly Stack<Vector2> groups = new Stack<Vector2>();

		static Rect Place(Rect r)
		{
			foreach (Vector2 g in groups) { r.x += g.x; r.y += g.y; }
			return r;
		}

		static void Record(string kind, Rect r, string what)
		{
			if (Event.current.type == EventType.Repaint) Player.drawing.Add(kind + " " + Place(r) + " " + what);
		}

		static string Text(string text, GUIStyle style) { return "\"" + text + "\" " + (style == null ? string.Empty : style.name); }

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Record("Button", position, Text(text, style));
			if (Event.current.type == EventType.MouseDown && Place(position).Contains(Event.current.mousePosition))
			{
				Event.current.type = EventType.Used;
				return true;
			}
			return false;
		}

		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, Text(text, style)); }
		public static void Label(Rect position, Texture2D image) { Record("Label", position, image == null ? "none" : image.name); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, Text(text, style)); }
		public static void DrawTexture(Rect position, Texture2D image) { Record("DrawTexture", position, image == null ? "none" : image.name); }
		public static void BeginGroup(Rect position) { groups.Push(new Vector2(position.x, position.y)); }
		public static void EndGroup() { groups.Pop(); }
		internal static void ResetGroups() { groups.Clear(); }
	}
}
