// Stands in for NGUI's UIWidget: colour, alpha, depth, size (pivot at its centre), material and draw call.
using UnityEngine;

public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;
	[SerializeField] protected Material mMat;

	[System.NonSerialized] public UIDrawCall drawCall;

	public Color color { get => mColor; set => mColor = value; }
	public override float alpha { get => mColor.a; set => mColor.a = value; }
	public virtual int depth { get => mDepth; set => mDepth = value; }
	public int width { get => mWidth; set => mWidth = Mathf.Max(2, value); }
	public int height { get => mHeight; set => mHeight = Mathf.Max(2, value); }
	public virtual Material material { get => mMat; set => mMat = value; }

	public override Vector3[] localCorners
	{
		get
		{
			float x0 = -mWidth * 0.5f, y0 = -mHeight * 0.5f, x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
		}
	}

	// x, y: the bottom-left corner in the parent's space; the widget's centre goes to the middle of the rect.
	public override void SetRect(float x, float y, float width, float height)
	{
		int w = (int)System.Math.Floor(width + 0.5f) >> 1 << 1, h = (int)System.Math.Floor(height + 0.5f) >> 1 << 1;
		Vector3 pos = cachedTransform.localPosition;
		pos.x = (float)System.Math.Floor(x + width * 0.5f + 0.5f);
		pos.y = (float)System.Math.Floor(y + height * 0.5f + 0.5f);
		cachedTransform.localPosition = pos;
		this.width = w;
		this.height = h;
	}

	// Nothing is drawn, so the widget's size stays as set.
	public virtual void MakePixelPerfect() { }
}
