/*
 * PlayBlow stores the blow's viewport centre and settings, shows the renderer and writes the
 * material at once. Update advances time each frame, and Apply maps time / duration to the
 * shader's radius and colour alpha. The renderer is hidden when time reaches duration.
 */
using UnityEngine;

// Full-screen colour wave: a ring of colour that grows from the blow's place and fades out.
public class BlowScreenColorChange : MonoBehaviour
{
    bool isPlaying;
    float time;

    Vector3 center;
    float duration, radius, alpha;
    Color color;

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

    public void PlayBlow(Vector3 pos, float duration, float radius, float alpha, Color color)
    {
        center = Camera.main.WorldToViewportPoint(pos);
        this.duration = duration;
        this.radius = radius;
        this.alpha = alpha;
        this.color = color;
        time = 0f;
        isPlaying = true;
        if (rend != null)
            rend.enabled = true;
        Apply();
    }

    void Update()
    {
        if (!isPlaying)
            return;

        time += Time.deltaTime;
        if (time >= duration)
        {
            // Clamped so the last Apply writes the end state: full radius and zero alpha.
            time = duration;
            isPlaying = false;
            if (rend != null)
                rend.enabled = false;
        }
        Apply();
    }

    void Apply()
    {
        if (rend == null || rend.sharedMaterial == null)
            return;

        // With zero duration, f is 1, the end state. Example: duration 0.5, time 0.25, radius 2
        // and alpha 0.8 give _Radius 1 and alpha 0.4.
        float f = duration > 0f ? Mathf.Clamp01(time / duration) : 1f;
        Color c = color;
        c.a = alpha * (1f - f);
        Material mat = rend.material;
        mat.SetVector("_Center", new Vector4(center.x, center.y, 0f, 0f));
        mat.SetFloat("_Radius", radius * f);
        mat.SetColor("_Color", c);
    }
}
