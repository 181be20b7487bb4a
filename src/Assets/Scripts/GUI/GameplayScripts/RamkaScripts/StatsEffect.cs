using System;
using UnityEngine;
using System.Collections;

// Efekt lecacych ikon gwiazdek (wstrzymywane w ruchu) przed obdarowaniem levelem/SB.
public class StatsEffect : MonoBehaviour {
	public ParticleSystem trail;
	public ParticleSystem blow;
	public TweenPosition ta;
	public UILabel label;

	// Wykonywane po blow
	private Action onBlow;

	private bool isPlaying;

	private float playTime = -1;

	// okreslona proporcja dobrana pod wzgledem magnitudy, predkosci emitera i ogolnej grawitacji tego.
	public float baseMagnitude = 1;

	// np. 2 - animacja bedzie razy dwa szybsza. Juz obliczac nie bede.
	public float speedFactor = 1; 

	void  Start ()
	{
	
	}
	
	// labelVal - to mozna w odd fun ustawic, default +1
	public void Init(Vector3 from, Vector3 to, Action onFinish = null, float SpeedFactor = -1, string labelVal = "+1") {
		isPlaying = true;
		playTime = Time.time;

		float magnitude = (from - to).magnitude;

		// A non-positive value keeps the current speedFactor, and a given value stays for later
		// calls.
		if(SpeedFactor > 0)
			speedFactor = SpeedFactor;

		// mniejsze duration -> szybsza animka
		float duration = magnitude / (baseMagnitude * speedFactor);

		ta.from = from;
		ta.to = to;
		ta.duration = duration;
		ta.tweenFactor = 0;
		ta.ResetToBeginning ();
		// onBlow is only replaced when a callback is passed, so an earlier one can fire again.
		if(onFinish != null)
			onBlow = onFinish;

		// Wlaczamy tweener
		ta.enabled = true;

		// Swieze cząstki w lecacym start
		trail.Stop (true);
		blow.Clear ();
		blow.Stop (true);
		trail.Play ();
		ta.PlayForward ();

		// Wylaczenie labela
		label.enabled = false;
		label.text = labelVal;
		// Stops a label animation left over from the previous Blow. The string name must match the
		// one used in StartCoroutine.
		StopCoroutine("Do_LabelAnim");
	}

	// Wywolywane gdzie indziej jesli potrzebujemy wywolac stats efekt bez tweenera.
	public void Blow() {
		// wywolac to co trzeba
		if(onBlow != null) onBlow();

		// Wybuch!
		blow.Play ();
		trail.Stop ();

		// Startuje animacje labela
		StartCoroutine("Do_LabelAnim");
	}

	[ContextMenu("Set Base Mag")]
	void SetBaseMag() {
		// Calibrates so the current from-to distance takes 1 second at speedFactor 1.
		baseMagnitude = (ta.from - ta.to).magnitude;
	}

	[ContextMenu("Test Init")]
	void TestInit() {
		Vector3 to = ta.to + new Vector3(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(-100, 100), 0);
		Init(ta.from, to, null, speedFactor);
	}

	IEnumerator Do_LabelAnim() {
		Transform labT = label.cachedTransform;
		labT.localPosition = Vector3.zero;
		labT.localScale = Vector3.one;
		label.alpha = 1;
		label.enabled = true;

		float timer = 0;
		float a = label.alpha;
		while(true) {
			timer += Time.deltaTime;
			// The label rises 100 units per second and after 0.5 s fades at 0.5 alpha per second,
			// so it ends about 2.5 s after Blow.
			if(timer > 0.5f) {
				a -= Time.deltaTime*0.5f;
				label.alpha = Mathf.Clamp01(a);
				if(a <= 0)
					break;
			}
			labT.localPosition += Vector3.up*100*Time.deltaTime;
			yield return null;
		}
		
		isPlaying = false;
	}

	public bool IsPlaying() {
		// Obrona para ze cos nie poszlo tak jak mialo
		if(!isPlaying || (Time.time - playTime) > 6)
			return false;
		return true;
	}
}
