/*
 * Review window that builds the review text from the localization keys stored on the book. It
 * blocks closing while its reveal animation plays: AnimPlay clears canCloseWindow, and
 * OnAnimFinishEvent sets it again and turns on tap-to-continue, so HideWindow is ignored in
 * between. A background tween fades in on open and out on hide.
 */
using UnityEngine;

public class UIRamkaReview : UIRamkaBookshelfBase
{
    public Animator anim;
    public UILabel naglowekLabel;
    public UILabel textLabel;
    public TweenAlpha bgTween;
    bool canCloseWindow = true;

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Puts the background tween at factor 0 and plays it in reverse, so it rests at its starting
    /// value until OpenWindow plays it forward.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        bgTween.ResetToBeginning();
        bgTween.tweenFactor = 0;
        bgTween.PlayReverse();
        bgTween.enabled = true;
        canCloseWindow = true;
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        bgTween.gameObject.SetActive(true);
        bgTween.PlayForward();
        bgTween.enabled = true;
        canCloseWindow = true;
    }

    public override void HideWindow()
    {
        if (!canCloseWindow)
        {
            return;
        }
        base.HideWindow();
        bgTween.enabled = true;
        bgTween.PlayReverse();
        anim.enabled = false;
        BookShelf.Instance.SetTapToContinue(false, -1);
    }

    public override void FillRamka(BookBase book)
    {
        base.FillRamka(book);

        string playerName = GameManager.Instance.gameResources.playerResources.playerName;
        // The header shows the title in upper case, then the localized genre in lower case, then
        // the player name.
        naglowekLabel.text = book.bookInfo.title.ToUpper() + " - " + Localization.Get (book.bookInfo.genre.ToString ()).ToLower () + ", " + playerName;

        string beginningKey = book.bookInfo.reviewBeginning;
        string fk_1 = book.bookInfo.reviewFeatureKey_1;
        string fk_2 = book.bookInfo.reviewFeatureKey_2;
        string linkKey = book.bookInfo.reviewLinkSummaryKey;
        string lastSentenceKey = book.bookInfo.reviewSummaryKey;

        //pobieramy recenzję tekstową
        if (!string.IsNullOrEmpty (beginningKey)) {
			// The beginning sentence has its >>PlayerName<< token replaced. A null or empty key is
			// kept as is.
			beginningKey = Localization.Get (beginningKey).Replace (">>PlayerName<<", playerName);
        }
        
		if (!string.IsNullOrEmpty (fk_1)) {
			fk_1 = Localization.Get (fk_1);
		} else {
			fk_1 = "";
		}

		if (!string.IsNullOrEmpty (fk_2)) {
			fk_2 = Localization.Get (fk_2);
		} else {
			fk_2 = "";
		}

		if (!string.IsNullOrEmpty (linkKey)) {
			linkKey = Localization.Get (linkKey);
		} else {
			linkKey = "";
		}

		if (!string.IsNullOrEmpty (lastSentenceKey)) {
			lastSentenceKey = Localization.Get (lastSentenceKey);
		} else {
			lastSentenceKey = "";
		}

        string text = beginningKey;
		text += "\n   " + fk_1;
		text += " " + fk_2;
		// Layout: the beginning, then an indented line with both feature sentences, then an
		// indented line with the link and summary, or just the summary when there is no link.
		if (!string.IsNullOrEmpty (linkKey)) {
			text += "\n   " + linkKey;
			text += " " + lastSentenceKey;
		} else {
			text += "\n   " + lastSentenceKey;
		}

        textLabel.text = text;
    }

    public void AnimPlay()
    {
        anim.enabled = true;
        canCloseWindow = false;
    }

    public void OnAnimFinishEvent()
    {
        anim.enabled = false;
        canCloseWindow = true;
        BookShelf.Instance.SetTapToContinue(true, -1);
    }
}
