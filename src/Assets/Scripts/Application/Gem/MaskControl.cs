/*
 * Writes Stencil_ID into the '_Stencil' float of the renderer's shared material or its own
 * instance; ticking update in the Inspector applies it once on the next frame.
 */
using UnityEngine;

public class MaskControl : MonoBehaviour
{
	public int Stencil_ID = 1;
	public bool useSharedMaterial = true;
	public bool update;

	Renderer _rend;
	Renderer rend
	{
		get
		{
			if (_rend == null)
				_rend = GetComponent<Renderer>();
			return _rend;
		}
	}

	void Update()
	{
		if (update)
		{
			update = false;
			SetProperties();
		}
	}

	public void SetProperties()
	{
		if (rend == null)
			return;
		// The shared material changes every renderer that uses it, while material gives this
		// renderer its own copy.
		Material mat = useSharedMaterial ? rend.sharedMaterial : rend.material;
		if (mat != null)
			mat.SetFloat("_Stencil", Stencil_ID);
	}
}
