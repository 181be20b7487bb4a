/*
 * Mode intro window that shows the story or the endless text and, on accept in story mode, loads
 * the first story level.
 */
using UnityEngine;

public class UIRamkaBeginMode : MonoBehaviour
{
    public UILabel labelStory;
    public UILabel labelEndless;

    public TweenAlpha tweenAlpha;
    public GameObject ramka;

    bool isStory;

    /// <summary>
    /// Resets the tween to its start and plays it in reverse so the window starts hidden.
    /// </summary>
    void Start()
    {
        this.tweenAlpha.ResetToBeginning();
        this.tweenAlpha.tweenFactor = 0;
        this.tweenAlpha.PlayReverse();
        tweenAlpha.enabled = true;
    }

    /// <summary>
    /// Both labels are hidden first, then only the one for the requested mode is shown.
    /// </summary>
    public void OpenWindow(bool isStory)
    {        
        ramka.SetActive(true);
        this.isStory = isStory;
        labelStory.gameObject.SetActive(false);
        labelEndless.gameObject.SetActive(false);

        if (isStory)
        {
            labelStory.gameObject.SetActive(true);
        }
        else
        {
            labelEndless.gameObject.SetActive(true);
        }

        tweenAlpha.PlayForward();
        tweenAlpha.enabled = true;
    }

    /// <summary>
    /// Fades out without deactivating ramka and leaves isStory as it is.
    /// </summary>
    public void HideWindow()
    {
        tweenAlpha.enabled = true;
        tweenAlpha.PlayReverse();
        MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
    }

    /// <summary>
    /// Uses the mode stored by the last OpenWindow call.
    /// </summary>
    public void OnClickAccept()
    {
        if (isStory)
        {
            ASingleton<GameManager>.Instance.LoadLevel("Pages_1_2", true, -1f);            
        }
        else
        {

        }
    }
}
