/*
 * Shows an on-screen paint editor for a procedural material and lets the player switch among six
 * spacecraft models. Start takes the preview renderer's shared material and caches its property
 * descriptions. Each OnGUI draws a right-edge window that turns each float with a range, each
 * Color4 and each enum into a control and writes back changed values. Model buttons call
 * DeactivateSpacecrafts, which swaps SpacecraftSubstance and curProperties for the chosen model's
 * material. Update spins every craft and the preview, and tints the icons from the current
 * material's colors.
 */
using UnityEngine;

public class SubstanceGUI : MonoBehaviour {
	
	Rect _mainGuiRect;
	ProceduralMaterial SpacecraftSubstance=null;
	Vector2 _scrollVal;
	/// <summary>
	/// One-based model number, 1 to 6; arrays are indexed with _curModel-1, so 3 selects
	/// spacecrafts[2].
	/// </summary>
	int _curModel=3;
	public Texture2D colorPicker;
	public Transform previewMaterial;
	
	/// <summary>
	/// Both arrays need at least six entries, since loops run i&lt;6.
	/// </summary>
	public Transform[] spacecrafts;
	public GUITexture [] craftIcons;
	
	ProceduralPropertyDescription[] curProperties;
	
	void Start () {
		
		SpacecraftSubstance = previewMaterial.GetComponent<Renderer>().sharedMaterial as ProceduralMaterial;
		curProperties = SpacecraftSubstance.GetProceduralPropertyDescriptions();
		manageIconColors();

	}
	
	void OnGUI () {
		// Only y carries over between frames; x is recomputed so the 300-wide window stays flush
		// right after a resize.
		_mainGuiRect = new Rect(Screen.width-300,_mainGuiRect.y,300,Screen.height);
		
		if( SpacecraftSubstance ) {
			GUI.Window (0, _mainGuiRect, VehiclePropertiesGUI, "Spacecraft Paint");
		}
		else {
			Debug.LogWarning("Cant find a substance on this Transform: " + previewMaterial.name);
		}
		
		// Model change buttons
		if(GUI.Button(new Rect(100, Screen.height-67, 56, 62), "1")) {
			_curModel=1;
			DeactivateSpacecrafts();
			// DeactivateSpacecrafts has just replaced SpacecraftSubstance, so the preview takes
			// the new model's material; swapping these two lines would apply the old one.
			previewMaterial.GetComponent<Renderer>().material = SpacecraftSubstance;
		}

		if(GUI.Button(new Rect(160, Screen.height-67, 56, 62), "2")) {
			_curModel=2;
			DeactivateSpacecrafts();
			previewMaterial.GetComponent<Renderer>().material = SpacecraftSubstance;
		}

		if(GUI.Button(new Rect(220, Screen.height-67, 56, 62), "3")) {
			_curModel=3;
			DeactivateSpacecrafts();
			previewMaterial.GetComponent<Renderer>().material = SpacecraftSubstance;
		}
		
		if(GUI.Button(new Rect(280, Screen.height-67, 56, 62), "4")) {
			_curModel=4;
			DeactivateSpacecrafts();
			previewMaterial.GetComponent<Renderer>().material = SpacecraftSubstance;
		}
		
		if(GUI.Button(new Rect(340, Screen.height-67, 56, 62), "5")) {
			_curModel=5;
			DeactivateSpacecrafts();
			previewMaterial.GetComponent<Renderer>().material = SpacecraftSubstance;
		}
		
		if(GUI.Button(new Rect(400, Screen.height-67, 56, 62), "6")) {
			_curModel=6;
			DeactivateSpacecrafts();
			previewMaterial.GetComponent<Renderer>().material = SpacecraftSubstance;
		}
	}
	
	void VehiclePropertiesGUI(int guiID) {
		_scrollVal = GUILayout.BeginScrollView(_scrollVal);
		for( int n=0; n<curProperties.Length; ++n ) {

			ProceduralPropertyDescription prop = curProperties[n];
			ProceduralPropertyType type = curProperties[n].type;
			
			// Slider
			if(type == ProceduralPropertyType.Float) {
				// Floats without a range get no control.
				if( prop.hasRange ) {
					GUILayout.Label(prop.name);
					float v = SpacecraftSubstance.GetProceduralFloat(prop.name);
					float prevV = v;
					v = GUILayout.HorizontalSlider( v, prop.minimum, prop.maximum);
					
					if( v != prevV )
						SpacecraftSubstance.SetProceduralFloat (prop.name, v);
				}
			}
			// Advanced color
			else if(type == ProceduralPropertyType.Color4){
				GUILayout.Label(prop.name);
				Color v = SpacecraftSubstance.GetProceduralColor(prop.name);
				Color prevV = v;

				// The label's rect anchors the picker; the click's offset from it picks the pixel.
				Rect region = GUILayoutUtility.GetLastRect();
				
				if(GUILayout.RepeatButton(colorPicker)){ 
					
					
					Vector2 mpos = Event.current.mousePosition;
					// Example: mouse (120,50) with label at (10,30) gives subx 100, suby 25, so
					// GetPixel(100,-25).
					float subx = mpos.x - region.x - 10;
					float suby = mpos.y - region.y + 5;
					
					int xOut = System.Convert.ToInt32 (subx);
					int yOut = System.Convert.ToInt32 (suby);
					
					v = colorPicker.GetPixel(xOut, -yOut);
							
				}
					
					if( v != prevV ) {

						SpacecraftSubstance.SetProceduralColor (prop.name, v);
						
					}
			}
			
			//Enum
			else if( type == ProceduralPropertyType.Enum ) {
				GUILayout.Label(prop.name);
				int v = SpacecraftSubstance.GetProceduralEnum(prop.name);
				int prevV = v;
				// One column, so one option per row; the return is the chosen index.
				v = GUILayout.SelectionGrid(v, prop.enumOptions, 1);
				if( v != prevV )
					SpacecraftSubstance.SetProceduralEnum(prop.name, v);
			}
		}
		// Runs on every call of the window function, whether or not a value changed.
		SpacecraftSubstance.RebuildTextures();

		GUILayout.EndScrollView();
	}
	
	// Methods to change models and adjust paint
	void DeactivateSpacecrafts() {
		for(int i=0; i<6; i++) {
			spacecrafts[i].gameObject.SetActiveRecursively(false);
		}
		// Model 4 looks up child "Spacecraft04" under spacecrafts[3], and Select_Model is then set
		// to 4.
		SpacecraftSubstance = spacecrafts[_curModel-1].Find("Spacecraft0"+_curModel).GetComponent<Renderer>().sharedMaterial as ProceduralMaterial; 
		SpacecraftSubstance.SetProceduralFloat ("Select_Model", _curModel);
		curProperties = SpacecraftSubstance.GetProceduralPropertyDescriptions();
		
		spacecrafts[_curModel-1].gameObject.SetActiveRecursively(true);
	}
	
	void Update() {
		RotateObjects();
		manageIconColors();
		
	}
	
	void manageIconColors() { 
		
		Color Parts_Color = SpacecraftSubstance.GetProceduralColor ("Parts_Color");
		Color Glass_Color = SpacecraftSubstance.GetProceduralColor ("Glass_Color");
		
		for(int i=0; i<6; i++) {
			craftIcons[i].color = Glass_Color;
			// Net effect: every icon gets the glass color except the selected one, which gets the
			// parts color.
			craftIcons[_curModel-1].color = Parts_Color;
		}
		
	}
	
	void RotateObjects() {
		// deltaTime keeps this at 15 degrees per second around Y, whatever the frame rate.
		float turnSpeed = 15.0f;

		for(int i=0; i<6; i++) {
			spacecrafts[i].transform.Rotate(0, turnSpeed * Time.deltaTime, 0);
		}
		
		previewMaterial.transform.Rotate(0, turnSpeed * Time.deltaTime, 0);
	}
}
