/*
 * Fills and drives the window for an unfinished (ghost) book. FillRamka shows the average score
 * and stars across the book's gameplays and the progress toward the current quest's book task, and
 * enables Publish or Continue depending on the quest state. Publishing asks for a title.
 * AcceptPublish then turns each ghost book on the shelves into a published book and gives each one
 * the same review. It also pays money and prestige, may level the player up, grants awards,
 * updates started quests, raises the book-released event and saves. Continue loads the first
 * unfinished gameplay of the quest.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRamkaGhost : UIRamkaBookshelfBase
{
    public UIStars uiStars;
    public UILabel scoreLabel;
	public UILabel curBookLabel;
	public UILabel nextBookLabel;
    public UILabel blockWriteLabel;
    public UIProgressBar progressBar;
    public UIButton btnPublish;
	public UIButton btnContinue;
    public UIButton btnClose;
    public GameObject bgBlack;
    /// <summary>
    /// Set on the first Continue click and not cleared here, so later clicks on this window are
    /// ignored instead of loading the gameplay twice.
    /// </summary>
    bool wasContinueClicked = false;

    protected override void Start()
    {
        base.Start();
    }

    public override void FillRamka(BookBase book)
    {
        GameResources resources = GameManager.Instance.gameResources;
        QuestInfo curQuest = GameManager.Instance.questmanager.curQuest;
        QuestTask_Book bookTaskCompleted = null;
        QuestTask_Book bookTaskToFill = null;
        BookType typeTaskCompleted = BookType.None;

        base.FillRamka(book);

		// Publishing is only possible for a book with a type while the current quest has a book
		// task ready to complete.
		if (book.bookInfo.type != BookType.None && curQuest != null && curQuest.GetBookTaskCanBeComlpeted() != null) {
            Helpers.EnableButton(btnPublish);
		} else {
            Helpers.DisableButton(btnPublish, true, true);
		}

		bool showCurProgress = false;
        //liczba gameplayów wypełnonych w tej książce (ghost)
        int progress = book.bookInfo.gameplayCount;
        // This maximum is kept when no quest book task is found, for example when there is no
        // current quest.
        int progressMax = 1000;

		if (curQuest != null) {
            //sprawdzamy czy możemy zakończyć zadanie książki
			bookTaskToFill = curQuest.GetBookTaskCanBeComlpeted ();
			// A task that can be completed takes priority and hides the building progress.
			// Otherwise, progress shows only while the quest is unfinished. It is measured against
			// the first task with open gameplays or, if there is none, the last task, which
			// requires bookTasks to be non-empty.
			if(bookTaskToFill != null){
				bookTaskCompleted = bookTaskToFill;
				showCurProgress = false;
			} else {
                //jeżeli quest nie jest ukończony, pokazujemy budującą się książkę
                if (curQuest.IsCompleted() == false)
                {
					showCurProgress = true;
				}
                //bierzemy pierwsze niewypełnione zadanie, a jeżeli go nie ma - ostatnie
                bookTaskCompleted = curQuest.GetFirstBookTaskNotCompletedGameplays();
                if (bookTaskCompleted == null) {
                    bookTaskCompleted = curQuest.bookTasks[curQuest.bookTasks.Count - 1];
                }
			}
		}

		if (bookTaskCompleted != null) {
            //ustalamy maksimum progressBar - czyli ilość gameplayów w QuestTask_Book
            progressMax = bookTaskCompleted.gameplays.Count;
            //ustalamy typ książki wymaganej przez zadanie
            typeTaskCompleted = bookTaskCompleted.goalBook;
        }

        //obliczamy score i gwiazdki w ghoscie
        float score = Mathf.RoundToInt((float) book.bookInfo.score / ((float) book.bookInfo.gameplayCount ));
		float stars = (float)book.bookInfo.stars / (float)book.bookInfo.gameplayCount;
        //wpisujemy score  w GhostBook
		scoreLabel.text = score.ToString();
        //wstawiamy gwiazdki w GhostBook
        uiStars.FillAsProgressInstant(stars, 1, 2, 3);
		curBookLabel.text = string.Empty;            
        blockWriteLabel.gameObject.SetActive (false);
        //nie pokazujemy informacji na temat następnego zadania
        nextBookLabel.gameObject.SetActive(false);
		// Both branches write the same text: the localized task type followed by progress such as
		// (2/5). Only the Continue button differs.
		if (showCurProgress) {
            //wstawiamy nazwę typu książki i progress w niej
			string str = Localization.Get(typeTaskCompleted.ToString()).ToUpper() + " (" + progress.ToString() + "/" + progressMax.ToString() + ")"; 
			curBookLabel.text = str;
            //odblokujemy przycisk kontynowania GAMEPLAYU
			Helpers.EnableButton(btnContinue);

		} else {
            string str = Localization.Get(typeTaskCompleted.ToString()).ToUpper() + " (" + progress.ToString() + "/" + progressMax.ToString() + ")";
            curBookLabel.text = str;
            Helpers.DisableButton(btnContinue, true, true);
		}
        //nadajemy relatywny progress dla questu
		progressBar.value = (float)progress / (float)progressMax;

    }

    public void OnPublishWork()
    {

        // Random.Range with int bounds excludes 3, so one of three localized title keys per genre
        // is offered. Any other genre keeps the literal text.
        string rndSTR = "Random Title";
        switch (book.bookInfo.genre)
        {
            case BookGenre.Adventure:
                rndSTR = Localization.Get("TitleAdv_" + Random.Range(0, 3).ToString());
                break;
            case BookGenre.Mystery:
                rndSTR = Localization.Get("TitleMys_" + Random.Range(0, 3).ToString());
                break;
            case BookGenre.Horror:
                rndSTR = Localization.Get("TitleHor_" + Random.Range(0, 3).ToString());
                break;
            case BookGenre.Drama:
                rndSTR = Localization.Get("TitleDra_" + Random.Range(0, 3).ToString());
                break;
            case BookGenre.Romantic:
                rndSTR = Localization.Get("TitleRom_" + Random.Range(0, 3).ToString());
                break;
            case BookGenre.ScienceFiction:
                rndSTR = Localization.Get("TitleSci_" + Random.Range(0, 3).ToString());
                break;
        }
		UIRamkaTitleBook titleRamka = null;
        // The confirm callback copies the typed title into the current book info before calling
        // AcceptPublish, which reads it from there. The callback reads titleRamka, which is only
        // set once CreateTitleBookBox returns.
        titleRamka = GameManager.CreateTitleBookBox(rndSTR, ramka, () =>
        {
			BookShelf.Instance.gameResources.currentBookInfo.title = titleRamka.input.label.text;
            AcceptPublish();
			titleRamka.HideWindow();
        },null,null,100);

    }

    void AcceptPublish()
    {
        List<ShelfElem> regaly = BookShelf.Instance.shelves;
        List<BookBase> ghostBooks = BookShelf.Instance.ghostBooks;
        List<BookInfo> infos = new List<BookInfo>();
        ShelfElem curShelf = null;
        BookBase bookGhost = null;
        GameResources resources = GameManager.Instance.gameResources;
        string title = BookShelf.Instance.gameResources.currentBookInfo.title;

        //zamieniamy książki ghost na wydane i nadajemy im tytuł
        for (int i = regaly.Count - 1; i >= 0; i--)
        {
            if (ghostBooks.Count <= 0)
            {
                break;
            }
            curShelf = regaly[i];
            for (int j = ghostBooks.Count - 1; j >= 0; j--)
            {
                bookGhost = ghostBooks[j];
                if (curShelf.books.Contains(bookGhost))
                {
                    bookGhost.isGhost = false;
                    bookGhost.bookCover.SetActive(true);
                    bookGhost.bookInfo.title = title;
                    bookGhost.title.text = title;
                    Animator anim = bookGhost.ghost.GetComponent<Animator>();
                    anim.SetTrigger("Fade");
                    //nowo zapełninone książki dodajemy do lisy infos
                    infos.Add(bookGhost.bookInfo);
                    ghostBooks.RemoveAt(j);
                }
            }
        }
        // Review keys are chosen once from the current book info, passing gameplayCount * 3
        // alongside the stars. They are then copied into every book published here.
        string rBS = resources.reviewLogic.GetBeginningKey();
        string[] r = resources.reviewLogic.GetSentencesLogic(resources.currentBookInfo.genre, resources.currentBookInfo.bookStatsValues, resources.currentBookInfo.stars, resources.currentBookInfo.gameplayCount, resources.currentBookInfo.gameplayCount * 3);
		string rFK1 = r [0];
		string rFK2 = r [1];
		string rLSK = r [2];
		string rSK = r [3];

        //review - recenzja ustalamy parametry recenzji informującej z jakich komentarzy składa się recenzja w oknie review 
        for (int k = infos.Count - 1; k >= 0; k--)
        {
            infos[k].reviewBeginning = rBS;
            infos[k].reviewFeatureKey_1 = rFK1;
            infos[k].reviewFeatureKey_2 = rFK2;
            infos[k].reviewLinkSummaryKey = rLSK;
            infos[k].reviewSummaryKey = rSK;
            infos[k].bookStatsValues = resources.currentBookInfo.bookStatsValues;
            infos[k].id = resources.currentBookInfo.id;
            BookShelf.Instance.gameResources.booksInfos.Add(infos[k]);
        }

        HideWindow();
        tweenAlpha.tweenFactor = 0;
        // The reset comes after the title, genre, stats and id have been read from the current
        // book info above.
        resources.ResetCurrentBookInfo();

        int oldLevel = resources.playerResources.level;

        // bookGhost is the last ghost book the loops looked at, so its type and volumes decide the
        // money and prestige.
        int moneyToAdd = resources.GetMoneyOnPublish(bookGhost.bookInfo.type, bookGhost.bookInfo.volumes);
        int volumes = bookGhost.bookInfo.volumes;
        int pp = resources.GetBookPP(bookGhost.bookInfo.type, volumes);

        resources.AddMinusPrestige(pp);
        int newLevel = resources.CheckLevel(resources.playerResources.prestigePoints);
        // Each level gained adds IP_Per_Level to the inspiration cap and refills inspiration. For
        // example, going from level 2 to level 4 with 5 per level raises the cap by 10.
        if (newLevel > oldLevel)
        {
            resources.playerResources.MAX_INSPIRATION_POINTS += (newLevel - oldLevel) * resources.IP_Per_Level;
            resources.playerResources.inspirationPoints = resources.playerResources.MAX_INSPIRATION_POINTS;
            resources.playerResources.level = newLevel;
        }
        Debug.Log(bookGhost.bookInfo.type + " moneyToAdd " + moneyToAdd + " PP: " + pp);
        resources.AddMinusMoney(moneyToAdd);

        // Short stories and novellas draw rarity 1 awards; other types draw rarity 2. Three or
        // more filled stars use pool 2, two use pool 1, and fewer pass a null pool to
        // PickBookAwards.
        int rarity = 0;
        int ratingLevel = uiStars.GetFilledCount();
        BookAwardsPool pool = null;
        if (bookGhost.bookInfo.type == BookType.ShortStory || bookGhost.bookInfo.type == BookType.Novella)
        {
            rarity = 1;
        }
        else
        {
            rarity = 2;
        }
        if (ratingLevel >= 3)
        {
            pool = resources.bookAwardsPool_2;
        }
        else if (ratingLevel >= 2)
        {
            pool = resources.bookAwardsPool_1;
        }
        List<BookAward> bookAwards = resources.PickBookAwards(pool, rarity);
        if (bookAwards != null)
        {
            for (int i = 0; i < bookAwards.Count; i++)
            {
                resources.AddBookAward(bookAwards[i]);
            }
        }
        BookShelf.Instance.ShowCheck(book, moneyToAdd, bookAwards, 1);

        // Quests are checked against a new BookInfo carrying the published volume count, not
        // against the ghost's own info object.
        BookInfo checkQuestBookInfo = new BookInfo(bookGhost.bookInfo);
        checkQuestBookInfo.volumes = volumes;
        List<QuestInfo> questsToClaim = GameManager.Instance.questmanager.GetStartedNotClaimedQuests();

        for (int i = 0; i < questsToClaim.Count; i++) {
            questsToClaim[i].UpdateCurrentBookTasks (checkQuestBookInfo);
        }

        EventManager.Trigger_OnGameplayEvent_BookReleased (GameManager.Instance, checkQuestBookInfo);
        //zpaisujemy dane
        GameManager.Instance.persistenceData.Save();
    }

    public void OnContinue()
    {
        if (!wasContinueClicked)
        {
            wasContinueClicked = true;

            QuestInfo curQuest = GameManager.Instance.questmanager.curQuest;
            if (curQuest != null)
            {
                //szukamy pierwszego QuestTask_Book, który nie jest wypełniony i ładujemy jego pierwszy nieukończony gameplay
                QuestTask_Book bookTask = curQuest.GetFirstBookTaskNotCompletedGameplays();
                if (bookTask != null)
                {
                    GameManager.Instance.LoadGameplay(bookTask.GetFirstNotComplete(), true);
                }else
                {
                    //quest is done
                }
            }
        }
    }
}
