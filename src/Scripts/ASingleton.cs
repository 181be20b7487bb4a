using UnityEngine;

// Singleton trwaly miedzy scenami (GameManager, LoadingClock, LoadingMaszyna): drugi egzemplarz niszczy sie w Awake.
public class ASingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance = null;

	public static T Instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<T>();
			return _instance;
		}
	}

	protected virtual void Awake()
	{
		if (_instance != null && _instance != this)
		{
			DestroyImmediate(gameObject);
			return;
		}
		_instance = this as T;
		DontDestroyOnLoad(gameObject);
	}
}
