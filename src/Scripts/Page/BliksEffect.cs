/*
 * Makes child sprites blink one at a time: after a random pause between minDelay and maxDelay, a
 * random sprite's alpha follows half a sine wave from 0 up to 1 and back over blikTime seconds.
 * StartBliks calls StopBliks first, so only one loop runs; StopBliks ends the loop and sets every
 * sprite's alpha to 0.
 */
using System.Collections;

using UnityEngine;

public class BliksEffect : UnityEngine.MonoBehaviour
{
	public float blikTime = 0.4f;

	public float minDelay = 0.5f;

	public float maxDelay = 2f;

	private SpriteRenderer[] _bliks;

	private SpriteRenderer[] bliks
	{
		get
		{
			if (_bliks == null)
			{
				_bliks = GetComponentsInChildren<SpriteRenderer>(true);
			}
			return _bliks;
		}
	}

	public void StartBliks()
	{
		StopBliks();
		StartCoroutine("Do_Bliks");
	}

	public void StopBliks()
	{
		StopCoroutine("Do_Bliks");
		for (int i = 0; i < bliks.Length; i++)
		{
			SetAlpha(bliks[i], 0f);
		}
	}

	private IEnumerator Do_Bliks()
	{
		while (bliks.Length > 0)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(minDelay, maxDelay));
			SpriteRenderer blik = bliks[UnityEngine.Random.Range(0, bliks.Length)];
			float t = 0f;
			while (t < blikTime)
			{
				t += Time.deltaTime;
				// For example, with blikTime 0.4 and t 0.2 the alpha is sin(π/2) = 1, its peak.
				SetAlpha(blik, Mathf.Sin(Mathf.Clamp01(t / blikTime) * Mathf.PI));
				yield return null;
			}
			SetAlpha(blik, 0f);
		}
	}

	private void SetAlpha(SpriteRenderer spr, float alpha)
	{
		Color c = spr.color;
		c.a = alpha;
		spr.color = c;
	}
}
