// Stands in for NGUI's UIScrollView: moves its panel's content (the transform, with the clip offset the other way), keeps it within the clip region, carries momentum.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }
	public enum DragEffect { None, Momentum, MomentumAndSpring }

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	public float dampenStrength = 9f;

	[System.NonSerialized] UIPanel mPanel;
	[System.NonSerialized] Bounds mBounds;
	[System.NonSerialized] bool mCalculatedBounds;
	[System.NonSerialized] Vector3 mMomentum = Vector3.zero;

	public UIPanel panel => mPanel != null ? mPanel : (mPanel = GetComponent<UIPanel>());

	// The content's bounds in the scroll view's space, kept until InvalidateBounds.
	public virtual Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
			}
			return mBounds;
		}
	}

	/// <summary>
	/// Always false in this stub; NGUI's is true while a press is dragging the content.
	/// </summary>
	public bool isDragging => false;
	public Vector3 currentMomentum { get => mMomentum; set => mMomentum = value; }

	bool canMoveHorizontally => movement != Movement.Vertical;
	bool canMoveVertically => movement != Movement.Horizontal;

	public void InvalidateBounds() { mCalculatedBounds = false; }

	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	/// <summary>
	/// Only the transform and the clip offset move here; NGUI's MoveRelative also refreshes its
	/// scroll bars afterwards.
	/// </summary>
	public virtual void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector2 co = panel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		panel.clipOffset = co;
	}

	void MoveAbsolute(Vector3 absolute)
	{
		Vector3 a = transform.InverseTransformPoint(absolute);
		Vector3 b = transform.InverseTransformPoint(Vector3.zero);
		MoveRelative(a - b);
	}

	public bool RestrictWithinBounds(bool instant) => RestrictWithinBounds(instant, true, true);

	// Moves the content back within the clip region: springs there unless instant (with MomentumAndSpring), else jumps.
	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		Bounds b = bounds;
		Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
		if (!horizontal) constraint.x = 0f;
		if (!vertical) constraint.y = 0f;
		if (constraint.sqrMagnitude <= 0.1f) return false;
		if (!instant && dragEffect == DragEffect.MomentumAndSpring)
		{
			Vector3 pos = transform.localPosition + constraint;
			pos.x = Mathf.Round(pos.x);
			pos.y = Mathf.Round(pos.y);
			SpringPanel.Begin(panel.gameObject, pos, 8f);
		}
		else
		{
			MoveRelative(constraint);
			if (Mathf.Abs(constraint.x) > 0.01f) mMomentum.x = 0f;
			if (Mathf.Abs(constraint.y) > 0.01f) mMomentum.y = 0f;
			if (Mathf.Abs(constraint.z) > 0.01f) mMomentum.z = 0f;
		}
		return true;
	}

	// Scrolls to the content's top left.
	public void ResetPosition()
	{
		if (!gameObject.activeInHierarchy) return;
		mCalculatedBounds = false;
		SetDragAmount(0f, 0f);
	}

	void SetDragAmount(float x, float y)
	{
		DisableSpring();
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		Vector4 clip = panel.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		float left = b.min.x + hx, right = b.max.x - hx, bottom = b.min.y + hy, top = b.max.y - hy;
		if (panel.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= panel.clipSoftness.x;
			right += panel.clipSoftness.x;
			bottom -= panel.clipSoftness.y;
			top += panel.clipSoftness.y;
		}
		float ox = Mathf.Lerp(left, right, x), oy = Mathf.Lerp(top, bottom, y);
		Vector3 pos = transform.localPosition;
		if (canMoveHorizontally) { pos.x += clip.x - ox; clip.x = ox; }
		if (canMoveVertically) { pos.y += clip.y - oy; clip.y = oy; }
		transform.localPosition = pos;
		Vector4 cr = panel.baseClipRegion;
		panel.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
	}

	// Momentum (world space) carries the content on and dies down; the content is kept within bounds.
	void LateUpdate()
	{
		// Unlike NGUI's LateUpdate, this one handles no scroll wheel input and updates no scroll
		// bars; it only carries momentum and restricts.
		if (mMomentum.magnitude <= 0.0001f) { mMomentum = Vector3.zero; return; }
		Vector3 offset = NGUIMath.SpringDampen(ref mMomentum, dampenStrength, RealTime.deltaTime);
		MoveAbsolute(offset);
		if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None)
			RestrictWithinBounds(false, canMoveHorizontally, canMoveVertically);
	}
}
