/*
 * Copies value into the "_Burn" shader float of the widget's material and of its draw call's
 * dynamic material; nothing changes on screen until UpdateShader is called.
 */
using UnityEngine;

public class NGUIBurnFadeControl : MonoBehaviour
{
	// how far the widget has burnt away: 0 whole, 1 gone
	public float value;

	UIWidget _widget;
	UIWidget widget
	{
		get
		{
			if (_widget == null)
			{
				_widget = GetComponent<UIWidget>();
			}
			return _widget;
		}
	}

	public void UpdateShader()
	{
		if (widget == null)
		{
			return;
		}

		if (widget.material != null)
		{
			widget.material.SetFloat("_Burn", value);
		}

		if (widget.drawCall && widget.drawCall.dynamicMaterial != null)
		{
			widget.drawCall.dynamicMaterial.SetFloat("_Burn", value);
		}
	}
}
