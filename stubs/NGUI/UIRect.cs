// Stands in for NGUI's UIRect: the base of widgets and panels (alpha, cached object and transform, corners and sides).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public GameObject cachedGameObject => gameObject;
	public Transform cachedTransform => transform;

	public abstract float alpha { get; set; }

	// Bottom-left, top-left, top-right, bottom-right, in the rect's own space.
	public abstract Vector3[] localCorners { get; }

	public virtual Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			for (int i = 0; i < 4; i++) c[i] = cachedTransform.TransformPoint(c[i]);
			return c;
		}
	}

	// Left, top, right and bottom side centres, in relativeTo's space (world space when it is null).
	public virtual Vector3[] GetSides(Transform relativeTo)
	{
		Vector3[] c = worldCorners;
		Vector3[] sides = { (c[0] + c[1]) * 0.5f, (c[1] + c[2]) * 0.5f, (c[2] + c[3]) * 0.5f, (c[3] + c[0]) * 0.5f };
		if (relativeTo != null)
			for (int i = 0; i < 4; i++) sides[i] = relativeTo.InverseTransformPoint(sides[i]);
		return sides;
	}

	// NGUI finds the widget's new panel here; nothing is drawn, so nothing changes.
	public virtual void ParentHasChanged() { }

	public abstract void SetRect(float x, float y, float width, float height);
}
