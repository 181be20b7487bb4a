/*
 * PlayBlow stores the blow's viewport centre and settings and turns the renderer on. Update
 * advances time each frame, and Apply writes the material: the radius grows over timeIn + timeOut,
 * while the power ramps up over timeIn and down over timeOut. At the end the renderer is hidden
 * and _Power is 0, unless autoPlay sets the time back to 0.
 */
using UnityEngine;

// Full-screen shock wave: a ring that grows from the blow's place, its distortion rising then fading away.
public class BlowScreenEffect : MonoBehaviour
{
    // while set, a blow that ends starts again
    public bool autoPlay;

    bool isPlaying;
    float time;

    Vector3 center;
    float power, timeIn, timeOut, radius, width, frequency;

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

    // force: false leaves a blow that is playing alone
    public void PlayBlow(Vector3 pos, float power = 10f, float timeIn = 0.25f, float timeOut = 0.5f, float radius = 1f, float width = 0.1f, float frequency = 10f, bool force = true)
    {
        // A blow already playing is kept only when force is false; otherwise its centre and
        // settings are replaced and time restarts.
        if (isPlaying && !force)
            return;

        center = Camera.main.WorldToViewportPoint(pos);
        this.power = power;
        this.timeIn = timeIn;
        this.timeOut = timeOut;
        this.radius = radius;
        this.width = width;
        this.frequency = frequency;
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
        if (time >= timeIn + timeOut)
        {
            if (autoPlay)
            {
                time = 0f;
            }
            else
            {
                time = timeIn + timeOut;
                isPlaying = false;
                if (rend != null)
                    rend.enabled = false;
            }
        }
        Apply();
    }

    void Apply()
    {
        if (rend == null || rend.sharedMaterial == null)
            return;

        float f = Mathf.Clamp01(time / (timeIn + timeOut));
        // Example: with power 10, timeIn 0.25 and timeOut 0.5, time 0.1 gives 4, and time 0.5
        // gives 10 × (1 − 0.5) = 5.
        float curPower = time < timeIn ? power * time / timeIn : power * (1f - Mathf.Clamp01((time - timeIn) / timeOut));
        Material mat = rend.material;
        mat.SetVector("_Center", new Vector4(center.x, center.y, 0f, 0f));
        mat.SetFloat("_Radius", radius * f);
        mat.SetFloat("_Width", width);
        mat.SetFloat("_Power", isPlaying ? curPower : 0f);
        mat.SetFloat("_Frequency", frequency);
    }
}
