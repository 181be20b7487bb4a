/*
 * Scales this object between from and to by the factor of the MoveByBazier on the same object,
 * every frame and also in edit mode. For example, with from one, to zero and a factor of 0.5, the
 * scale is (0.5, 0.5, 0.5).
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScaleByMoveBazier : UnityEngine.MonoBehaviour
{
	public MoveByBazier moveBezier;
	public UnityEngine.Vector3 from = UnityEngine.Vector3.one;
	public UnityEngine.Vector3 to = UnityEngine.Vector3.zero;
	private UnityEngine.Transform transf;

	private void Start()
	{
		transf = base.transform;
		// Replaces any inspector-assigned moveBezier with the component on this object; if there
		// is none, Update does nothing.
		moveBezier = base.GetComponent<MoveByBazier>();
	}

	private void Update()
	{
		// Under ExecuteInEditMode, Update can run before Start has cached the transform, so it is
		// fetched here when missing.
		if (transf == null)
		{
			transf = base.transform;
		}
		if (moveBezier == null)
		{
			return;
		}
		// Vector3.Lerp clamps factor to [0,1], so the scale never goes beyond from or to.
		transf.localScale = UnityEngine.Vector3.Lerp(from, to, moveBezier.factor);
	}
}
