// Stand-in for the Unity engine: only the members that the scripts and the example call, so that they run outside the editor.
// Nothing is rendered; MonoBehaviour.Frame does the engine's frame step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StbImageWriteSharp;

namespace UnityEngine {
	public class Object {
		public string name;
		bool destroyed;
		/// <summary>
		/// Marks the object dead at once, so it tests false straight away; Unity delays destruction
		/// until after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj) => obj.destroyed = true;
		public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;
	}

	public class GameObject : Object {
		readonly List<Component> components = new();
		public Transform transform;
		public bool activeSelf = true;
		public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); }
		public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this, name = name }; components.Add(c); return c; }
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public void SetActive(bool value) => activeSelf = value;
		public void SetActiveRecursively(bool state) { SetActive(state); transform.children.ForEach(c => c.gameObject.SetActiveRecursively(state)); }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public void SendMessage(string methodName) => Run(methodName);
		// Calls a method by name, public or private; an exception is logged and the frame goes on, as in the engine.
		internal object Run(string methodName) {
			try { return GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(this, null); }
			catch (TargetInvocationException e) { Debug.Log(e.InnerException); return null; }
		}
	}

	public class Transform : Component {
		internal readonly List<Transform> children = new();
		public Vector3 eulerAngles;
		/// <summary>
		/// Only appends to the new parent's children: the old parent keeps this child, and there is
		/// no getter, unlike Unity's Transform.parent.
		/// </summary>
		public Transform parent { set => value.children.Add(this); }
		public Transform Find(string n) => children.Find(c => c.name == n);
		public void Rotate(float x, float y, float z) => eulerAngles = new Vector3(eulerAngles.x + x, eulerAngles.y + y, eulerAngles.z + z);
	}

	public class MonoBehaviour : Component {
		public static readonly List<MonoBehaviour> all = new();
		readonly List<(float time, string methodName)> invokes = new();
		bool started;
		public MonoBehaviour() => all.Add(this);
		public void Invoke(string methodName, float time) => invokes.Add((Time.time + time, methodName));
		/// <summary>
		/// Runs the whole routine at once and ignores what it yields, whereas Unity resumes a
		/// coroutine across frames.
		/// </summary>
		public void StartCoroutine(string methodName) { for (var routine = Run(methodName) as IEnumerator; routine != null && routine.MoveNext();) { } }
		public static void Frame(float deltaTime, Event e = null) {
			Time.time += Time.deltaTime = deltaTime;
			Event.current = e;
			foreach (var b in all.ToArray().Where(b => b.gameObject.activeSelf)) {
				// Awake and Start run together on a behaviour's first active frame, whereas Unity
				// calls Awake when the object is created or loaded, before any Start.
				if (!b.started) { b.started = true; b.Run("Awake"); b.Run("Start"); }
				foreach (var due in b.invokes.FindAll(i => i.time <= Time.time)) { b.invokes.Remove(due); b.Run(due.methodName); }
				b.Run("Update");
				// OnGUI runs once a frame with that frame's event; Unity can call it several times
				// a frame, once per GUI event.
				b.Run("OnGUI");
			}
		}
	}

	public class Renderer : Component {
		public Material sharedMaterial;
		/// <summary>
		/// Returns the shared material itself, whereas Unity's Renderer.material clones it on first
		/// access. Here an edit made through one reference reaches every holder of that material.
		/// </summary>
		public Material material { get => sharedMaterial; set => sharedMaterial = value; }
	}

	public class Material : Object { }

	public enum ProceduralPropertyType { Float, Color4, Enum }

	public class ProceduralPropertyDescription {
		public string name;
		public ProceduralPropertyType type;
		public bool hasRange;
		public float minimum, maximum;
		public string[] enumOptions;
	}

	public class ProceduralMaterial : Material {
		readonly ProceduralPropertyDescription[] descriptions;
		readonly Dictionary<string, object> inputs = new();
		public ProceduralMaterial(params ProceduralPropertyDescription[] descriptions) => this.descriptions = descriptions;
		public ProceduralPropertyDescription[] GetProceduralPropertyDescriptions() => descriptions;
		T Get<T>(string input) => inputs.TryGetValue(input, out var v) ? (T)v : default;
		public float GetProceduralFloat(string input) => Get<float>(input);
		public void SetProceduralFloat(string input, float value) => inputs[input] = value;
		public Color GetProceduralColor(string input) => Get<Color>(input);
		public void SetProceduralColor(string input, Color value) => inputs[input] = value;
		public int GetProceduralEnum(string input) => Get<int>(input);
		public void SetProceduralEnum(string input, int value) => inputs[input] = value;
		public void RebuildTextures() { }
	}

	public class Light : Component { public float intensity; }
	public class GUITexture : Component { public Color color; }

	public class Texture : Object { public int width, height; }
	public enum TextureFormat { RGB24 }

	public class Texture2D : Texture {
		readonly Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		// Repeat wrap mode: out-of-range coordinates wrap around.
		int Index(int x, int y) => (y % height + height) % height * width + (x % width + width) % width;
		public Color GetPixel(int x, int y) => pixels[Index(x, y)];
		public void SetPixel(int x, int y, Color color) => pixels[Index(x, y)] = color;
		// The renderer stand-in draws nothing, so the screen reads back blank.
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		public byte[] EncodeToPNG() {
			var data = new List<byte>();
			for (int y = height - 1; y >= 0; y--)
				for (int x = 0; x < width; x++) {
					var c = GetPixel(x, y);
					data.AddRange(new[] { c.r, c.g, c.b, c.a }.Select(v => (byte)Math.Clamp(v * 255, 0, 255)));
				}
			var png = new MemoryStream();
			new ImageWriter().WritePng(data.ToArray(), width, height, ColorComponents.RedGreenBlueAlpha, png);
			return png.ToArray();
		}
	}

	public record struct Color(float r, float g, float b, float a);
	public record struct Vector2(float x, float y);
	public record struct Vector3(float x, float y, float z);
	public record struct Rect(float x, float y, float width, float height) {
		public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
	}

	public static class Mathf {
		public const float PI = MathF.PI;
		public static float Cos(float f) => MathF.Cos(f);
	}
	public static class Time { public static float time, deltaTime; }
	public static class Screen { public static int width = 1024, height = 768; }
	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine(message);
	}
	public static class Application { public static string persistentDataPath => Path.GetTempPath(); }
	public static class PlayerPrefs {
		static readonly Dictionary<string, int> ints = new();
		public static int GetInt(string key) => ints.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => ints[key] = value;
	}
	public class WaitForEndOfFrame { }
	public class WWWForm {
		internal readonly List<(string fieldName, byte[] contents, string fileName)> binaryData = new();
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) => binaryData.Add((fieldName, contents, fileName));
	}

	// Device stand-in: no Java runs; each call answers with another object.
	public class AndroidJavaObject {
		public T Call<T>(string methodName, params object[] args) => (T)(object)new AndroidJavaObject();
	}
	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) { }
		public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();
	}

	// Immediate-mode GUI: a press is an Event for one frame; layout controls stack one line high down the window.
	public class Event {
		public static Event current;
		public Vector2 mousePosition;
	}

	public static class GUI {
		public delegate void WindowFunction(int id);
		internal const float line = 20;
		static float nextY, width;
		internal static Vector2 scroll;
		internal static Rect last;
		internal static Rect Next(float height) { last = new Rect(0, nextY - scroll.y, width, height); nextY += height; return last; }
		internal static bool Pressed(Rect r) => Event.current != null && r.Contains(Event.current.mousePosition);
		/// <summary>
		/// True on any frame whose event lies in the rectangle; Unity's GUI.Button reports a click
		/// when the mouse is released over it.
		/// </summary>
		public static bool Button(Rect position, string text) => Pressed(position);
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) {
			var e = Event.current ?? new Event();
			var screenMouse = e.mousePosition;
			e.mousePosition = new Vector2(screenMouse.x - clientRect.x, screenMouse.y - clientRect.y);
			(nextY, width) = (line, clientRect.width);
			func(id);
			e.mousePosition = screenMouse;
			return clientRect;
		}
	}

	public static class GUILayout {
		public static Vector2 BeginScrollView(Vector2 scrollPosition) => GUI.scroll = scrollPosition;
		public static void EndScrollView() => GUI.scroll = default;
		public static void Label(string text) => GUI.Next(GUI.line);
		public static bool RepeatButton(Texture image) => GUI.Pressed(GUI.Next(image.height));
		public static float HorizontalSlider(float value, float leftValue, float rightValue) {
			var r = GUI.Next(GUI.line);
			return GUI.Pressed(r) ? leftValue + (rightValue - leftValue) * (Event.current.mousePosition.x - r.x) / r.width : value;
		}
		public static int SelectionGrid(int selected, string[] texts, int xCount) {
			var r = GUI.Next(GUI.line * ((texts.Length + xCount - 1) / xCount));
			if (!GUI.Pressed(r)) return selected;
			var p = Event.current.mousePosition;
			int cell = (int)((p.y - r.y) / GUI.line) * xCount + (int)((p.x - r.x) * xCount / r.width);
			return cell < texts.Length ? cell : selected;
		}
	}

	public static class GUILayoutUtility { public static Rect GetLastRect() => GUI.last; }
}
