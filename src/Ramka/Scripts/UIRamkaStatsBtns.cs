/*
 * Lets the player spend a count of stars, read from uiStars, on the book's stats through
 * statButtons, and shows the remaining stars on three sliders. Initialize runs lazily from Start,
 * OpenWindow, OnClickAccept or OnClickReset, and hands this window, gameManager and gameRes to
 * each button. PlayEffectOnPick flies a pooled effect from a star slider to a button's label, and
 * once no stars remain it starts Do_Exit. Do_Exit waits for the last effect to finish and then
 * calls OnClickAccept, which writes every button's curValue into the current book's stats,
 * optionally saves, and calls onAccept.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIRamkaStatsBtns : MonoBehaviour
{
    public UI2DSprite bookIcon;
    public Sprite[] bookIcons = new Sprite[6];

    public StatsEffect effectPrefab;
    public UIStars uiStars;
    public UISlider star_1;
    public UISlider star_2;
    public UISlider star_3;
    private int curEffectIndex;

    /// <summary>
    /// -1 means the count has not been read yet. The getter fills it by writing the field directly,
    /// so only the setter moves the sliders.
    /// </summary>
    private int _starsToSpendValue = -1;
    public int starsToSpendValue
    {
        get
        {
            if (_starsToSpendValue == -1)
            {
                _starsToSpendValue = GetStarsToSpendCount();
            }
            return _starsToSpendValue;
        }
        set
        {
            if (_starsToSpendValue != value)
            {
                _starsToSpendValue = value;

                // Sliders fill from star_3 upward. For example, a value of 2 fills star_3 and
                // star_2 and empties star_1. Zero or a negative value empties all three, and
                // setting the current value again does nothing.
                if (_starsToSpendValue >= 3)
                {
                    star_3.value = star_2.value = star_1.value = 1f;
                }
                else if (_starsToSpendValue >= 2)
                {
                    star_2.value = star_3.value = 1f;
                    star_1.value = 0;
                }
                else if (_starsToSpendValue >= 1)
                {
                    star_3.value = 1f;
                    star_2.value = star_1.value = 0;
                }
                else
                {
                    star_3.value = star_2.value = star_1.value = 0f;
                }
            }
        }
    }
    public UIStatBtn[] statButtons = new UIStatBtn[] { };
    public List<StatsEffect> effects = new List<StatsEffect>();
    public float allowClicksAfterTime = -1f;
    private float openTime = -1f;

    public GameObject ramka;
    public TweenAlpha tweenBG;

    public bool saveOnAccept;
    public Action onAccept;

    private GameManager gameManager;
    private GameResources gameRes;

    private bool wasInit;
    public bool wasSaved;
    private bool wasAcceptClicked;

    void Initialize()
    {
        if (!gameManager)
        {
            gameManager = ASingleton<GameManager>.Instance;
        }
        gameRes = gameManager.gameResources;

        tweenBG.tweenFactor = 0f;
        starsToSpendValue = GetStarsToSpendCount();
        for (int i = 0; i < statButtons.Length; ++i)
        {
            statButtons[i].Initialize(this, gameManager, gameRes);
        }
        SetBookIcon();
        wasInit = true;
    }

    void Start()
    {
        if (!wasInit)
        {
            Initialize();
        }
    }

    void SetBookIcon()
    {
        // The genre is cast to int, reduced by one and clamped to the array. With six sprites,
        // genre 1 picks index 0, and anything at 7 or above, or at 0 and below, picks the nearest
        // end.
        bookIcon.sprite2D = bookIcons[Mathf.Clamp((int)gameRes.currentBookInfo.genre - 1, 0, bookIcons.Length - 1)];
    }
    [ContextMenu("OpenWindow")]
    public void OpenWindow()
    {
        // Clearing these flags lets accept and reset work again for a new session.
        wasAcceptClicked = false;
        wasSaved = false;
        openTime = Time.realtimeSinceStartup;
        gameObject.SetActive(true);
        ramka.SetActive(true);
        tweenBG.enabled = true;
        tweenBG.PlayForward();
        if (!wasInit)
        {
            Initialize();
        }
        else
        {
            // On a later open the star count is read again and each button drops its picked value.
            // On the first open, Initialize reads the count instead.
            starsToSpendValue = GetStarsToSpendCount();

            for (int i = 0; i < statButtons.Length; ++i)
            {
                statButtons[i].ResetCurValue();
            }
        }
    }
    public void HideRamka(EventDelegate.Callback onFadeFinish = null)
    {
        ramka.SetActive(false);
        // Old finish callbacks are dropped so an earlier hide's callback cannot fire here. The
        // one-shot delegate removes itself after it runs once.
        tweenBG.onFinished.Clear();
        tweenBG.enabled = true;
        if (onFadeFinish != null)
        {
            EventDelegate eventDel = new EventDelegate(onFadeFinish);
            eventDel.oneShot = true;
            tweenBG.AddOnFinished(eventDel);
        }
        tweenBG.PlayReverse();
    }

    [ContextMenu("OnAccept")]
    public void OnClickAccept()
    {


        if (!wasInit)
        {
            Initialize();
        }

        if (!AllowClick())
        {
            return;
        }

        UIStatBtn stat;

        // The flag stops the stats being written twice. It stays set after a commit, which also
        // blocks OnClickReset until OpenWindow clears it.
        if (!wasAcceptClicked)
        {
            wasAcceptClicked = true;

            // Stats are committed only when every star is spent. Otherwise the flag is cleared so
            // a later accept can try again.
            if (starsToSpendValue <= 0)
            {
                stat = null;
                for (int i = 0, iend = statButtons.Length; i < iend; ++i)
                {
                    stat = statButtons[i];
                    {
                        gameRes.SetBookStat(gameRes.currentBookInfo, stat.type, stat.curValue);
                    }
                }
                if (saveOnAccept)
                {
                    ASingleton<GameManager>.Instance.persistenceData.Save();
                    wasSaved = true;
                }
                if (onAccept != null)
                {
                    onAccept();
                }
            }
            else
            {
                wasAcceptClicked = false;
            }
        }
    }

    public void RefreshAllButtons(bool refreshLabel = true)
    {
        for (int i = 0, iend = statButtons.Length; i < iend; ++i)
        {
            statButtons[i].RefreshState(refreshLabel);
        }
    }

    public void OnClickReset()
    {
        if (wasAcceptClicked)
        {
            return;
        }

        if (!AllowClick())
        {
            return;
        }

        if (!wasInit)
        {
            Initialize();
        }

        starsToSpendValue = GetStarsToSpendCount();

        for (int i = 0, iend = statButtons.Length; i < iend; ++i)
        {
            statButtons[i].ResetCurValue();
        }
    }

    public int GetStarsToSpendCount()
    {
        return uiStars.GetFilledCount();
    }

    public void PlayEffectOnPick(UIStatBtn btn, int labelVal)
    {
        // Starting at curEffectIndex, the loop steps through the pool until it finds an idle
        // effect. After it has checked effects.Count entries, it adds a new one under effects[0]'s
        // parent. With three busy effects, it checks three, then adds a fourth at index 3. The
        // list must not be empty.
        StatsEffect effect = effects[curEffectIndex];
        int checkedEffects = 0;
        while (effect.IsPlaying())
        {
            if (checkedEffects >= effects.Count)
            {
                effect = Instantiate(effectPrefab);
                effect.transform.parent = effects[0].transform.parent;
                effect.transform.localScale = Vector3.one;
                effects.Add(effect);
                curEffectIndex = effects.Count - 1;
            }
            else
            {
                curEffectIndex = (curEffectIndex + 1) % effects.Count;
                ++checkedEffects;
            }
        }

        // The index moves past the chosen effect so the next pick starts at the following slot.
        curEffectIndex = (curEffectIndex + 1) % effects.Count;
        Vector3 startPosition = Vector3.zero;
        // The remaining count chooses the slider the flight starts from: 2 or more uses star_1, 1
        // uses star_2, and 0 uses star_3. A negative count leaves the start at the parent's
        // origin. Positions are converted into the effect parent's local space.
        if (starsToSpendValue >= 2)
        {
            startPosition = effect.transform.parent.transform.InverseTransformPoint(star_1.cachedTransform.position);
        }
        else if (starsToSpendValue >= 1)
        {
            startPosition = effect.transform.parent.transform.InverseTransformPoint(star_2.cachedTransform.position);
        }
        else if (starsToSpendValue >= 0)
        {
            startPosition = effect.transform.parent.transform.InverseTransformPoint(star_3.cachedTransform.position);
        }


        Vector3 endPosition = effect.transform.parent.transform.InverseTransformPoint(btn.labelValue.cachedTransform.position);
        // The label is drawn one depth above the button's widget so it shows over it.
        effect.label.depth = btn.GetComponent<UIWidget>().depth + 1;
        effect.Init(startPosition, endPosition, () =>
        {
            btn.labelValue.text = labelVal.ToString();
            effect.transform.localPosition = endPosition;

            if (starsToSpendValue <= 0)
            {
                // The coroutine is stopped before it is started so only one Do_Exit waits at a
                // time.
                StopCoroutine("Do_Exit");
                StartCoroutine("Do_Exit");
            }
        },
            1f, btn.curValue.ToString());
        // Do_Exit polls this effect to know when the last flight has ended.
        curEffect = effect;
    }
    StatsEffect curEffect;
    public bool AllowClick()
    {
        bool res = true;
        return res;
    }

    public void SetAllBtns(bool value)
    {
        for (int i = 0; i < statButtons.Length; i++)
        {
            if (value)
            {
                statButtons[i].EnableBtn();
            }
            else
            {
                statButtons[i].DisableBtn();
            }
        }
    }

    /// <summary>
    /// Polls once per frame until curEffect exists and is no longer playing, then commits through
    /// OnClickAccept.
    /// </summary>
    IEnumerator Do_Exit()
    {
        while (true)
        {
            if (curEffect != null && !curEffect.IsPlaying())
            {
                break;
            }

            yield return null;
        }

        OnClickAccept();
    }
}
