/*
 * Debug overlay that caches every GemRenderer in the scene at Start, then draws three GUI buttons
 * that switch all cached renderers to the basic, saturated or selected look.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
		GemRenderer[] tab;

		void  Start ()
		{
				tab = FindObjectsOfType<GemRenderer> ();
		}
		void  OnGUI ()
		{
				if (GUI.Button (new Rect (0, 0, 100, 100), "Basic")) {
						for (int i = 0; i < tab.Length; i++)
								tab [i].EnableBasic ();
				}
				if (GUI.Button (new Rect (0, 150, 100, 100), "Saturate")) {
						for (int i = 0; i < tab.Length; i++)
								tab [i].EnableSaturate ();
				}
				if (GUI.Button (new Rect (0, 300, 100, 100), "Selected")) {
						for (int i = 0; i < tab.Length; i++)
								tab [i].EnableSelected ();
				}


		}

}
