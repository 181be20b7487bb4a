/*
 * Runs a typewriter loading screen. Show activates its camera, fades the renderers in and starts
 * Do_Animation; Hide fades them out, after which the camera is deactivated, typing stops and the
 * typewriter is reset. Do_Animation loops through MaszynaStates: the paper is fed in, random keys
 * are pressed while walek steps left, walek slides back right, and the paper advances. Once the
 * paper's top nears the top of the camera view, walek returns, the sheet fades and a new one
 * starts. The alpha field is shared: Do_Fade writes it and Do_PressBtn reads it.
 */
using System;
using UnityEngine;
using System.Collections;

public class LoadingMaszyna : ASingleton<LoadingMaszyna>
{
    public Camera cam;

    public SpriteRenderer btnSpace;
    public SpriteRenderer[] buttons = new SpriteRenderer[0];

    public Transform paper;
    public Transform walek;
    public Transform leftSide;
    public Transform rightSide;

    bool wasInit = false;
    [HideInInspector]
    public bool isOpen = false;

    IEnumerator fadeCor = null;

    /// <summary>
    /// Current step of the Do_Animation loop; BegginingState sets it to PreparingPaper.
    /// </summary>
    public MaszynaStates state = MaszynaStates.None;

    public enum MaszynaStates
    {
        None,
        PreparingPaper,
        Writing,
        SlidingWalek,
        SlidingPaper,
        Finish,
    }

    /// <summary>
    /// Tint for a pressed key; Do_PressBtn overwrites its alpha with the current fade alpha.
    /// </summary>
    public Color btnPressCol = new Color(0.5f, 0.5f, 0.5f, 1f);

    public SpriteRenderer[] renderers = new SpriteRenderer[0];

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

    /// <summary>
    /// Stops every coroutine on this component, including typing and key presses. It then resets
    /// the typewriter and leaves all renderers transparent, with the camera object inactive until
    /// Show.
    /// </summary>
    void Initialize()
    {
        StopAllCoroutines();

        if (cam == null)
        {
            cam = GetComponentInChildren<Camera>();
        }

        //set first state
        BegginingState();

        //Set renderers' color
        var c = Color.white;
        alpha = 0f;
        for (int i = 0; i < renderers.Length; i++)
        {
            c = renderers[i].color;
            c.a = alpha;
            renderers[i].color = c;
        }

        cam.gameObject.SetActive(false);
        wasInit = true;
    }

    void BegginingState()
    {
        state = MaszynaStates.PreparingPaper;

        // These are the same start positions the PreparingPaper step uses, so a reset and a new
        // sheet begin alike.
        walek.localPosition = new Vector3(0.17f, 2.31f, 0f);
        paper.localPosition = new Vector3(-0.22f, -3.77f, 0f);
    }

    [ContextMenu("Show")]
    void TestShow()
    {
        Show();
    }

    public void Show(System.Action onFinish = null)
    {
        if (cam != null)
        {
            cam.enabled = false;
        }

        //Set renderers' color
        if (!wasInit)
        {
            Initialize();
        }
        else
        {
            var c = Color.white;
            alpha = 0f;
            for (int i = 0; i < renderers.Length; i++)
            {
                c = renderers[i].color;
                c.a = alpha;
                renderers[i].color = c;
            }
        }

        //activate
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        //show
        cam.enabled = true;
        // StopAllCoroutines ends any running fade, the typing loop and pending key presses. The
        // fade and Do_Animation are started again below, with state left as it was.
        StopAllCoroutines();

        isOpen = true;
        cam.gameObject.SetActive(true);

        fadeCor = Do_Fade(0f, 1f, 1f, onFinish);
        StartCoroutine(fadeCor);

        PlayMaszynaTyping();
    }

    [ContextMenu("Hide")]
    void TestHide()
    {
        Hide();
    }

    public void Hide(System.Action onFinish = null)
    {
        // The object is activated first because StartCoroutine needs an active GameObject.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        if (!wasInit)
        {
            Initialize();
        }
        
        // Only the fade is stopped here, so typing keeps running during the fade-out until Do_Fade
        // ends it at zero alpha.
        if (fadeCor != null)
        {
            StopCoroutine(fadeCor);
        }

        fadeCor = Do_Fade(1f, 0f, 1f, onFinish);
        StartCoroutine(fadeCor);
    }

    /// <summary>
    /// Current fade alpha: Do_Fade writes it and Do_PressBtn uses it for key colours, so keys
    /// follow the fade.
    /// </summary>
    float alpha = 1f;

    IEnumerator Do_Fade(float from, float to, float duration, System.Action onFinish = null)
    {
        // Real-time start of the fade, used after a fade-in to hold onFinish until 2 s have
        // passed.
        float times = Time.realtimeSinceStartup;

        var c = renderers[0].color;
        alpha = c.a;

        // Resumes from the first renderer's alpha. Show has just set alpha to 0, so it gets factor
        // 0 and a full second; Hide at alpha 0.25 gives (0.25-1)/(0-1) = 0.75, leaving 0.25 s.
        float factorAlpha = (alpha - from) / (to - from);
        factorAlpha = Mathf.Min(factorAlpha, 1f);
        alpha = Mathf.Lerp(from, to, factorAlpha);

        // Needs at least six renderers. For one frame, the shared material of renderers[5] takes
        // that renderer's colour at the starting alpha, then it is set to white; a shared material
        // change reaches every renderer that uses that material.
        c = renderers[5].color;
        c.a = alpha;
        renderers[5].sharedMaterial.color = c;
        yield return null;

        c = renderers[5].color;
        c.a = alpha;
        renderers[5].sharedMaterial.color = Color.white;

        while (factorAlpha < 1f)
        {
            factorAlpha += (Time.deltaTime / duration);
            factorAlpha = Mathf.Min(factorAlpha, 1f);

            alpha = Mathf.Lerp(from, to, factorAlpha);

            for (int i = 0; i < renderers.Length; i++)
            {
                c = renderers[i].color;
                c.a = alpha;
                renderers[i].color = c;
            }

            yield return null;
        }

        // At the end of a fade-out, this hides the camera, stops typing, resets positions and
        // forces alpha 0 before onFinish, so the next Show starts from the first state.
        if (alpha <= 0.001f)
        {
            cam.gameObject.SetActive(false);
            isOpen = false;
            StopMaszynaTyping();
            BegginingState();

            //Set renderers' color
            alpha = 0f;

            for (int i = 0; i < renderers.Length; i++)
            {
                c = renderers[i].color;
                c.a = alpha;
                renderers[i].color = c;
            }

            if (onFinish != null)
            {
                onFinish();
            }
        }
        else
        { //keep the animation running for at least 2s
            // At the end of a fade-in, this waits out the rest of 2 s counted from the fade's
            // start. For example, a 1 s fade waits about 1 s more, and the wait is 0 once 2 s have
            // passed.
            float loadingTime = Time.realtimeSinceStartup - times;
            yield return new WaitForSeconds(Mathf.Max(0f, 2f - loadingTime));
            
            if (onFinish != null)
            {
                onFinish();
            }
        }
    }

    void PlayMaszynaTyping()
    {
        //set 0 alpha
        var c = Color.white;
        for (int i = 0; i < renderers.Length; i++)
        {
            c = renderers[i].color;
            c.a = 0f;
            renderers[i].color = c;
        }

        // The string overloads are paired: StopCoroutine by name only stops a coroutine started by
        // name, so a second copy of Do_Animation is not left running.
        StopCoroutine("Do_Animation");
        StartCoroutine("Do_Animation");
    }

    void StopMaszynaTyping()
    {
        StopCoroutine("Do_Animation");
    }

    IEnumerator Do_Animation()
    {
        int btnCnt = buttons.Length;

        #region Typing
        int pressCnt = 0;
        SpriteRenderer curBtn = null;

        float waitPressTime = 0f;
        bool isSpace = false;

        // Integer Random.Range excludes the upper bound, so the first space comes after 4 to 14
        // key presses.
        int spaceCnt = pressCnt + UnityEngine.Random.Range(4, 15);
        while (true)
        {
            if (state == MaszynaStates.PreparingPaper)
            {
                paper.GetComponent<SpriteRenderer>().color = Color.white;

                walek.localPosition = new Vector3(0.17f, 2.31f, 0f);
                paper.localPosition = new Vector3(-0.22f, -3.77f, 0f);

                // Feeds the sheet up 2 units at 2 units per second, about one second; the last
                // frame's step may overshoot.
                Vector3 newPaperPos = paper.localPosition + Vector3.up*2f;
                while (true)
                {
                    paper.localPosition += Vector3.up * Time.deltaTime*2f;
                    if (paper.localPosition.y >= newPaperPos.y)
                    {
                        break;
                    }

                    yield return null;
                }

                yield return new WaitForSeconds(0.2f);
                state = MaszynaStates.Writing;
            }
            else if (state == MaszynaStates.Writing)
            {
                //Walek
                if (walek.position.x < leftSide.position.x)
                {
                    // This check runs before the key press below, so one more key is pressed in
                    // the pass that switches to SlidingWalek.
                    state = MaszynaStates.SlidingWalek;
                }
                // Delay to the next key, between 0.16 and 0.4 s.
                waitPressTime = UnityEngine.Random.Range(0.16f, 0.4f);

                if (pressCnt == spaceCnt)
                {
                    curBtn = btnSpace;
                    StartCoroutine(Do_PressBtn(curBtn, 0.15f, 0.1f));
                    // The next space comes 1 to 9 presses later. A space counts as a press, moves
                    // walek 0.2 left and uses a shallower 0.1 key travel.
                    spaceCnt = pressCnt + UnityEngine.Random.Range(1, 10);
                    isSpace = true;
                    pressCnt++;

                    walek.localPosition += Vector3.left * 0.2f;
                }
                else
                {
                    // buttons must not be empty; the index runs from 0 to btnCnt-1.
                    int rndBtn = UnityEngine.Random.Range(0, btnCnt);
                    curBtn = buttons[rndBtn];
                    isSpace = false;
                }

                // A missing or destroyed key fails Unity's object check and is skipped without
                // moving walek.
                if (!isSpace && curBtn)
                {
                    StartCoroutine(Do_PressBtn(curBtn, 0.15f, 0.15f));
                    pressCnt++;

                    walek.localPosition += Vector3.left * 0.2f;
                }

                yield return new WaitForSeconds(waitPressTime);
            }
            else if (state == MaszynaStates.SlidingWalek)
            {
                //Move walek right
                bool moveRight = true;

                while (moveRight)
                {
                    // Walek moves right at 6 units per second until its world x reaches rightSide.
                    walek.localPosition += Vector3.right * Time.deltaTime * 6f;
                    if (walek.position.x >= rightSide.position.x)
                    {
                        moveRight = false;
                    }

                    yield return null;
                }

                state = MaszynaStates.SlidingPaper;
                yield return null;
            }
            else if (state == MaszynaStates.SlidingPaper)
            {
                //Move paper up
                bool movePaperUp = true;

                // The paper rises 0.5 units at 4 units per second, about an eighth of a second.
                Vector3 newPaperPos = paper.localPosition + Vector3.up*0.5f;
                while (movePaperUp)
                {
                    paper.localPosition += Vector3.up * Time.deltaTime * 4f;
                    if (paper.localPosition.y >= newPaperPos.y)
                    {
                        movePaperUp = false;
                    }

                    yield return null;
                }

                yield return new WaitForSeconds(0.2f);

                // orthographicSize is half the view height, so the threshold lies 85% of the way
                // from the camera centre to the top edge; for example, size 5 at y 0 gives 4.25.
                // The paper's top is its transform y plus half its sprite bounds height.
                newPaperPos = cam.transform.position + Vector3.up * cam.orthographicSize * 0.85f;
                // Writes the paper's top and the camera's full top edge to the Console on every
                // line feed.
                CheckTest();

                if(paper.position.y + paper.GetComponent<SpriteRenderer>().bounds.extents.y >= newPaperPos.y)
                {
                    state = MaszynaStates.Finish;
                }
                else
                {
                    state = MaszynaStates.Writing;
                }
            }
            else if (state == MaszynaStates.Finish)
            {
                SpriteRenderer paperSP = paper.GetComponent<SpriteRenderer>();

                var col = paperSP.color;

                Vector3 walekEndPos = new Vector3(0.17f, 2.31f, 0f);
                Vector3 walekStartPos = walek.localPosition;

                // factor grows by deltaTime, so walek glides back to its start position over 1 s.
                float factor = 0f;
                while (true)
                {
                    factor += Time.deltaTime;
                    walek.localPosition = Vector3.Lerp(walekStartPos, walekEndPos, Mathf.Min(factor, 1f));

                    if (factor >= 1f)
                        break;

                    yield return null;
                }

                yield return new WaitForSeconds(0.5f);

                //hide paper
                while (paperSP.color.a > 0f)
                {
                    // The sheet fades at 1 alpha per second, about 1 s from full; PreparingPaper
                    // restores its white colour.
                    col.a -= Time.deltaTime * 1f;
                    col.a = Mathf.Clamp01(col.a);
                    paperSP.color = col;

                    yield return null;
                }

                yield return new WaitForSeconds(0.25f);

                // Loops back to feed a new sheet.
                state = MaszynaStates.PreparingPaper;
            }
            else
            {
                yield return null;
            }
        }
        #endregion Typing        
    }

    /// <summary>
    /// Presses a key for pressTime seconds. Its local y is forced to 0 and it drops by moveSize,
    /// then returns to y 0, so a pressed key rests at height 0 afterwards.
    /// </summary>
    IEnumerator Do_PressBtn(SpriteRenderer btn, float pressTime, float moveSize = 0.15f)
    {
        Vector3 pos = btn.transform.localPosition;
        pos.y = 0f;
        btn.transform.localPosition = pos + Vector3.down*moveSize;

        // Both the press and release colours take the current fade alpha, so a key pressed during
        // a fade matches the other sprites.
        btnPressCol.a = alpha;
        btn.color = btnPressCol;
        yield return new WaitForSeconds(pressTime);
        btn.color = new Color(1f, 1f, 1f, alpha);

        btn.transform.localPosition = pos;
    }

    [ContextMenu("Test")]
    void CheckTest()
    {
        Debug.Log("p: " + (paper.position.y + paper.GetComponent<SpriteRenderer>().bounds.extents.y));
        Debug.Log("c: " + (cam.transform.position + Vector3.up * cam.orthographicSize));
    }
}
