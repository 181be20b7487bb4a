using UnityEngine;


public class MonoBehaviourSingleton<T> : MonoBehaviour where T : Component
{
	/// <summary>
	/// Static instance of singleton class.
	/// </summary>
	private static T _instance = null;
	
	/// <summary>
	/// Instance of the singleton.
	/// </summary>
	public static T Instance
	{
		// Return the instance.
		get
		{
			// Unity's overloaded equality treats a destroyed object as null, so a destroyed
			// instance triggers a fresh search.
			if (_instance == null)
			{
				// Search for instance.
				T[] _list = FindObjectsOfType(typeof(T))as T[];
				
				// Asign or add to the instance.
				if (_list.Length > 0)
				{
					// When several instances exist, whichever FindObjectsOfType returns first is
					// used.
					_instance = _list[0];
				}
				
				// Emit error if there are more than one in scene.
				if (_list.Length > 1)
				{
					Debug.LogError("There is more than one " + typeof(T).Name + " in the scene.");
				}
				
				// Autogenerate if no object is in the scene.
				if (_instance == null)
				{
					// The created GameObject keeps the default name, and nothing here marks it to
					// survive a scene load.
					var m = new GameObject();
					_instance = m.AddComponent<T>();
				}
			}
		
			return _instance;
		}
	}
	
}
