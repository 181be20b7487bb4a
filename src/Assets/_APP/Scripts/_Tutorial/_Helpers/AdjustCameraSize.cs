/*
 * Sets the camera's orthographicSize so that an area of MAX_WIDTH by MAX_HEIGHT pixels, at
 * px_to_unit pixels per world unit, fits the screen. It recomputes only when the screen aspect
 * differs from the stored aspect.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AdjustCameraSize : MonoBehaviour
{
    public Camera cam;
    public float aspect;
 
    public float MAX_WIDTH = 800f;
    public float MAX_HEIGHT = 600f;
    public float px_to_unit = 100f;
 
    private float screen_units_w;

    void Start()
    {
        cam = GetComponent<Camera>();

        SetSize();
    }

    public void SetSize ()
    {
        if (cam == null)
            cam = GetComponent<Camera>();

        if (aspect != (float)Screen.width / (float)Screen.height)
        {
            aspect = ((float)Screen.width) / ((float)Screen.height);

            float worldScreenWidth = MAX_WIDTH / px_to_unit;
            float worldScreenHeight = MAX_HEIGHT / px_to_unit;

            screen_units_w = (worldScreenHeight) * aspect;

            float result = (worldScreenHeight) * 0.5f;

            // When the height-fitted view would be wider than the target, the size is fitted to
            // width instead. For example, 800x600 at 100 gives 8x6 units, and 1920x1080 gives a
            // width of 10.67, so the size is 800/1920*1080/100/2 = 2.25, which is 8 units wide.
            if (screen_units_w > (worldScreenWidth))
            {

                result = (MAX_WIDTH / Screen.width * Screen.height / px_to_unit) / 2.0f;
            }

            cam.orthographicSize = result;
        }
    }
}
