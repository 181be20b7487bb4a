// Stands in for NGUI's NGUIMath: screen to UI conversions, and the bounds, constraint and spring maths of the layout classes.
using UnityEngine;

public static class NGUIMath
{
	// A screen point in relativeTo's space, through the camera that renders relativeTo's layer.
	public static Vector2 ScreenToPixels(Vector2 pos, Transform relativeTo)
	{
		Camera cam = UICamera.FindCameraForLayer(relativeTo.gameObject.layer);
		if (cam == null) { Debug.LogWarning("No camera found for layer " + relativeTo.gameObject.layer); return pos; }
		Vector3 wp = cam.ScreenToWorldPoint(pos);
		return relativeTo.InverseTransformPoint(wp);
	}

	// A screen point in the space of relativeTo's parent.
	public static Vector2 ScreenToParentPixels(Vector2 pos, Transform relativeTo)
	{
		int layer = relativeTo.gameObject.layer;
		if (relativeTo.parent != null) relativeTo = relativeTo.parent;
		Camera cam = UICamera.FindCameraForLayer(layer);
		if (cam == null) { Debug.LogWarning("No camera found for layer " + layer); return pos; }
		Vector3 wp = cam.ScreenToWorldPoint(pos);
		return relativeTo != null ? relativeTo.InverseTransformPoint(wp) : wp;
	}

	// The bounds, in relativeTo's space, of the active widgets in content and under it.
	internal static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			foreach (Vector3 corner in w.worldCorners)
			{
				Vector3 p = relativeTo.InverseTransformPoint(corner);
				if (!any) { min = max = p; any = true; continue; }
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
			}
		}
		Bounds b = new Bounds();
		b.SetMinMax(min, max);
		return b;
	}

	// The offset that brings the rect min..max within the area minArea..maxArea (or, when larger, covering it).
	internal static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		Vector2 offset = Vector2.zero;
		float contentX = maxRect.x - minRect.x, contentY = maxRect.y - minRect.y;
		float areaX = maxArea.x - minArea.x, areaY = maxArea.y - minArea.y;
		if (contentX > areaX) { float diff = contentX - areaX; minArea.x -= diff; maxArea.x += diff; }
		if (contentY > areaY) { float diff = contentY - areaY; minArea.y -= diff; maxArea.y += diff; }
		if (minRect.x < minArea.x) offset.x += minArea.x - minRect.x;
		if (maxRect.x > maxArea.x) offset.x -= maxRect.x - maxArea.x;
		if (minRect.y < minArea.y) offset.y += minArea.y - minRect.y;
		if (maxRect.y > maxArea.y) offset.y -= maxRect.y - maxArea.y;
		return offset;
	}

	// Moves from towards to as NGUI's springs do: per millisecond by strength thousandths of the distance left.
	internal static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		float keep = (float)System.Math.Pow(1f - Mathf.Clamp01(strength * 0.001f), ms);
		return to + (from - to) * keep;
	}

	// Slows velocity down over deltaTime and returns the distance it covers meanwhile.
	internal static Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		float dampeningFactor = 1f - strength * 0.001f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		float totalDampening = (float)System.Math.Pow(dampeningFactor, ms);
		Vector3 vTotal = velocity * ((totalDampening - 1f) / (float)System.Math.Log(dampeningFactor));
		velocity = velocity * totalDampening;
		return vTotal * 0.06f;
	}
}
