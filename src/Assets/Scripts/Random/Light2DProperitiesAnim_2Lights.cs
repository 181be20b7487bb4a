/*
 * Drives two lights the same way. UpdateMaterials writes colour, intensity, position, radius and
 * spread for both lights into every controlled renderer's material, each frame or on demand,
 * taking positions from the point Transforms when set. The shader property IDs live in static
 * fields filled by Initialize. Awake, UpdateMaterials, each setter and OnValidate all call
 * Initialize, so the IDs exist whichever runs first.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Light2DProperitiesAnim_2Lights : MonoBehaviour {

	public Transform lightPosPoint1;
	public Vector3 lightPos1;

	public Transform lightPosPoint2;
	public Vector3 lightPos2;

	private static int _ColorL1;
	private static int _Intensity1;
	private static int _LightPos1;
	private static int _Radius1;
	private static int _Spread1;


	private static int _ColorL2;
	private static int _Intensity2;
	private static int _LightPos2;
	private static int _Radius2;
	private static int _Spread2;

	public bool drawGizmos = false;

	public Renderer[] renderersToControl = new Renderer[0];
	
	[Header("Light1")]
	public Color lightColor1 = Color.white;
	public float intensity1 = 1f;
	public float radius1 = 1f;
	public float spread1 = 1f;
	
	[Header("Light2")]
	public Color lightColor2 = Color.white;
	public float intensity2 = 1f;
	public float radius2 = 1f;
	public float spread2 = 1f;

	public bool autoUpdate = true;
	public bool useSharedMaterial = true;

	bool wasInit = false;

	// Use this for initialization
	void Awake () {
		if (!wasInit) {
			Initialize();
		}
	}

	void Initialize()
	{
		// wasInit is per instance while the IDs are static, so each instance fills the shared IDs
		// once; PropertyToID returns the same ID for the same name.
		wasInit = true;

		_ColorL1 = Shader.PropertyToID("_ColorL1");
		_Intensity1 = Shader.PropertyToID("_Intensity1");
		_LightPos1 = Shader.PropertyToID("_LightPos1");
		_Radius1 = Shader.PropertyToID("_Radius1");
		_Spread1 = Shader.PropertyToID("_Spread1");

		_ColorL2 = Shader.PropertyToID("_ColorL2");
		_Intensity2 = Shader.PropertyToID("_Intensity2");
		_LightPos2 = Shader.PropertyToID("_LightPos2");
		_Radius2 = Shader.PropertyToID("_Radius2");
		_Spread2 = Shader.PropertyToID("_Spread2");
	}

	// Use this for initialization
	void Start () 
	{
	}

	public void UpdateMaterials()
	{
		if (!wasInit) {
			Initialize();
		}

		Material mat = null;
		for (int i = 0; i < renderersToControl.Length; i++) {

			// With useSharedMaterial off, material gives this renderer its own copy of the
			// material.
			if(useSharedMaterial) {mat = renderersToControl[i].sharedMaterial;}else {mat = renderersToControl[i].material;}
			
			// Positions are refreshed inside the loop, once per renderer, and also feed the gizmo
			// spheres.
			if(lightPosPoint1 != null)
			{
				lightPos1 = lightPosPoint1.position;
			} 
			
			if(lightPosPoint2 != null)
			{
				lightPos2 = lightPosPoint2.position;
			} 

			
			if(mat != null)
			{
				mat.SetColor(_ColorL1, lightColor1);
				mat.SetFloat(_Intensity1, intensity1);
				mat.SetVector(_LightPos1, lightPos1);
				mat.SetFloat(_Radius1, radius1);
				mat.SetFloat(_Spread1, spread1);

				mat.SetColor(_ColorL2, lightColor2);
				mat.SetFloat(_Intensity2, intensity2);
				mat.SetVector(_LightPos2, lightPos2);
				mat.SetFloat(_Radius2, radius2);
				mat.SetFloat(_Spread2, spread2);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (autoUpdate) {
			UpdateMaterials ();
		}
	}

	public void SetProperties_Light1(float intensity, float radius, Color newColor)
	{
		if (!wasInit) {
			Initialize();
		}

		// Spread is not touched by this setter.
		intensity1 = intensity;
		radius1 = radius;
		lightColor1 = newColor;
		UpdateMaterials();
	}

	public void SetProperties_Light2(float intensity, float radius, Color newColor)
	{
		if (!wasInit) {
			Initialize();
		}

		intensity2 = intensity;
		radius2 = radius;
		lightColor2 = newColor;
		UpdateMaterials();
	}

	public void SetProperties_LightAll(float intensity, float radius, Color newColor)
	{
		if (!wasInit) {
			Initialize();
		}

		// Both lights get the same intensity, radius and colour; spread1 and spread2 keep their
		// values.
		intensity1 = intensity;
		radius1 = radius;
		lightColor1 = newColor;
		
		intensity2 = intensity1;
		radius2 = radius1;
		lightColor2 = newColor;
		UpdateMaterials();
	}

	void OnDrawGizmos()
	{
		if (drawGizmos) {
			Gizmos.DrawWireSphere(lightPos1, radius1);
			Gizmos.DrawWireSphere(lightPos2, radius2);
		}
	}

	void OnValidate()
	{
		// OnValidate runs in the editor when a serialized value changes, possibly before Awake, so
		// the IDs are ready for the ExecuteInEditMode updates.
		Initialize();
	}
}
