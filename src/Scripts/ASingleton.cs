using UnityEngine;

// Singleton trwaly miedzy scenami (GameManager, LoadingClock, LoadingMaszyna): drugi egzemplarz niszczy sie w Awake.
public class ASingleton<T> : ASimpleSingleton<T> where T : MonoBehaviour
{
	protected override void Awake()
	{
		if (Instance != null && Instance != this)
		{
			DestroyImmediate(gameObject);
			return;
		}
		base.Awake();
		DontDestroyOnLoad(gameObject);
	}
}
