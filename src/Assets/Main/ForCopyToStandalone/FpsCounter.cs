/*
 * Measures the frame rate in real time and shows it on a TextMesh or UILabel on the same object.
 * Update counts frames and, once more than half a second has passed since the last reading,
 * divides the count by the elapsed time, writes the rounded rate and restarts the count. Start
 * moves the TextMesh version to the left screen edge.
 */
using UnityEngine;

public class FpsCounter : MonoBehaviour
{
    float updateInterval = 0.5F;
    double lastInterval;
    int frames = 0; 
    float fps;

    TextMesh TxtFps;
    UILabel TxtFpsUI;

    void Start()
    {
        TxtFps = transform.GetComponent<TextMesh>();
        TxtFpsUI = transform.GetComponent<UILabel>();
        frames = 0;
        lastInterval = Time.realtimeSinceStartup;

        if (TxtFps != null)
        {
            Vector3 leftBotScreenPos = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0));            
            Vector3 fpsPos = transform.position;
            fpsPos.x = leftBotScreenPos.x;
            fpsPos.y = -leftBotScreenPos.y * 0.5f;
            transform.position = fpsPos;
        }
    }
    void Update()
    {
        ++frames;
        float timeNow = Time.realtimeSinceStartup;

        if (timeNow > lastInterval + updateInterval)
        {
            // Example: 31 frames over 0.52 s gives about 59.6, which the "#" format shows as "60".
            fps = (float)(frames / (timeNow - lastInterval));
            frames = 0;
            lastInterval = timeNow;

            if (TxtFps != null)
            {
                TxtFps.text = fps.ToString("#");
            }
            if (TxtFpsUI != null)
            {
                TxtFpsUI.text = fps.ToString("#");
            }
        }
    }

    public void ShowHide(bool value)
    {
        if (value)
        {
            if (TxtFpsUI) TxtFpsUI.enabled = true;
            gameObject.SetActive(true);
        }
        else
        {
            if (TxtFpsUI) TxtFpsUI.enabled = false;
            gameObject.SetActive(false);
        }
    }
}
