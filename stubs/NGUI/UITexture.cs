// Stands in for NGUI's UITexture: a widget showing a texture through a UV rect.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Rect uvRect { get => mRect; set => mRect = value; }
}
