/*
 * Preview window for a book on the shelf, filled with its title, genre, average score and stars;
 * OpenReview passes the same book on to the review window.
 */
using UnityEngine;

public class UIRamkaBookPreview : UIRamkaBookshelfBase {
    public UIRamkaReview uiRamkaReview;
    public UILabel titleLabel;
    public UILabel genreLabel;
    public UIStars uiStars;
    public UILabel scoreLabel;

    protected override void Start() {
        base.Start();
    }

    public void OpenReview() {
        uiRamkaReview.FillRamka(book);
        uiRamkaReview.OpenWindow();
    }

    public override void FillRamka(BookBase book) {
        GameResources gameRes = GameManager.Instance.gameResources;

        base.FillRamka(book);

        titleLabel.text = book.bookInfo.title;
        // The localization key is the type and genre joined by an underscore. It is looked up only
        // when neither is None, and " vol. N" is appended for every novel and for sagas with more
        // than one volume.
        string genre = book.type.ToString() + "_" + book.bookInfo.genre.ToString();
        string genreText = string.Empty;
        Debug.Log(genre);
        if(book.type != BookType.None && book.bookInfo.genre != BookGenre.None) {
            genreText = Localization.Get(genre);
        }

        bool isVolume = book.bookInfo.volumes > 1;
        if(book.type == BookType.Novel || (book.type == BookType.Saga && isVolume)) {
            genreText += " vol. " + book.bookInfo.volume;
        }

        genreLabel.text = genreText;

        // Averages over plays: a score of 250 over 3 plays gives 83.33, rounded to 83, and 7 stars
        // over 3 plays give about 2.33 for the star display.
        float score = Mathf.RoundToInt((float)book.bookInfo.score / (float)book.bookInfo.gameplayCount);
        float star = (float)book.bookInfo.stars / (float)book.bookInfo.gameplayCount;
        scoreLabel.text = score.ToString();
        uiStars.FillAsProgressInstant(star, 1, 2, 3, false);
    }

}
