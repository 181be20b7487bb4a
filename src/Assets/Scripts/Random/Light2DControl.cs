/*
 * Each frame, copies light position, intensity, radius and colour into this object's renderer
 * material as _Light, _Intensity, _Radius and _ColorL. lightPoint, when set, overrides lightPos.
 * ExecuteInEditMode makes it run in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Light2DControl : MonoBehaviour {

	public Transform lightPoint;
	public Vector3 lightPos;
	public Color colorLight = Color.white;
	public float radius = 3.0f;
	public Material mat;
	public float intensity = 0f;

	public bool useSharedMaterial = false;
	public Renderer rendrer;

	// Use this for initialization
	void Start () {
		rendrer = GetComponent<Renderer>();
		if(rendrer && mat)
		{
			rendrer.sharedMaterial = mat;
		}
	}
	
	// Update is called once per frame
	void Update () {

		if(rendrer && mat)
		{
			if(lightPoint) {lightPos = lightPoint.position;}

			// Outside play mode the shared material is written, because reading Renderer.material
			// creates a per-renderer copy. In play mode that copy is used unless useSharedMaterial
			// is set.
			if(useSharedMaterial || !Application.isPlaying)
			{
				rendrer.sharedMaterial.SetVector("_Light", lightPos);
				rendrer.sharedMaterial.SetFloat("_Intensity", intensity);
				rendrer.sharedMaterial.SetFloat("_Radius", radius);
				rendrer.sharedMaterial.SetColor("_ColorL", colorLight);
			}
			else
			{
				rendrer.material.SetVector("_Light", lightPos);
				rendrer.material.SetFloat("_Intensity", intensity);
				rendrer.material.SetFloat("_Radius", radius);
				rendrer.material.SetColor("_ColorL", colorLight);
			}
		}
	}
}
