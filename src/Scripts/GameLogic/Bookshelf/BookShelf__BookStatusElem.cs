/*
 * Shows progress toward the next book type as a label and a progress bar, and animates a gain.
 * FillPlayAnimStatus_NEW first shows the old value through FillStatus_NEW, which stores the type
 * and values the coroutine reads, and then restarts Do_ProgressAnim_NEW. The coroutine holds while
 * waitUntilStart returns true, fills the bar, swaps the labels and calls onFinish; isWorking is
 * true while it runs.
 */
using UnityEngine;
using System.Collections;
using System;

public class BookStatusElem : MonoBehaviour {
    public UILabel curStatusLabel;
    public UILabel nextStatusLabel;
    public UILabel blockWriteLabel;
    public UIProgressBar progressBar;

    /// <summary>
    /// Both delegates are polled once per frame; the animation waits while they return true, and a
    /// null delegate means no wait.
    /// </summary>
    public Func<bool> waitUntilNewBookShow;
    public Func<bool> waitUntilStart;

    public Action onFinish;

    [NonSerialized]
    public bool isWorking = false;

    public bool showPublishMessage = false;

    int mValOnWin;
    BookInfo bookInfo, bookInfoDest;

    BookType mDestType;
    int mCurValue, mDestValue;

    void Start() {
    }

    public void Show() {
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void FillPlayAnimStatus_NEW(BookType destType, int curValue, int valOnWin, int destValue) {
        blockWriteLabel.gameObject.SetActive(false);
        if(!gameObject.activeSelf) {
            gameObject.SetActive(true);
        }

        this.mValOnWin = valOnWin;

        FillStatus_NEW(destType, curValue, destValue);

        StopCoroutine("Do_ProgressAnim_NEW");
        StartCoroutine("Do_ProgressAnim_NEW");
    }

    IEnumerator Do_ProgressAnim_NEW() {
        isWorking = true;
        GameResources gameRes = GameManager.Instance.gameResources;
        if(waitUntilStart != null) {
            while(waitUntilStart()) {
                yield return null;
            }
        }

        // The bar rises 0.5 per second toward valOnWin / destValue: with a current value of 2, a
        // target of 3 and a destination of 5, it moves from 0.4 to 0.6 in 0.4 s. A target of 0 or
        // less becomes a full bar. If the old value is already at or past the target, the bar
        // jumps straight to the target on the first frame.
        float progressOld = (float)mCurValue / (float)mDestValue; 
        float progressNew = (float)mValOnWin / (float)mDestValue;
        progressNew = progressNew <= 0 ? 1 : progressNew;
        float progressCur = progressOld;
        if(progressOld >= progressNew) {
            Debug.LogError("progressOld >= progressNew");
        }
        while(true) {
            progressCur += (Time.deltaTime * 0.5f);
            progressCur = Mathf.Min(progressCur, progressNew);
            progressBar.value = progressCur;
            if(progressCur >= (progressNew - Mathf.Epsilon)) {
                break;
            }

            yield return null;
        }

        // Reaching destValue blocks further writing behind the publish message and waits on
        // waitUntilNewBookShow before the labels show the new value.
        bool isNewBook = false;
        if(mValOnWin >= mDestValue) {
            isNewBook = true;
        }

        bool canWriteNextBook = !isNewBook;

        if(canWriteNextBook) {
            blockWriteLabel.gameObject.SetActive(false);
            nextStatusLabel.gameObject.SetActive(true);
        }
        else {
            blockWriteLabel.gameObject.SetActive(true);
            nextStatusLabel.gameObject.SetActive(false);
            blockWriteLabel.text = "Publish to continue";
        }

        if(isNewBook) {
            Debug.Log("New Book Unlocked!!");

            if(waitUntilNewBookShow != null) {
                while(waitUntilNewBookShow()) {
                yield return null;
                }
            }

            yield return new WaitForSeconds(0.1f);
            FillStatus_NEW(mDestType, mValOnWin, mDestValue);
        }
        else {
            FillStatus_NEW(mDestType, mValOnWin, mDestValue);
        }

        // Short pause so the final value is visible before onFinish runs.
        yield return new WaitForSeconds(0.25f);

        if(onFinish != null) {
            onFinish();
        }
        isWorking = false;
    }

    /// <summary>
    /// The label reads the localized type name in upper case followed by " (cur/dest)", such as "
    /// (3/5)"; the bar is set directly, with no animation.
    /// </summary>
    public void FillStatus_NEW(BookType destType, int curValue, int destValue) {
        mDestType = destType;
        mCurValue = curValue;
        mDestValue = destValue;

        string curStatusValues = Localization.Get(destType.ToString()).ToUpper() + " (" + curValue + "/" + destValue + ")";
        nextStatusLabel.text = string.Empty;
        curStatusLabel.text = curStatusValues;
        progressBar.value = (float)curValue / (float)destValue;
    }

}
