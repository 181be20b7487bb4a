/*
 * Shows the gem-power hint over the board as arrow sprites or an owl. SetPower maps a power to one
 * of the Show methods. Each Show method sets the active state of all five objects itself, so
 * nothing from an earlier call stays visible. The arrow methods restart the shared arrow clip from
 * its first frame, while ShowOwl restarts the owl clip instead. The current power is cached so
 * that repeated calls do nothing.
 */
using UnityEngine;

public class ArrowsIndicator : ASimpleSingleton<ArrowsIndicator>
{

    public GameObject upArrow;
    public GameObject rightArrow;
    public GameObject downArrow;
    public GameObject leftArrow;
    public GameObject owl;

    public Animator[] arrowsAnims;
    public Animator owlAnim;

    /// <summary>
    /// Last power passed to SetPower. It starts at NONE, so a first unforced SetPower(NONE) returns
    /// without hiding anything.
    /// </summary>
    GemRenderer.POWER currentPower = GemRenderer.POWER.NONE;

    protected override void Awake()
    {
        base.Awake();
    }

    [ContextMenu("ShowHorizontal")]
    public void ShowHorizontal()
    {
        upArrow.SetActive(false);
        downArrow.SetActive(false);
        rightArrow.SetActive(true);
        leftArrow.SetActive(true);
        owl.SetActive(false);
        foreach (Animator item in arrowsAnims)
        {
            item.Play("ArrowIndicatorAnim", 0, 0);
        }
    }

    [ContextMenu("ShowVertical")]
    public void ShowVertical()
    {
        foreach (Animator item in arrowsAnims)
        {
            item.Play("ArrowIndicatorAnim", 0, 0);
        }
        upArrow.SetActive(true);
        downArrow.SetActive(true);
        rightArrow.SetActive(false);
        leftArrow.SetActive(false);
        owl.SetActive(false);
    }

    [ContextMenu("ShowCross")]
    public void ShowCross()
    {
        foreach (Animator item in arrowsAnims)
        {
            item.Play("ArrowIndicatorAnim", 0, 0);
        }
        upArrow.SetActive(true);
        downArrow.SetActive(true);
        rightArrow.SetActive(true);
        leftArrow.SetActive(true);
        owl.SetActive(false);
    }

    [ContextMenu("ShowOwl")]
    public void ShowOwl()
    {
        upArrow.SetActive(false);
        downArrow.SetActive(false);
        rightArrow.SetActive(false);
        leftArrow.SetActive(false);
        owlAnim.Play("Anim_Owl", 0, 0);
        owl.SetActive(true);
    }

    [ContextMenu("HideAll")]
    public void HideAll()
    {
        upArrow.SetActive(false);
        downArrow.SetActive(false);
        rightArrow.SetActive(false);
        leftArrow.SetActive(false);
        owl.SetActive(false);
    }

    /// <summary>
    /// Returns early when the power is unchanged, so calling this every frame does not restart the
    /// animations. forceSet bypasses the check: SetPower(VERTICAL, true) replays the vertical
    /// arrows even when they are already shown. Any power not listed, NONE included, hides
    /// everything.
    /// </summary>
    public void SetPower(GemRenderer.POWER powerType, bool forceSet = false)
    {
        if (currentPower == powerType && forceSet == false)
        {
            return;
        }
        currentPower = powerType;
        switch (powerType)
        {
            case GemRenderer.POWER.VERTICAL:
                ShowVertical();
                break;
            case GemRenderer.POWER.HORIZONTAL:
                ShowHorizontal();
                break;
            case GemRenderer.POWER.HOR_VER:
                ShowCross();
                break;
            case GemRenderer.POWER.COLORFUL:
                ShowOwl();
                break;
            default:
                HideAll();
                break;
        }
    }
}
