/*
 * Deactivates its GameObject once time seconds pass after it was enabled or after SetActive
 * restarted the countdown.
 */
using UnityEngine;

public class DisableAfterTime : MonoBehaviour 
{
	public float time = 0.3f;

	private float timeLeft;

	void OnEnable()
	{
		timeLeft = time;
	}

	public void SetActive()
	{
		timeLeft = time;
		gameObject.SetActive(true);
	}

	void Update()
	{
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
		{
			gameObject.SetActive(false);
		}
	}
}
