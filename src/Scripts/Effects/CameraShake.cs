/*
 * Jitters the object's local X and Y around its rest position, with the jitter shrinking linearly
 * over duration seconds, then returns it to rest.
 */
using System;

using UnityEngine;

public class CameraShake : UnityEngine.MonoBehaviour
{
	public float duration = 0.5f;

	public float amount = 0.2f;

	private Vector3 startPos;

	private float timeLeft;

	public void Shake()
	{
		// The rest position is taken only when idle, so a Shake mid-shake keeps the original
		// position.
		if (timeLeft <= 0f)
		{
			startPos = base.transform.localPosition;
		}
		timeLeft = duration;
	}

	private void Update()
	{
		if (timeLeft <= 0f)
		{
			return;
		}
		timeLeft -= Time.deltaTime;
		if (timeLeft > 0f)
		{
			float power = amount * timeLeft / duration;
			base.transform.localPosition = startPos + new Vector3(UnityEngine.Random.Range(-power, power), UnityEngine.Random.Range(-power, power), 0f);
		}
		else
		{
			base.transform.localPosition = startPos;
		}
	}
}
