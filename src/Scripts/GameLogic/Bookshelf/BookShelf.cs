/*
 * Lays out books as widgets on a scrolling stack of shelves and drives the check, review and
 * continue flow of the shelf panel. Initialize runs once, lazily. It places each BookInfo from
 * gameResources.booksInfos through AddNewBookOnShelf, adds ghost books for the book in progress,
 * and pads the grid to a minimum shelf count. AddNewBookOnShelf carries layout state between calls
 * in currentWidth, shelf and prevBook, so books must be added in shelf order and each placement
 * depends on the one before. ShowCheck leads to the check window, whose closing triggers
 * ShowReview. While the panel is open, LateUpdate keeps the scroll spring and wall texture in
 * step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BookShelf : ASimpleSingleton<BookShelf> {
    public Wykrzyknik wykrzyknik;
    public GameResources gameResources;
    public BookConstructSO bookCreator;

    public GameObject panelContainer, shelfElemPrefab, bottomElem;
    public UIGrid grid;

    public GameObject shelfContainer, ramki;
    public UIScrollView scrollView;
    public UITexture wall;
    public GameObject continueGo;
    public UIButton btnClose;
    public GameObject blockClick;

    /// <summary>
    /// Cached transform of shelfContainer; LateUpdate compares its local y against prevPos to
    /// detect scrolling.
    /// </summary>
    private Transform transfShelf;
    Vector3 prevPos;
    /// <summary>
    /// Reused UV rectangle for the wall texture; only y is changed, so width and height stay 1.
    /// </summary>
    Rect uvRect = new Rect(0, 0, 1, 1);

    public List<BookInfo> booksInfos = new List<BookInfo>();
    public List<ShelfElem> shelves = new List<ShelfElem>();
    /// <summary>
    /// Shelves are padded up to this count even when books fill fewer, both in Initialize and in
    /// AddNewBookOnShelf when it repositions.
    /// </summary>
    public int MIN_SHELVES_COUNT = 2;
    ShelfElem shelf;
    ShelfElem shelfBottom;
    /// <summary>
    /// Usable shelf width in widget units; books are laid out from x = -MAX_SHELF_WIDTH / 2, so the
    /// default 1600 spans -800 to 800.
    /// </summary>
    public int MAX_SHELF_WIDTH = 1600;
    /// <summary>
    /// Gap added after each upright book; tilted books get no gap, and the neighbour corrections
    /// subtract SPACE / 2.
    /// </summary>
    public int SPACE=40;

    /// <summary>
    /// Ghost copies of the book in progress, rebuilt in Initialize; on first open the last one is
    /// the scroll target.
    /// </summary>
    public List<BookBase> ghostBooks = new List<BookBase>();

    /// <summary>
    /// Layout cursor shared across AddNewBookOnShelf calls: prevBook decides tilt direction and gap
    /// corrections, and currentWidth is the x already used on the current shelf, reset to 0 when a
    /// book wraps.
    /// </summary>
    BookInfo bookInfo;
    BookBase book;
    BookBase prevBook;
    int currentWidth;

    public UIRamkaBookPreview uiRamkaBookPreview;
    public UIRamkaGhost uiRamkaGhost;
    public UIRamkaReview uiRamkaReview;
    public UICheck uiCheck;

    public GameObject tapToContinue;
    /// <summary>
    /// wasInit lets Start, ShowBookShelf and ToggleBookShelf each trigger Initialize, whichever
    /// comes first, without running it twice.
    /// </summary>
    bool wasInit = false;
    bool isFirstOpen = true;
    GameManager gameManager;
    Transform scrollT;

    protected override void Awake() {
        base.Awake();
    }

    void Start() {
        if (!wasInit) {
            Initialize();
        }
    }

    /// <summary>
    /// Condition polled by wykrzyknik: true only while the panel is closed, a current quest exists,
    /// and that quest returns a completable book task.
    /// </summary>
    public bool ShowWykrzyknik() {
        if (IsOpen()) {
            return false;
        }

        QuestInfo quest = gameManager.questmanager.curQuest;
        if (quest == null) {
            return false;
        }
        QuestTask_Book taskBook = quest.GetBookTaskCanBeComlpeted();
        if (taskBook!=null) {
            return true;
        }

        return false;
    }

    void Initialize() {
        wasInit = true;

        // Hands the indicator a delegate, so it asks this shelf whenever it checks whether to
        // show.
        wykrzyknik.condition = ShowWykrzyknik;

        SetTapToContinue(false);
        blockClick.SetActive(false);
        transfShelf = shelfContainer.transform;
        // Starting value for LateUpdate's change check.
        prevPos = transfShelf.localPosition;
        gameManager = GameManager.Instance;
        
        // Shares the list object with gameResources, so AddNewBookOnShelf with addToList also
        // grows gameResources.booksInfos.
        booksInfos = gameResources.booksInfos;

        int space = SPACE;
        Vector3 leftPos = new Vector3(-MAX_SHELF_WIDTH * 0.5f, 0, 0);

        for(int i=0; i<booksInfos.Count; i++) {
            // These calls pass reposition false, and the grid is repositioned once after all
            // placement; a book counts as a volume when its info has more than one volume.
            AddNewBookOnShelf(booksInfos[i], false, false, false, booksInfos[i].volumes > 1);
        }

        // Ghosts describe the book in progress; all of them reuse one random cover index, so
        // volumes look alike.
        ghostBooks.Clear();
        
        BookInfo curBook = gameResources.currentBookInfo;
        bool isVolume =curBook.volumes > 1;
        // A genre of None means no book is in progress, so no ghost is placed.
        if(curBook.genre != BookGenre.None) {
            int coverIndex = bookCreator.GetRandomCoverIndex(curBook.type, isVolume);
            switch(curBook.type) {
                case BookType.ShortStory:
                case BookType.None:
                case BookType.Novella:
                ghostBooks.Add(AddNewBookOnShelf(new BookInfo(curBook,coverIndex), false, false, true, false));
                break;

                // One ghost per volume, at least one even if volumes is 0 or negative; volumes 3
                // gives ghosts for volumes 1, 2 and 3, all marked as volumes.
                case BookType.Novel:
                int volsCount = curBook.volumes;
                volsCount = Mathf.Max(1, volsCount);
                int vol = 1;
                for(int i=0; i<volsCount; i++) {
                    ghostBooks.Add(AddNewBookOnShelf(new BookInfo(curBook,coverIndex,vol), false, false, true, volsCount>1));
                    vol++;
                }
                break;

                // A saga always gets four ghost volumes, whatever curBook.volumes holds.
                case BookType.Saga:
                ghostBooks.Add(AddNewBookOnShelf(new BookInfo(curBook,coverIndex,1), false, false, true, true));
                ghostBooks.Add(AddNewBookOnShelf(new BookInfo(curBook,coverIndex,2), false, false, true, true));
                ghostBooks.Add(AddNewBookOnShelf(new BookInfo(curBook,coverIndex,3), false, false, true, true));
                ghostBooks.Add(AddNewBookOnShelf(new BookInfo(curBook,coverIndex,4), false, false, true, true));
                break;
            }
        }

        // Pads the grid with empty shelves up to MIN_SHELVES_COUNT; with the default 2 and one
        // filled shelf, one empty shelf is added.
        int shelvesCount = MIN_SHELVES_COUNT - shelves.Count;
        if(shelvesCount > 0) {
            for(int i=0; i<shelvesCount; i++) {
                shelfBottom = NGUITools.AddChild(grid.gameObject, shelfElemPrefab).GetComponent<ShelfElem>();
                shelfBottom.name = "Shelf_" + shelves.Count;
                shelves.Add(shelfBottom);
                shelfBottom.transform.localPosition += Vector3.down * shelves.Count * 10;
            }
        }


        grid.Reposition();
        // shelfBottom is the last shelf, set either by AddNewBookOnShelf or by the padding loop;
        // bottomElem sits 90 units above its y once the grid has laid out the shelves.
        bottomElem.transform.localPosition = new Vector3(0, shelfBottom.transform.localPosition.y + 90, 0);
    }

    /// <summary>
    /// Routes the continue button: without a quest it calls MenuRoomHUD.OnClickMaszyna; without a
    /// chosen genre it opens the genre window; otherwise it plays the next endless chapter.
    /// </summary>
    public void OnContinue() {
        BookInfo curBook = gameResources.currentBookInfo;
        
        if(gameManager.questmanager.curQuest == null) { // bez questa - jak maszyna: tablica z questami
            MenuRoomHUD.Instance.OnClickMaszyna();
        }
        else if(curBook.genre == BookGenre.None) {
            // After reparenting under ramki, each child widget is told its parent changed, so it
            // refreshes against its new parent.
            MenuRoomHUD.Instance.uiRamkaGenre.transform.SetParent(ramki.transform);
            UIWidget[] widgets = MenuRoomHUD.Instance.uiRamkaGenre.ramka.GetComponentsInChildren<UIWidget>();
            for(int i=0; i<widgets.Length; i++) {
                widgets[i].ParentHasChanged();
            }

            MenuRoomHUD.Instance.uiRamkaGenre.OpenWindow();
        }
        else {
            bool debug = false;
            if(debug) {
                UIRamkaConfirm confirmBox = GameManager.CreateConfirmBoxBig("Continue writing "+ Localization.Get(curBook.genre.ToString()) + "?", ramki,
                    () => { ASingleton<GameManager>.Instance.PlayNextEndlessChapter(); });
                confirmBox.SetRamka(-1, 400, -1, -1, true);
            }
            else {
                ASingleton<GameManager>.Instance.PlayNextEndlessChapter();
            }
        }
    }


    /// <summary>
    /// Blocks shelf clicks and fills the check at once, then opens it after wait seconds through
    /// Invoke, or immediately when wait is 0 or less. Invoke finds OpenCheck, OpenReview and
    /// UnblockShelf by name, so renaming them breaks the delayed calls with no compile error.
    /// </summary>
    public void ShowCheck(BookBase book, int moneyEarned, List<BookAward> awards, float wait = 2) {
        blockClick.SetActive(true);
        uiCheck.FillRamka(book, moneyEarned, awards);
        if(wait > 0) {
            Invoke("OpenCheck", wait);
        }
        else {
            OpenCheck();
        }
    }


    public void ShowReview(BookBase book, float wait = 0.5f) {
        blockClick.SetActive(true);
        uiRamkaReview.FillRamka(book);
        if(wait > 0) {
            Invoke("OpenReview", wait);
        }
        else {
            OpenReview();
        }
    }

    /// <summary>
    /// Keeps shelf clicks blocked for one more second while the review animation starts; OpenCheck
    /// instead unblocks at once.
    /// </summary>
    void OpenReview() {
        uiRamkaReview.OpenWindow();
        uiRamkaReview.AnimPlay();
        Invoke("UnblockShelf", 1f);
    }

    void OpenCheck() {
        uiCheck.OpenWindow();
        UnblockShelf();
    }

    void UnblockShelf() {
        blockClick.SetActive(false);
    }

    /// <summary>
    /// Creates one book widget and places it right of the previous one on the current shelf,
    /// wrapping to the next shelf when it would pass MAX_SHELF_WIDTH. When bookCreator makes no
    /// book it returns null, and booksInfos has already been extended if addToList is set.
    /// </summary>
    public BookBase AddNewBookOnShelf(BookInfo newBookInfo, bool reposition = true, bool addToList = false, bool isGhost = false, bool isVolume = false) {
        int space = SPACE;
        Vector3 leftPos = new Vector3(-MAX_SHELF_WIDTH * 0.5f, 0, 0);

        bookInfo = newBookInfo;

        if(addToList) {
            booksInfos.Add(newBookInfo);
        }
        
        book = bookCreator.CreateBook(bookInfo, shelfContainer, isGhost, isVolume);
        if(book == null) {
            return null;
        }
        book.bookInfo = bookInfo;

        float prevAngle = 0;
        if(prevBook != null) {
            prevAngle = prevBook.angle;
        }

        float angle = 0;
        int width = 0;
        bool isRotated = false;
        int myCurrentWidth = currentWidth;
        // Only these three types may tilt, and never ghosts or volumes; each candidate tilts when
        // rotChance beats Random.value.
        if(book.type == BookType.ShortStory || book.type == BookType.Novella || book.type == BookType.Novel) {
            if(!book.isGhost && book.rotChance > Random.value && !book.isVolume) {
                isRotated = true;

                // Tilts alternate: after a book leaning at a positive angle the next leans -10,
                // otherwise +10.
                if(prevAngle > 0) {
                    angle = -10;
                }
                else {
                    angle = 10;
                }

                // The footprint is the horizontal reach of the height tilted 10 degrees, doubled,
                // whichever way the book leans: height 380 gives 380 × sin 10° ≈ 65.99, so width
                // is (int)131.97 = 131.
                Vector3 startVec = new Vector3(0, book.height, 0);
                Quaternion quat = Quaternion.Euler(0, 0, -10);
                startVec = quat * startVec;

                Vector3 dir = new Vector3(-1, 0, 0);
                float lengthDot = Vector3.Dot(startVec, dir);
                lengthDot = lengthDot > 0 ? lengthDot : -lengthDot;

                width = (int)(lengthDot * 2);

                // Pulls a tilted book back toward its neighbour: by 20 + SPACE / 2 (40 with SPACE
                // 40) after a volume or saga, or by SPACE / 2 after an upright ordinary book. In
                // both cases the footprint also shrinks by SPACE / 2.
                if(prevBook != null) {
                    if(prevBook.isVolume || prevBook.type == BookType.Saga) {
                        myCurrentWidth = myCurrentWidth - (20 + SPACE / 2);
                        width = width - SPACE / 2;
                    }
                    else if(prevBook.type != BookType.None) {
                        if(Mathf.Abs(prevAngle) < 1) {
                            myCurrentWidth = myCurrentWidth - SPACE / 2;
                            width = width - SPACE / 2;
                        }
                    }
                }
            }
        }

        // The tilt is kept only if the book still ends within MAX_SHELF_WIDTH - 100 (1500 by
        // default); then the pulled-back cursor is committed and no gap follows the book.
        if(isRotated && (myCurrentWidth + width) <= (MAX_SHELF_WIDTH-100)) {
            currentWidth = myCurrentWidth;

            space = 0;
            book.angle = angle;
            book.width = width;
            book.GetComponent<UIWidget>().width = width;
            book.bookCover.transform.Rotate(0, 0, angle);
        }
        else {
            book.angle = 0;
            isRotated = false;
            if(prevBook != null) {
                if(Mathf.Abs(prevAngle) > 1) {
                    currentWidth -= SPACE / 2;
                }
            }
        }

        // Wrap rule: with currentWidth 1540, width 60 and space 40 the total of 1640 exceeds 1600,
        // so the book starts a new shelf at cursor 0.
        if(currentWidth + (book.width + space) > MAX_SHELF_WIDTH) {
            currentWidth = 0;
        }

        // Centre x is the left edge plus the cursor, half the width, half the gap and offsetPos; a
        // first upright book of width 60 with SPACE 40 lands at -800 + 30 + 20 = -750.
        Vector3 pos = leftPos + Vector3.right * (currentWidth + (book.width * 0.5f + space * 0.5f)) + book.offsetPos;
        // A cursor of 0 means a new shelf: the next existing shelf is reused if there is one,
        // otherwise a new ShelfElem is appended to the grid. shelfBottom then tracks the last
        // shelf.
        if(currentWidth == 0 || shelf == null) {
            int idx = shelves.IndexOf(shelf);
            if(idx < 0 || idx >= shelves.Count - 1) {
                shelf = NGUITools.AddChild(grid.gameObject, shelfElemPrefab).GetComponent<ShelfElem>();
                shelf.name = "Shelf_" + shelves.Count;
                shelves.Add(shelf);
            }
            else {
                shelf = shelves[idx + 1];
            }

            shelfBottom = shelves[shelves.Count - 1];
        }
        book.transform.SetParent(shelf.transform);
        book.transform.localPosition = pos;
        currentWidth += (book.width + space);

        shelf.books.Add(book);

        prevBook = book;

        // With reposition set, the call also pads to MIN_SHELVES_COUNT and re-lays the grid,
        // keeping bottomElem 90 above the last shelf.
        if(reposition) {
            int shelvesCount = MIN_SHELVES_COUNT - shelves.Count;
            if(shelvesCount > 0) {
                for(int i=0; i<shelvesCount; i++) {
                    shelfBottom = NGUITools.AddChild(grid.gameObject, shelfElemPrefab).GetComponent<ShelfElem>();
                    shelfBottom.name = "Shelf_" + shelves.Count;
                    shelves.Add(shelfBottom);
                    shelfBottom.transform.localPosition -= Vector3.down * shelves.Count * 10;
                }
            }

            grid.Reposition();
            bottomElem.transform.localPosition = new Vector3(0, shelfBottom.transform.localPosition.y + 90, 0);
        }

        return book;
    }

    /// <summary>
    /// Runs only while the panel is open. Once the scroll view's local y passes 200 the spring is
    /// dropped and only momentum remains; at or below 200 the spring returns. The wall's UV y
    /// follows the shelf's world y, offset by half the vertical momentum, and is rewritten only
    /// when the shelf's local y has moved.
    /// </summary>
    void LateUpdate() {
        if(!IsOpen()) {
            return;
        }
        if(scrollT == null) {
            scrollT = scrollView.transform;
        }
        if(scrollT.localPosition.y > 200) {
            if(scrollView.dragEffect != UIScrollView.DragEffect.Momentum) {
                scrollView.dragEffect = UIScrollView.DragEffect.Momentum;
            }
        }
        else {
            if(scrollView.dragEffect != UIScrollView.DragEffect.MomentumAndSpring) {
                scrollView.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
            }
        }


        if(prevPos.y != transfShelf.localPosition.y) {
            prevPos.y = transfShelf.localPosition.y;
            uvRect.y = -transfShelf.transform.position.y / 2.3f - scrollView.currentMomentum.y * 0.5f;
            wall.uvRect = uvRect;
        }
    }

    /// <summary>
    /// Opens the panel, re-lays the grid, places bottomElem, and moves continueGo onto it in world
    /// space. If MenuRoomManager reports the menu busy, it returns without opening, though
    /// initialization still happens. Only the first opening scrolls to the last ghost book, at
    /// speed 2.
    /// </summary>
    public void ShowBookShelf() {
        if(!wasInit) {
            Initialize();
        }

        if(MenuRoomManager.Instance.IsMenuBusy()) {
            return;
        }

		panelContainer.SetActive(true);
        grid.Reposition();
        bottomElem.transform.localPosition = new Vector3(0, shelfBottom.transform.localPosition.y + 90, 0);
        continueGo.transform.position = bottomElem.transform.position;

        if(isFirstOpen) {
            isFirstOpen = false;
            if(ghostBooks.Count > 0) {
                CenterMapOnPoint(ghostBooks[ghostBooks.Count-1].transform.position, false, 2);
            }
        }
    }


    static System.Action jw;
    /// <summary>
    /// Closes the panel and asks the HUD to refresh its resource display, passing false.
    /// </summary>
    public void HideBookShelf() {
		panelContainer.SetActive(false);
		MenuRoomHUD.Instance.RefreshResourcesState (false);
    }

    /// <summary>
    /// Scrolls vertically so worldPos sits at the scroll view's origin, keeping x. It jumps to the
    /// target and clamps it with RestrictWithinBounds; unless instant is set, it then moves back
    /// and springs to that clamped target at the given speed, so the spring ends inside the content
    /// bounds.
    /// </summary>
    void CenterMapOnPoint(Vector3 worldPos, bool instant = false, float speed = 8) {
        scrollView.DisableSpring();
        Vector3 cp = scrollView.transform.InverseTransformPoint(worldPos) * -1;
        Vector3 co = scrollView.transform.localPosition;
        cp.x = co.x;
        scrollView.MoveRelative(cp - co);
        scrollView.RestrictWithinBounds(true);
        if(!instant) {
            Vector3 trg = scrollView.transform.localPosition;
            scrollView.MoveRelative(co - trg);
            SpringPanel.Begin(scrollView.gameObject, trg, speed);
        }
    }


    /// <summary>
    /// Same gate and layout as ShowBookShelf, but flips the panel; the layout and first-open scroll
    /// run only when this call leaves the panel open.
    /// </summary>
    public void ToggleBookShelf() {
		if(!wasInit) {
            Initialize();
        }

        if(MenuRoomManager.Instance.IsMenuBusy()) {
            return;
        }

        panelContainer.SetActive(!panelContainer.activeSelf);
        if(panelContainer.activeSelf) {
            grid.Reposition();
            bottomElem.transform.localPosition = new Vector3(0, shelfBottom.transform.localPosition.y + 90, 0);
            continueGo.transform.position = bottomElem.transform.position;

            if(isFirstOpen) {
                isFirstOpen = false;
                if(ghostBooks.Count > 0) {
                    CenterMapOnPoint(ghostBooks[ghostBooks.Count - 1].transform.position, false, 2);
                }
            }
        }
    }

    public bool IsOpen() {
        return panelContainer.activeSelf;
    }

    /// <summary>
    /// Shows or hides the tap hint, either now or after waitTime seconds. Any pending delayed
    /// change is stopped first, so the latest call wins; StopCoroutine by name reaches it because
    /// it is also started by name. Showing restarts the alpha tween from its beginning.
    /// </summary>
    public void SetTapToContinue(bool value, float waitTime = -1) {
        if(waitTime > 0) {
            StopCoroutine("Do_TapToContinue");
            object[] objs = new object[]{ value, waitTime};
            StartCoroutine("Do_TapToContinue", objs);
        }
        else {
            StopCoroutine("Do_TapToContinue");
            TweenAlpha ta = tapToContinue.GetComponent<TweenAlpha>();
            if(value) {
                ta.ResetToBeginning();
                ta.PlayForward();
                tapToContinue.SetActive(true);
            }
            else {
                tapToContinue.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Unpacks value and waitTime from the array StartCoroutine passed as its single argument,
    /// waits, then applies the same show or hide as the immediate path.
    /// </summary>
    IEnumerator Do_TapToContinue(object[] parameters) {
        bool value = (bool)parameters[0];
        float waitTime = (float)parameters[1];
        yield return new WaitForSeconds(waitTime);

        TweenAlpha ta = tapToContinue.GetComponent<TweenAlpha>();
        if(value) {
            ta.ResetToBeginning();
            ta.PlayForward();
            tapToContinue.SetActive(true);
        }
        else {
            tapToContinue.SetActive(false);
        }
    }

}
