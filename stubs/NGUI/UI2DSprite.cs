// Stands in for NGUI's UI2DSprite: a widget showing a Unity Sprite.
using UnityEngine;

public class UI2DSprite : UIBasicSprite
{
	[SerializeField] Sprite mSprite;

	/// <summary>
	/// Only stores; NGUI's setter also refreshes the widget on change.
	/// </summary>
	public Sprite sprite2D { get => mSprite; set => mSprite = value; }
}
