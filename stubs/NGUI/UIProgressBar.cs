// Stands in for NGUI's UIProgressBar: a value from 0 to 1.
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	[SerializeField] protected float mValue = 1f;

	public Transform cachedTransform => transform;

	public float value { get => mValue; set => mValue = Mathf.Clamp01(value); }
}
