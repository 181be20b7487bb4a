/*
 * Animates a feather sprite and a trail along a path of world-space points and repeats until
 * stopped. StartMove stores the path, converts each point into UI-camera space for the feather,
 * and starts Do_Move. Do_Move fades the feather in and moves lineTransf, which carries the trail,
 * along wayPoints. The feather moves along the matching featherWaypoints at the same progress.
 * Both then fade out, and StartMove(null) replays the stored path. StopMoveFade replaces the loop
 * with a single fade-out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LineDrawer : MonoBehaviour 
{
    public string sortingLayer = "SL_Score";

    /// <summary>
    /// World positions; featherWaypoints holds the same points in UI-camera space, index for index.
    /// </summary>
    public List<Vector3> wayPoints =new  List<Vector3>();
    public List<Vector3> featherWaypoints = new List<Vector3>();

    public Camera	camUI;
    public Camera	cam;

    public TrailRenderer	trail;
    public ParticleSystem	ps;
    public Transform	lineTransf;
    public Transform	featherTransf;
    public UI2DSprite	featherSptite;

    /// <summary>
    /// Segment being drawn, from wayPoints[curIndex] to wayPoints[curIndex + 1].
    /// </summary>
    public int		curIndex = 0;
    private float	distance = 0;
    private float	distanceCovered = 0;
    /// <summary>
    /// True from reaching the last point until the next run finishes its fade-in.
    /// </summary>
    [System.NonSerialized][HideInInspector]public bool		isFinished = false;

    /// <summary>
    /// World units per second along wayPoints; fadeSpeed is alpha per second, so 1 gives a
    /// one-second fade.
    /// </summary>
    public float	speed = 2;
    public float	fadeSpeed = 1;

    IEnumerator Do_Move()
    {
        // A zero trail time erases points left from the previous run.
        trail.time = 0;//oczysc stary slad

        //odczekaj do pelnej widzialnosci
        if (wayPoints.Count <= 1)
            yield break;

        while (true)
        {
            featherSptite.alpha += fadeSpeed * Time.deltaTime;
            if (featherSptite.alpha >= 1f)
            {
                featherSptite.alpha =1f;
                break;
            }
            yield return null;
        }
        isFinished = false;

        float normTime = 0;

        distance = Vector3.Distance(wayPoints[curIndex], wayPoints[curIndex+1]);

        // A long trail lifetime keeps the whole drawn line visible until the fade-out; the alpha
        // goes to the shared material, so every renderer using it changes too.
        trail.time = 100;
        Color col = trail.sharedMaterial.color;
        col.a = 1;
        trail.sharedMaterial.color = col;

        Quaternion rotR		= Quaternion.Euler(0, 0, -15);
        Quaternion rotL		= Quaternion.Euler(0, 0, 15);
        Vector3 prevPos		= featherTransf.position;

        if(ps)
            ps.Play();

        while (true)
        {

            normTime = distanceCovered / distance;
            normTime = Mathf.Min(normTime, 1);

            lineTransf.position = Vector3.Lerp(wayPoints[curIndex], wayPoints[curIndex+1], normTime);
            featherTransf.position = Vector3.Lerp(featherWaypoints[curIndex], featherWaypoints[curIndex+1], normTime);

            Vector2 diff = featherTransf.position - prevPos;
            // The sign of x + y movement tilts the feather 15 degrees one way or the other;
            // near-zero movement eases it back upright.
            if(diff.x + diff.y > 0.001f)
            {
                featherTransf.localRotation = Quaternion.Slerp(featherTransf.localRotation, rotR, Time.deltaTime * 2);
            }
            else if(diff.x + diff.y < -0.001f)
            {
                featherTransf.localRotation = Quaternion.Slerp(featherTransf.localRotation, rotL, Time.deltaTime * 2);
            }
            else
            {
                featherTransf.localRotation = Quaternion.Slerp(featherTransf.localRotation, Quaternion.identity, Time.deltaTime * 2);
            }
            prevPos = featherTransf.position;


            // Example: a segment of length 4 at speed 2 ends after about 2 seconds; overshoot past
            // 1 is dropped when distanceCovered resets.
            if (normTime >= 1f)
            {
                curIndex++;
                distanceCovered = 0;
                if (curIndex >= wayPoints.Count - 1)
                    break;
                
                distance = Vector3.Distance(wayPoints[curIndex], wayPoints[curIndex+1]);                
            }

            yield return null;
            
            // Added after the yield, so the first frame of each run draws the segment start.
            distanceCovered += speed * Time.deltaTime;
            
        }

        isFinished = true;

        if(ps)
            ps.Stop();
        
        col = trail.sharedMaterial.color;
        while (true)
        {
            
            if (col.a > 0)
            {
                col.a -= Time.deltaTime * fadeSpeed;
                col.a = Mathf.Clamp01(col.a);
                trail.sharedMaterial.color = col; 
            }
            
            if (featherSptite.alpha > 0)
            {
                featherSptite.alpha -= fadeSpeed * Time.deltaTime;
            }

            if (col.a <= 0 && featherSptite.alpha <= 0)
            {
                featherSptite.alpha = 0;
                break;
            }

            yield return null;
        }

        
        trail.time = 0;
        
        yield return new WaitForSeconds(0.1f);
        
        // Replays the stored path, so the animation repeats until StopMoveFade or a new StartMove
        // replaces it.
        StartMove(null);
    }

    public void StartMove(List<Vector3> positions = null)
    {
        // With null or fewer than two points, the previous path is kept and restarted.
        if (positions != null && positions.Count > 1)
        {
			if(!gameObject.activeSelf)
				gameObject.SetActive(true);

            wayPoints.Clear();
            featherWaypoints.Clear();

            wayPoints.AddRange(positions);

			if(!camUI)			camUI = UICamera.mainCamera;
			if(!cam)			cam = Camera.main;

            for (int i = 0; i < wayPoints.Count; i++)
            {
                Vector3 pos = wayPoints[i];

                // World to screen through the gameplay camera, then screen to world through the UI
                // camera, flattened to z = 0.
                pos = cam.WorldToScreenPoint(pos);
                pos = camUI.ScreenToWorldPoint(pos);
                pos.z = 0;

				featherWaypoints.Add(pos);                
            }
            
            trail.sortingLayerName = sortingLayer;
        }
        
        featherTransf.gameObject.SetActive(true);
        
        featherSptite.alpha = 0f;
        featherTransf.position = featherWaypoints[0];
        featherTransf.localRotation = Quaternion.identity;

        curIndex = 0;
        distanceCovered = 0;

        // Keeps a single Do_Move running; an ongoing fade-out is cut off as well.
        StopAllCoroutines();

        StartCoroutine("Do_Move");
    }

    public void StopMoveFade()
    {
        // Stops Do_Move and its restart, then fades without calling StartMove again.
        StopAllCoroutines();
        StartCoroutine("Do_StopMoveFade");
        
        if(ps)
            ps.Stop();
    }

	public IEnumerator Do_StopMoveFade()
	{
		Color col = trail.sharedMaterial.color;
		while(true)
		{
            
			if (col.a > 0)
			{
				col.a -= Time.deltaTime * fadeSpeed;
				col.a = Mathf.Clamp01(col.a);
				trail.sharedMaterial.color = col; 
			}
            
			if (featherSptite.alpha > 0)
			{
				featherSptite.alpha -= fadeSpeed * Time.deltaTime;
			}
            
			if (col.a <= 0 && featherSptite.alpha <= 0)
			{
				featherSptite.alpha = 0;
				break;
			}
            
			yield return null;
		}
		
		trail.time = 0;
	}
}
