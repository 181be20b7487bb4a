// Stands in for NGUI's NGUITools: AddChild instantiates a prefab under a parent.
using UnityEngine;

public static class NGUITools
{
	// The copy keeps the prefab's name and local position, rotation and scale, under parent and on its layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		if (go == null) return null;
		go.name = prefab.name;
		if (parent != null)
		{
			go.transform.SetParent(parent.transform, false);
			go.layer = parent.layer;
		}
		return go;
	}
}
