/*
 * Pushes one light's colour, intensity, position and radius into the materials of
 * renderersToControl. This happens every frame while autoUpdate is set, or on demand through
 * SetProperties. It also runs in the editor and can draw the light's radius as a gizmo.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Light2DProperitiesAnim : MonoBehaviour {

	public Transform lightPosPoint;
	public Vector3 lightPos;

	private static int _ColorL;
	private static int _Intensity;
	private static int _Light;
	private static int _Radius;
	public bool drawGizmos = false;

	public Renderer[] renderersToControl = new Renderer[0];

	public Color lightColor = Color.white;
	public float intensity = 1f;
	public float radius = 1f;

	public bool autoUpdate = true;
	public bool useSharedMaterial = true;

	// Use this for initialization
	void Awake () {
		// Property IDs are static, shared by all instances and filled in Awake, which has to run
		// before UpdateMaterials writes them.
		_ColorL = Shader.PropertyToID("_ColorL");
		_Intensity = Shader.PropertyToID("_Intensity");
		_Light = Shader.PropertyToID("_Light");
		_Radius = Shader.PropertyToID("_Radius");
	}

	// Use this for initialization
	void Start () {
	}

	public void UpdateMaterials()
	{
		Material mat = null;
		for (int i = 0; i < renderersToControl.Length; i++) {
			// With useSharedMaterial off, reading material gives each renderer its own copy, so
			// only that renderer changes.
			if(useSharedMaterial) {mat = renderersToControl[i].sharedMaterial;}else {mat = renderersToControl[i].material;}
			
			if(lightPosPoint != null)
			{
				// lightPos is refreshed from the point Transform when one is set, and the gizmo
				// uses it too.
				lightPos = lightPosPoint.position;
			} 

			if(mat != null)
			{
				mat.SetColor (_ColorL, lightColor);
				mat.SetFloat (_Intensity, intensity);
				mat.SetVector(_Light, lightPos);
				mat.SetFloat (_Radius, radius);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (autoUpdate) {
			UpdateMaterials ();
		}
	}

	public void SetProperties(float intensity, float radius, Color newColor)
	{
		this.intensity = intensity;
		this.radius = radius;
		this.lightColor = newColor;
		UpdateMaterials();
	}

	void OnDrawGizmos()
	{
		if (drawGizmos) {
			Gizmos.DrawWireSphere(lightPos, radius);
		}
	}
}
