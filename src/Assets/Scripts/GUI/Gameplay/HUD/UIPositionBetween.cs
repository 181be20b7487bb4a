using System;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;

// Pozycjonuje obiekt pomiedzy kotwica NGUI a pozycja ze swiata gry (interpolacja w osi x)
[ExecuteInEditMode]
public class UIPositionBetween : MonoBehaviour {
	public Transform nguiAnchor;
	public Transform inGameAnchor;

	[Range (0, 1)]
	public float factorX = 0.5f;

	void  Start ()
	{
	
	}

	/// <summary>
	/// World point goes to the game camera's viewport, then to the NGUI camera's screen, then to
	/// pixels in parent space. This works even when the two cameras differ.
	/// </summary>
	Vector3 ConvertInGameToNgui(Vector3 inGameWorldPos) {
		inGameWorldPos = Camera.main.WorldToViewportPoint (inGameWorldPos);
		inGameWorldPos = UICamera.mainCamera.ViewportToScreenPoint (inGameWorldPos);
		inGameWorldPos = NGUIMath.ScreenToPixels (inGameWorldPos, transform.parent);
		return inGameWorldPos;
	}

	public void SetPosition (Vector3 inGameWorldPos)
	{
		
		// Without nguiAnchor nothing moves.
		if (nguiAnchor) {
			
			// Only x changes. factorX 0 gives the anchor's x, 1 the converted world x, and 0.5
			// halfway between.
			Vector3 temp = transform.localPosition;
			
			// Konwertujemy pozycję do ekranu NGUI
			Vector3 newPos = ConvertInGameToNgui(inGameWorldPos);
			
			// liniowa inerpolacja pomiedzy punktami [x]
			temp.x = Mathf.Lerp(nguiAnchor.localPosition.x, newPos.x, factorX);
			transform.localPosition = temp;
			
		}
	}
}
