/*
 * Moves its object along a BezierSpline in world space. factor advances by deltaTime / duration
 * each frame, in edit mode too. It either clamps at the end or restarts from 0 when loop is set,
 * and it can optionally turn the object to face along the curve.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MoveByBazier : MonoBehaviour
{
    public BezierSpline bezier;
    Transform transf;
    [Range(0f, 1f)]
    public float factor;
    public bool rotate;
    public bool loop;
    public float duration = 1f;

    private void Start()
    {
        transf = transform;
    }

    void Update()
    {
        if (transf == null) transf = transform;
        if (bezier == null) return;
        // With a duration of 2, factor rises by 0.5 per second.
        factor += Time.deltaTime / duration;

        if (loop) if (factor > 1f)
            {
                factor = 0f;
            }

        factor = Mathf.Min(1, factor);
        transf.position = bezier.GetPoint(factor);
        if (rotate)
        {
            Vector3 direction = bezier.GetDirection(factor);
            // The z angle is the curve direction's atan2, converted to degrees.
            transf.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI);
        }
    }
}
