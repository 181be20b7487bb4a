/*
 * Button for one book stat that spends points from its owning UIRamkaStatsBtns. Initialize must
 * run before clicks count; it stores the owner and resources and loads curValue from the current
 * book's stat. Each accepted click takes one point from owner.starsToSpendValue, adds one to
 * curValue, shows the picked sprites and a +1 animation, and disables all buttons once the points
 * run out. ResetCurValue reloads the stat and clears the clicked state.
 */
using UnityEngine;

public class UIStatBtn : MonoBehaviour
{
    public BookStatsType type;

    public Animator oneEffectAnim;

    public UIButton button;
    public UILabel labelValue;

    public Sprite SP_Picked_Normal;
    public Sprite SP_Picked_Pressed;

    public Sprite SP_Unpicked_Normal;
    public Sprite SP_Unpicked_Pressed;

    UIRamkaStatsBtns owner;

    GameManager gameManager;
    GameResources gameRes;

    bool wasInit = false;
    bool wasClicked = false;

    /// <summary>
    /// Holds -1 until Initialize reads the book stat; NonSerialized keeps Unity from saving it.
    /// </summary>
    [System.NonSerialized]
    public int curValue = -1;

    public void Initialize(UIRamkaStatsBtns owner, GameManager gameMgr, GameResources gameRes)
    {
        wasInit = true;
        wasClicked = false;
        this.owner = owner;
        this.gameManager = gameMgr;
        this.gameRes = gameRes;
        curValue = GetCurBookStateValue();
        oneEffectAnim.gameObject.SetActive(false);
        RefreshState();
    }

    /// <summary>
    /// Editor context-menu helper that assigns the unpicked sprites to every button state.
    /// </summary>
    [ContextMenu("Set btn")]
    void SetBtn()
    {
        button.normalSprite2D = SP_Unpicked_Normal;
        button.disabledSprite2D = SP_Unpicked_Normal;
        button.pressedSprite2D = SP_Unpicked_Pressed;
        button.hoverSprite2D = SP_Unpicked_Pressed;
    }

    public void SetPickedState()
    {
        if (button.normalSprite2D != SP_Picked_Normal)
        {
            button.normalSprite2D = SP_Picked_Normal;
            button.disabledSprite2D = SP_Picked_Normal;
            button.pressedSprite2D = SP_Picked_Pressed;
            button.hoverSprite2D = SP_Picked_Pressed;
            // Passing true reapplies the current state at once, so the new sprite shows without
            // waiting for a state change.
            button.SetState(button.state, true);
        }
    }

    public void SetUnpickedState()
    {
        if (button.normalSprite2D != SP_Unpicked_Normal || button.pressedSprite2D != SP_Unpicked_Pressed)
        {
            button.normalSprite2D = SP_Unpicked_Normal;
            button.disabledSprite2D = SP_Unpicked_Normal;
            button.pressedSprite2D = SP_Unpicked_Pressed;
            button.hoverSprite2D = SP_Unpicked_Pressed;
            button.SetState(button.state, true);
        }
    }

    public void RefreshState(bool refreshLabel = true)
    {
        // A button looks picked only after a click and with a positive value; a stored value
        // alone, before any click, still shows as unpicked.
        if (curValue > 0 && wasClicked)
        {
            SetPickedState();
        }
        else
        {
            SetUnpickedState();
        }
        if (refreshLabel)
        {
            labelValue.text = curValue.ToString();
        }
    }

    public void DisableBtn()
    {
        if (button.isEnabled)
        {
            Helpers.DisableButton(button);
        }
    }

    public void EnableBtn()
    {
        if (!button.isEnabled)
        {
            Helpers.EnableButton(button);
        }
    }

    public void ResetCurValue()
    {
        curValue = GetCurBookStateValue();
        wasClicked = false;
        oneEffectAnim.gameObject.SetActive(false);
        RefreshState();
    }

    int GetCurBookStateValue()
    {
        return gameRes.GetBookStat(gameRes.currentBookInfo, type);
    }

    /// <summary>
    /// Reached by name through Unity messaging, as NGUI delivers clicks. Clicks are ignored before
    /// Initialize or when the owner refuses them.
    /// </summary>
    private void OnClick()
    {
        if (!wasInit)
        {
            return;
        }

        if (!owner.AllowClick())
        {
            return;
        }

        // Example: with 2 points and curValue 5, two clicks give 6 and then 7 and leave 0 points,
        // which disables all buttons.
        if (owner.starsToSpendValue > 0)
        {
            owner.starsToSpendValue--;
            curValue++;
            owner.PlayEffectOnPick(this, curValue);
            wasClicked = true;
            SetPickedState();
            PlayAddOneEffectAnim();

            if (owner.starsToSpendValue <= 0)
            {
                owner.SetAllBtns(false);
            }
        }
    }

    public void PlayAddOneEffectAnim()
    {
        oneEffectAnim.Play(0);
        oneEffectAnim.enabled = true;
        oneEffectAnim.gameObject.SetActive(true);
    }

    public void RefreshLabel()
    {
        labelValue.text = curValue.ToString();
    }
}
