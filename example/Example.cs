// The start: builds the scene that the editor would hold, then steps frames as the engine would.
// Arguments: X,Y presses the mouse there (screen points, top left origin); a word presses that Facebook canvas button.
using System;
using System.Linq;
using Facebook.Unity.Example;
using UnityEngine;

class Scene {
	public Transform preview;
	public Transform[] crafts = new Transform[6];
	public GUITexture[] icons = new GUITexture[6];
	public SubstanceGUI paint;
	public Light light;
	public Facebookmanager facebook;

	/// <summary>
	/// Every material gets the same four inputs: Select_Model ranges 1 to 6, and Finish stores an
	/// index into its three options. Only the colours are set here, so Select_Model and Finish read
	/// back as 0 until a script sets them.
	/// </summary>
	static ProceduralMaterial Substance(string name) {
		var substance = new ProceduralMaterial(
			new ProceduralPropertyDescription { name = "Select_Model", type = ProceduralPropertyType.Float, hasRange = true, minimum = 1, maximum = 6 },
			new ProceduralPropertyDescription { name = "Parts_Color", type = ProceduralPropertyType.Color4 },
			new ProceduralPropertyDescription { name = "Glass_Color", type = ProceduralPropertyType.Color4 },
			new ProceduralPropertyDescription { name = "Finish", type = ProceduralPropertyType.Enum, enumOptions = new[] { "Matte", "Gloss", "Metal" } }) { name = name };
		substance.SetProceduralColor("Parts_Color", new Color(1, 0.5f, 0, 1));
		substance.SetProceduralColor("Glass_Color", new Color(0.2f, 0.6f, 1, 1));
		return substance;
	}

	public Scene() {
		// Each MonoBehaviour adds itself to this static list when constructed, and Frame runs the
		// whole list, so without the clear an earlier Scene's scripts would keep running.
		MonoBehaviour.all.Clear();
		Time.time = 0;
		preview = new GameObject("Preview").transform;
		preview.gameObject.AddComponent<Renderer>().sharedMaterial = Substance("Preview");
		for (int i = 0; i < 6; i++) {
			crafts[i] = new GameObject("Craft" + (i + 1)).transform;
			var model = new GameObject("Spacecraft0" + (i + 1));
			// The model sits under its craft so that Find on the craft, as the tests use it,
			// reaches the model's renderer.
			model.transform.parent = crafts[i];
			model.AddComponent<Renderer>().sharedMaterial = Substance(model.name);
			icons[i] = new GameObject("Icon" + (i + 1)).AddComponent<GUITexture>();
		}
		paint = new GameObject("Paint").AddComponent<SubstanceGUI>();
		paint.colorPicker = new Texture2D(256, 128);
		paint.previewMaterial = preview;
		paint.spacecrafts = crafts;
		paint.craftIcons = icons;
		var sun = new GameObject("Sun");
		light = sun.AddComponent<Light>();
		sun.AddComponent<Sun>();
		facebook = new GameObject("Facebook").AddComponent<Facebookmanager>();
		facebook.Locks = new[] { new GameObject("Lock1"), new GameObject("Lock2") };
		facebook.FBCanvas = new GameObject("FBCanvas");
		facebook.FBCanvas2 = new GameObject("FBCanvas2");
	}

	public void Press(string arg) {
		// Exactly one comma makes a press, and float.Parse throws if either part is not a number.
		// Any other string is sent as a method name, and a name with no such method still costs a
		// frame.
		var xy = arg.Split(',');
		if (xy.Length == 2) {
			MonoBehaviour.Frame(1, new Event { mousePosition = new Vector2(float.Parse(xy[0]), float.Parse(xy[1])) });
		} else {
			facebook.SendMessage(arg);
			MonoBehaviour.Frame(1);
		}
	}

	static void Main(string[] args) {
		var scene = new Scene();
		// A zero-length frame runs each script's Awake and Start without moving Time.time.
		MonoBehaviour.Frame(0);
		foreach (var arg in args) scene.Press(arg);
		MonoBehaviour.Frame(1);
		var edited = (ProceduralMaterial)scene.preview.GetComponent<Renderer>().material;
		Console.WriteLine("Edited material: " + edited.name);
		foreach (var p in edited.GetProceduralPropertyDescriptions()) {
			object value = p.type switch {
				ProceduralPropertyType.Float => edited.GetProceduralFloat(p.name),
				ProceduralPropertyType.Color4 => edited.GetProceduralColor(p.name),
				_ => p.enumOptions[edited.GetProceduralEnum(p.name)]
			};
			Console.WriteLine($"  {p.name} = {value}");
		}
		for (int i = 0; i < 6; i++)
			Console.WriteLine($"{scene.crafts[i].name} {(scene.crafts[i].gameObject.activeSelf ? "shown" : "hidden")}, turned {scene.crafts[i].eulerAngles.y}, icon {scene.icons[i].color}");
		// Destroyed locks convert to false, so only the live ones are counted.
		Console.WriteLine($"Locks left: {scene.facebook.Locks.Count(l => l)}");
		Console.WriteLine($"Sun intensity {scene.light.intensity} at time {Time.time}");
	}
}
