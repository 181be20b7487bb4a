// Stands in for NGUI's UIDrawCall: the panel that made it and the material it draws with.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }

	public UIPanel manager;
	public Material baseMaterial;
	[System.NonSerialized] Material mDynamicMat;

	// The draw call's own copy of its base material.
	public Material dynamicMaterial
	{
		get
		{
			if (mDynamicMat == null && baseMaterial != null) mDynamicMat = new Material(baseMaterial);
			return mDynamicMat;
		}
	}
}
