// Stands in for NGUI's UITable: lays its children out in rows of columns, each cell as big as its widgets, downwards from the top left.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unlike NGUI's UITable, this stub always lays out downwards in child order, with no sorting,
/// pivot, cell alignment or onReposition callback.
/// </summary>
public class UITable : UIWidgetContainer
{
	public int columns = 0;
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;

	protected virtual void Start() { Reposition(); }

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) children.Add(t);
		}
		if (children.Count == 0) return;

		int cols = columns > 0 ? columns : children.Count;
		int rows = (children.Count + cols - 1) / cols;
		Bounds[] cells = new Bounds[children.Count];
		float[] colWidth = new float[cols], rowHeight = new float[rows];
		for (int i = 0; i < children.Count; i++)
		{
			Transform t = children[i];
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t, t);
			Vector3 scale = t.localScale;
			b.SetMinMax(Vector3.Scale(b.min, scale), Vector3.Scale(b.max, scale));
			cells[i] = b;
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], b.size.x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], b.size.y);
		}

		float yOffset = 0f;
		for (int r = 0; r < rows; r++)
		{
			float xOffset = 0f;
			for (int c = 0; c < cols && r * cols + c < children.Count; c++)
			{
				Transform t = children[r * cols + c];
				Bounds b = cells[r * cols + c];
				Vector3 pos = t.localPosition;
				pos.x = xOffset + padding.x + b.extents.x - b.center.x;
				pos.y = -yOffset - padding.y - b.extents.y - b.center.y;
				t.localPosition = pos;
				xOffset += colWidth[c] + padding.x * 2f;
			}
			yOffset += rowHeight[r] + padding.y * 2f;
		}
	}
}
