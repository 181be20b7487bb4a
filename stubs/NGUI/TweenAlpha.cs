// Stands in for NGUI's TweenAlpha: tweens the alpha of its UIRect (widget or panel), else of its SpriteRenderer or renderer's material, else of a UIRect below it.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	[System.NonSerialized] bool mCached;
	[System.NonSerialized] UIRect mRect;
	[System.NonSerialized] SpriteRenderer mSr;
	[System.NonSerialized] Material mMat;

	void Cache()
	{
		mCached = true;
		mRect = GetComponent<UIRect>();
		mSr = GetComponent<SpriteRenderer>();
		// Unlike NGUI, a Light's intensity is not a fallback here.
		if (mRect == null && mSr == null)
		{
			Renderer ren = GetComponent<Renderer>();
			if (ren != null) mMat = ren.material;
			if (mMat == null) mRect = GetComponentInChildren<UIRect>();
		}
	}

	public float value
	{
		get
		{
			if (!mCached) Cache();
			if (mRect != null) return mRect.alpha;
			if (mSr != null) return mSr.color.a;
			return mMat != null ? mMat.color.a : 1f;
		}
		set
		{
			if (!mCached) Cache();
			if (mRect != null) mRect.alpha = value;
			else if (mSr != null) { Color c = mSr.color; c.a = value; mSr.color = c; }
			else if (mMat != null) { Color c = mMat.color; c.a = value; mMat.color = c; }
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
}
