using UnityEngine;

public class BezierSpline : MonoBehaviour
{
    // cubic curves joined end to start: 4 points for the first curve, 3 more for each next one
    public Vector3[] points;

    public Vector3 GetPoint (float t) {
        int i = CurveAt(ref t);
        return transform.TransformPoint(Bezier.GetPoint(points[i], points[i + 1], points[i + 2], points[i + 3], t));
    }

    public Vector3 GetDirection (float t) {
        int i = CurveAt(ref t);
        // Subtracting transform.position removes the translation, so only rotation and scale act
        // on the derivative.
        Vector3 velocity = transform.TransformPoint(Bezier.GetFirstDerivative(points[i], points[i + 1], points[i + 2], points[i + 3], t)) - transform.position;
        return velocity.normalized;
    }

    // index of the first point of the curve where t (0..1 along the whole spline) falls; t becomes 0..1 along that curve
    int CurveAt (ref float t) {
        // Without this, t = 1 would index a curve past the last one.
        if (t >= 1f) {
            t = 1f;
            return points.Length - 4;
        }
        // For example, 7 points give 2 curves. t = 0.75 becomes 1.5, which is curve 1 (first point
        // 3) at local t 0.5.
        t = Mathf.Clamp01(t) * ((points.Length - 1) / 3);
        int i = (int)t;
        t -= i;
        return i * 3;
    }
}
