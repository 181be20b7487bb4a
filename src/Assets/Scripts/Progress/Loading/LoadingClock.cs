/*
 * Shows a loading clock whose two hands turn every frame while a set of sprites fades in or out
 * over one second. Show and Hide both go through Do_Fade, which stops any fade still running and
 * continues from the current alpha, so the two calls can interrupt each other mid-fade. Initialize
 * runs once, from Start or lazily from Show or Hide, and leaves every sprite transparent and
 * clockGo inactive. A fade-out that ends at transparent deactivates clockGo again.
 */
using UnityEngine;
using System.Collections;

public class LoadingClock : ASingleton<LoadingClock>
{
    public GameObject clockGo;
    public Transform tickAnchorBig;
    public Transform tickAnchorSmall;

    bool wasInit = false;
    [HideInInspector]
    public bool isOpen = false;

    public float speedBig = 60f;
    public float speedSmall = 6f;

    public SpriteRenderer[] renderers = new SpriteRenderer[0];

    IEnumerator fadeCor = null;

    protected override void Awake()
    {
        base.Awake();        
    }

    // Use this for initialization
    void Start()
    {
        if (!wasInit)
        {
            Initialize();
        }
    }

    public void Initialize()
    {
        if (!wasInit)
        {
            // Every renderer takes the first renderer's colour at alpha 0, so renderers needs at
            // least one entry and all of them end up with its RGB.
            var c = renderers[0].color;
            c.a = 0f;
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].color = c;
            }

            clockGo.SetActive(false);
            wasInit = true;
            isOpen = false;
        }
    }

    void Update()
    {
        // Rotate takes degrees, so the default 60 per second gives one full turn every 6 s and the
        // default 6 per second one turn every 60 s.
        tickAnchorBig.Rotate(0f, 0f, -speedBig * Time.deltaTime);
        tickAnchorSmall.Rotate(0f, 0f, -speedSmall * Time.deltaTime);
    }

    public void Show(System.Action onFinish = null)
    {
        if (!wasInit)
        {
            Initialize();
        }

        isOpen = true;
        clockGo.SetActive(true);
        
        if (fadeCor != null)
        {
            StopCoroutine(fadeCor);
        }

        fadeCor = Do_Fade(0f, 1f, 1f, onFinish);
        StartCoroutine(fadeCor);
    }

    public void Hide(System.Action onFinish = null)
    {
        if (!wasInit)
        {
            Initialize();
        }

        if (fadeCor != null)
        {
            StopCoroutine(fadeCor);
        }

        fadeCor = Do_Fade(1f, 0f, 1f, onFinish);
        StartCoroutine(fadeCor);
    }

    IEnumerator Do_Fade(float from, float to, float duration, System.Action onFinish = null)
    {
        var c = renderers[0].color;
        float curAlpha = c.a;

        // The starting factor comes from the current alpha. For example, Hide at alpha 0.4 gives
        // (0.4-1)/(0-1) = 0.6, leaving 0.4 s of fading; at the target already, the loop is skipped
        // and onFinish runs at once.
        float factorAlpha = (curAlpha - from) / (to - from);
        while (factorAlpha < 1f)
        {
            factorAlpha += (Time.deltaTime / duration);
            factorAlpha = Mathf.Min(factorAlpha, 1f);

            curAlpha = Mathf.Lerp(from, to, factorAlpha);

            c.a = curAlpha;
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].color = c;
            }

            yield return null;
        }

        if (onFinish != null)
        {
            onFinish();
        }

        // onFinish has already run by here, and only a fade that ends at transparent deactivates
        // clockGo.
        if (curAlpha <= 0.001f)
        {
            clockGo.SetActive(false);
            isOpen = false;
        }
    }

    public bool IsVisible()
    {
        return renderers[0].color.a > 0f;
    }
}
