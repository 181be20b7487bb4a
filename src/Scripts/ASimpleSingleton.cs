using UnityEngine;

// Singleton jednej sceny: egzemplarz z otwartej sceny.
public class ASimpleSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance = null;

	public static T Instance
	{
		get
		{
			// A destroyed instance compares null, so the next read searches anew.
			if (_instance == null)
				_instance = FindObjectOfType<T>();
			return _instance;
		}
	}

	protected virtual void Awake()
	{
		_instance = this as T;
	}
}
