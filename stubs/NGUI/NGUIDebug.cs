// Stands in for NGUI's NGUIDebug: Log writes to the console.
using UnityEngine;

public class NGUIDebug : MonoBehaviour
{
	/// <summary>
	/// Console only; NGUI shows the line on screen while playing.
	/// </summary>
	public static void Log(string s) { Debug.Log(s); }
}
