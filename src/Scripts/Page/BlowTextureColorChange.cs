using UnityEngine;

public class BlowTextureColorChange : UnityEngine.MonoBehaviour
{
	// how far over the texture the blow's colour has spread: from below 0 (not begun) to 1 (all of it)
	public float Range = -0.25f;

	public float speed = 0.5f;

	private Material _mat;

	private Material mat
	{
		get
		{
			if (_mat == null && GetComponent<Renderer>() != null)
			{
				_mat = GetComponent<Renderer>().material;
			}
			return _mat;
		}
	}

	private void Update()
	{
		if (Range < 1f)
		{
			Range = Mathf.Min(1f, Range + speed * Time.deltaTime);
		}
		if (mat != null)
		{
			mat.SetFloat("_Range", Range);
		}
	}
}
