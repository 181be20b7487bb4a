// Stands in for NGUI's UIRoot: Broadcast sends a message to every active object.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public static void Broadcast(string funcName)
	{
		foreach (GameObject go in new List<GameObject>(Engine.AllObjects()))
			if (go && go.activeInHierarchy) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
	}
}
