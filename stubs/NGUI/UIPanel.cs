// Stands in for NGUI's UIPanel: alpha, depth and the clip region of the widgets under it.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	[SerializeField] Texture2D mClipTexture;
	public bool softBorderPadding = true;

	public override float alpha { get => mAlpha; set => mAlpha = Mathf.Clamp01(value); }
	public UIDrawCall.Clipping clipping { get => mClipping; set => mClipping = value; }
	public Vector2 clipOffset { get => mClipOffset; set => mClipOffset = value; }
	public Vector4 baseClipRegion { get => mClipRange; set => mClipRange = value; }
	public Vector2 clipSoftness { get => mClipSoftness; set => mClipSoftness = value; }
	public Texture2D clipTexture { get => mClipTexture; set => mClipTexture = value; }

	// Centre x, y and size z, w of the visible area in the panel's space; an unclipped panel sees the whole screen.
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping == UIDrawCall.Clipping.None)
				return new Vector4(mClipOffset.x, mClipOffset.y, Screen.width, Screen.height);
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}

	public override Vector3[] localCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - cr.z * 0.5f, y0 = cr.y - cr.w * 0.5f, x1 = x0 + cr.z, y1 = y0 + cr.w;
			return new[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
		}
	}

	public override void SetRect(float x, float y, float width, float height)
	{
		mClipRange = new Vector4(x + width * 0.5f - mClipOffset.x, y + height * 0.5f - mClipOffset.y, width, height);
	}

	// NGUI rebuilds its draw calls here; nothing is drawn.
	public void Refresh() { }

	// How far content spanning min..max (panel space) must move to lie within the clip region.
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 cr = finalClipRegion;
		Vector2 minArea = new Vector2(cr.x - cr.z * 0.5f, cr.y - cr.w * 0.5f);
		Vector2 maxArea = new Vector2(cr.x + cr.z * 0.5f, cr.y + cr.w * 0.5f);
		if (softBorderPadding && mClipping == UIDrawCall.Clipping.SoftClip)
		{
			minArea += mClipSoftness;
			maxArea -= mClipSoftness;
		}
		return NGUIMath.ConstrainRect(min, max, minArea, maxArea);
	}
}
