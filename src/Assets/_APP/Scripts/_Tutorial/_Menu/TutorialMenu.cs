/*
 * Runs the menu-room tutorial as three states registered with the base class: PlayerName,
 * StartEndless and Meble. Each state's validity check reads tutorial flags from gameRes. Its
 * coroutines lock HUD controls, show confirm boxes, and then wait, either on boolean fields set by
 * button callbacks or on UI state polled every frame. PlayerName and Meble set their tutorial flag
 * and save at the end of Update. The StartEndless flag is set only inside its validity check. The
 * three helper coroutines at the bottom build a big confirm box with an optional mask and click
 * blocker; they differ in how they close.
 */
using UnityEngine;
using System.Collections;

public class TutorialMenu : TutorialBase  
{
    #region Variables
    TutorialState State_PlayerName;
    TutorialState State_StartEndless;
    TutorialState State_Meble;

    MenuRoomManager menuRoomManager;
    MenuRoomHUD menuRoomHUD;
    
    private int EmptyState;
    #endregion // Variables

    #region Func
    protected override void Initialize()
    {
        base.Initialize();

        menuRoomManager = MenuRoomManager.Instance;
        menuRoomHUD = MenuRoomHUD.Instance;

        // Hash of the Animator state "Empty". PlayerName_Update compares it with shortNameHash to
        // tell when the animation has returned to rest.
        EmptyState = Animator.StringToHash("Empty");

        // Each state gets an index, its own name, a second name that chains the three in order
        // (empty for Meble), a validity check, and enter, update and exit coroutines.
        State_PlayerName = new TutorialState(0, "PlayerName", "StartEndless", PlayerName_IsValid, PlayerName_Enter, PlayerName_Update, PlayerName_Exit);
        State_StartEndless = new TutorialState(1, "StartEndless", "Meble", StartEndless_IsValid, StartEndless_Enter, StartEndless_Update, StartEndless_Exit);
        State_Meble = new TutorialState(2, "Meble", string.Empty, Meble_IsValid, Meble_Enter, Meble_Update, Meble_Exit);

        AddState(State_PlayerName);
        AddState(State_StartEndless);
        AddState(State_Meble);
    }


    #region PlayerName

    private bool PlayerName_IsValid()
    {
        // Valid only until the PlayerName flag is stored, so the step repeats on every run until
        // PlayerName_Update saves it.
        return gameRes.GetTutorial(TutorialType.PlayerName) == false;
    }

    /// <summary>
    /// Set by either of the two live callbacks of the welcome box. PlayerName_Update waits on it.
    /// Enter clears it so that re-entering waits again.
    /// </summary>
    private bool wasAnimBiorko = false;
    IEnumerator PlayerName_Enter()
    {
        menuRoomManager.animBiorko.enabled = true;
        menuRoomManager.animBiorko.Play("Anim_Biorko_Prepare");
        wasAnimBiorko = false;

        // Moves the overlay panel down 1300 local units for this state. PlayerName_Exit puts it
        // back at 0.
        menuRoomHUD.overlayPanel_1.transform.localPosition = new Vector3(0, -1300.0f, 0);

        // Locks the menu: both mode buttons are disabled and hidden, the top HUD is hidden, every
        // room item button is disabled and both glows are off. StartEndless_Enter repeats the same
        // lockdown.
        Helpers.DisableButton(menuRoomHUD.storyModeBtn, false, false);
        Helpers.DisableButton(menuRoomHUD.endlessModeBtn, false, false);
        menuRoomHUD.endlessModeBtn.gameObject.SetActive(false);
        menuRoomHUD.storyModeBtn.gameObject.SetActive(false);
        menuRoomHUD.SetAllTopHudElements(false);
        for (int i = 0; i < menuRoomManager.menuRoomItems.Length; i++)
        {
            MenuRoomItem roomItem = menuRoomManager.menuRoomItems[i];
            Helpers.DisableButton(roomItem.gameObject, false, false);
        }
        menuRoomHUD.SetGlowEndlessBtn(false);
        menuRoomHUD.SetGlowStoryBtn(false);

        yield return null;
    }

    IEnumerator PlayerName_Update()
    {
        yield return new WaitForSeconds(2.0f);
        menuRoomHUD.uiRamkaPlayerName.OpenWindow();
        // The accept callback opens the welcome box. Its first two callbacks both play Anim_Biorko
        // and raise wasAnimBiorko, and the third does nothing, so either button continues the
        // step.
        menuRoomHUD.uiRamkaPlayerName.onAcceptName = () =>
        {
            UIRamkaConfirm confirmBox = GameManager.CreateConfirmBoxBig("Welcome " + playerRes.playerName + ".\nHere is your new office.", menuRoomHUD.overlayPanel_1.gameObject, () =>
            {
                menuRoomManager.animBiorko.Play("Anim_Biorko");
                wasAnimBiorko = true;
            }, () =>
            {
                menuRoomManager.animBiorko.Play("Anim_Biorko");
                wasAnimBiorko = true;
            }, () =>
            {
            }, 100,
            fontSize: fontSize_1, setMaskTime: 0.5f);
            confirmBox.SetRamka(680, 385);
        };

        while(wasAnimBiorko == false)
        {
            yield return null;
        }

        // The short wait gives the Play call time to take effect before the Animator state is
        // polled.
        yield return new WaitForSeconds(0.1f);

        AnimatorStateInfo animState = menuRoomManager.animBiorko.GetCurrentAnimatorStateInfo(0);
        // Loops until layer 0 is in the Empty state and not mid-transition, which means
        // Anim_Biorko has run to its end.
        while(animState.shortNameHash != EmptyState || menuRoomManager.animBiorko.IsInTransition(0))
        {
            animState = menuRoomManager.animBiorko.GetCurrentAnimatorStateInfo(0);
            yield return null;
        }

        // The flag is stored only after the animation ends. Leaving earlier makes PlayerName valid
        // again on the next run.
        gameRes.SetTutorial(TutorialType.PlayerName, true);
        GameManager.Instance.persistenceData.Save();
    }

    IEnumerator PlayerName_Exit()
    {
        menuRoomHUD.overlayPanel_1.transform.localPosition = new Vector3(0, 0.0f, 0);

        yield return null;
    }

    #endregion // PlayerName

    #region StartEndless

    /// <summary>
    /// Example: with chapters 1 and 2 done, chapter 3 not done and a ShortStory book, the check
    /// returns true. Once all three are done on a ShortStory, it stores the StartEndless flag and
    /// returns false.
    /// </summary>
    private bool StartEndless_IsValid()
    {
        Debug.Log("StartEndless_IsValid");

        // Tutorial event completed
        if (gameRes.GetTutorial(TutorialType.StartEndless) == false)
        {
            if (gameRes.GetTutorial(TutorialType.Chapter_1) && gameRes.GetTutorial(TutorialType.Chapter_2) && gameRes.GetTutorial(TutorialType.Chapter_3) && gameRes.currentBookInfo.type == BookType.ShortStory)
            {
                gameRes.SetTutorial(TutorialType.StartEndless, true);
                GameManager.Instance.persistenceData.Save();
            }
        }

        return gameRes.GetTutorial(TutorialType.StartEndless) == false && 
            (gameRes.GetTutorial(TutorialType.Chapter_1) == false || gameRes.GetTutorial(TutorialType.Chapter_2) == false || gameRes.GetTutorial(TutorialType.Chapter_3) == false ) &&
            gameRes.currentBookInfo.type <= BookType.ShortStory;
    }

    /// <summary>
    /// wasNoTimeToWasteClosed and wasEndlessStarted are raised by callbacks in StartEndless_Update
    /// and cleared in Enter. gameplayToLoad holds the chosen tutorial gameplay.
    /// </summary>
    private bool wasNoTimeToWasteClosed = false;
    private bool wasEndlessStarted = false;
    private GameInfoBase gameplayToLoad;
    IEnumerator StartEndless_Enter()
    {
        wasNoTimeToWasteClosed = false;
        wasEndlessStarted = false;

        Debug.Log("StartEndless_Enter!!!!");

        // The book info is reset only before the first chapter is completed. Later chapters keep
        // the current book.
        if (gameRes.GetTutorial(TutorialType.Chapter_1) == false)
        {
            gameRes.ResetCurrentBookInfo();
        }

        Helpers.DisableButton(menuRoomHUD.storyModeBtn, false, false);
        Helpers.DisableButton(menuRoomHUD.endlessModeBtn, false, false);
        menuRoomHUD.endlessModeBtn.gameObject.SetActive(false);
        menuRoomHUD.storyModeBtn.gameObject.SetActive(false);
        menuRoomHUD.SetAllTopHudElements(false);
        for (int i = 0; i < menuRoomManager.menuRoomItems.Length; i++)
        {
            MenuRoomItem roomItem = menuRoomManager.menuRoomItems[i];
            Helpers.DisableButton(roomItem.gameObject, false, false);
        }
        menuRoomHUD.SetGlowEndlessBtn(false);
        menuRoomHUD.SetGlowStoryBtn(false);
        menuRoomHUD.uiRamkaGenre.showConfirmOnWrite = false;

        // Picks tutorial_gameplays entry 0, 1 or 2 for the first chapter not yet completed, and
        // gives it to both this field and the genre window. If all three are done, gameplayToLoad
        // keeps its earlier value.
        if (gameRes.GetTutorial(TutorialType.Chapter_1) == false)
        {
            gameplayToLoad = menuRoomHUD.uiRamkaGenre.customGameplayToLoad = gameManager.gameplaysContainer.tutorial_gameplays[0];
        }
        else if (gameRes.GetTutorial(TutorialType.Chapter_2) == false)
        {
            gameplayToLoad = menuRoomHUD.uiRamkaGenre.customGameplayToLoad = gameManager.gameplaysContainer.tutorial_gameplays[1];
        }
        else if (gameRes.GetTutorial(TutorialType.Chapter_3) == false)
        {
            gameplayToLoad = menuRoomHUD.uiRamkaGenre.customGameplayToLoad = gameManager.gameplaysContainer.tutorial_gameplays[2];
        }

        yield return null;
    }

    IEnumerator StartEndless_Update()
    {
        // Waits up to one second. A Fire1 press ends the wait early.
        float timer = 0.0f;
        bool skipWait = Input.GetButtonDown("Fire1");
        while (timer < 1.0f && skipWait == false)
        {
            timer += Time.deltaTime;
            skipWait = Input.GetButtonDown("Fire1");
            yield return null;
        }

        // Both live callbacks raise the flag that the loop below waits on, so either button closes
        // the message.
        UIRamkaConfirm ramka = GameManager.CreateConfirmBoxBig("No time to waste, you need to train your skills! Get your pen ready and let's start writing...", menuRoomHUD.overlayPanel_1.gameObject, () => { wasNoTimeToWasteClosed = true; }, () => { wasNoTimeToWasteClosed = true; }, () => { }, 100, fontSize: fontSize_1, setMaskTime: 0.5f);
        ramka.SetRamka(-1, 400);

        while (wasNoTimeToWasteClosed == false)
        {
            yield return null;
        }

        // The old parent is remembered so that the endless button's click handler can return the
        // button there after it has been lifted onto the overlay.
        Transform prevEndlessBtnParent = menuRoomHUD.endlessModeBtn.transform.parent;
        Helpers.SetNGUIParent(menuRoomHUD.endlessModeBtn.transform, menuRoomHUD.overlayPanel_1.transform);

        // The load action is attached only when a gameplay was chosen and a genre other than None
        // is set.
        if (gameplayToLoad != null && gameRes.currentBookInfo.genre != BookGenre.None)
        {
            Helpers.ClearButtonEvent(menuRoomHUD.endlessModeBtn, () =>  GameManager.Instance.LoadGameplay(gameplayToLoad, true), false);
        }

        Helpers.EnableButton(menuRoomHUD.endlessModeBtn);
        menuRoomHUD.SetGlowEndlessBtn(true);
        menuRoomHUD.endlessModeBtn.gameObject.SetActive(true);

        Helpers.AddTweenAlpha(menuRoomHUD.endlessModeBtn.gameObject, 0, 1, 0.5f, 0.0f);

        // In the genre window, the background and cancel button are disabled and Write gets a
        // glow. glowWrite is kept so that the Write handler can destroy it.
        Helpers.DisableButton(menuRoomHUD.uiRamkaGenre.btnBg);
        Helpers.DisableButton(menuRoomHUD.uiRamkaGenre.btnCancel, true, true);

        menuRoomHUD.OverlayBlackTween(true);

        GameObject glowWrite = Helpers.AddGlowToButton(menuRoomHUD.uiRamkaGenre.btnWrite, "BtnGlow", 1.0f, 1.0f);

        Helpers.AddButtonEvent(menuRoomHUD.endlessModeBtn, () =>
        {
            menuRoomHUD.OverlayBlackTween(false);
            Helpers.SetNGUIParent(menuRoomHUD.endlessModeBtn.transform, prevEndlessBtnParent);
        });
        Helpers.AddButtonEvent(menuRoomHUD.uiRamkaGenre.btnWrite, () =>
        {
            wasEndlessStarted = true;
            Destroy(glowWrite);
        });

        // Ends the step only after Write is pressed in the genre window.
        while (wasEndlessStarted == false)
        {
            yield return null;
        }
    }

    IEnumerator StartEndless_Exit()
    {
        yield return null;
    }

    #endregion // StartEndless

    #region Meble

    private bool Meble_IsValid()
    {
        // Runs after StartEndless is done, while PublishBookMeble is not done and the current book
        // is a ShortStory.
        return gameRes.GetTutorial(TutorialType.PublishBookMeble) == false && gameRes.GetTutorial(TutorialType.StartEndless) && gameRes.currentBookInfo.type == BookType.ShortStory;
    }

    IEnumerator Meble_Enter()
    {
        yield return null;
    }

    IEnumerator Meble_Update()
    {
        // Reset wasPublishClicked - this way publish can be triggered at any moment
        GameManager.Instance.wasPublishClicked = false;

        // -> Open bookshelf
        menuRoomHUD.bookShelf.ShowBookShelf();

        // -> Highlight the "Publish" button on first book
        if (menuRoomHUD.bookShelf.ghostBooks.Count > 0)
        {
            menuRoomHUD.bookShelf.ghostBooks[0].OnClick();
        }

        if (!menuRoomHUD.bookShelf.IsOpen())
        {
            menuRoomHUD.bookShelf.ShowBookShelf();
        }

        // -> Highlight the "Publish" button on first book
        if (menuRoomHUD.bookShelf.ghostBooks.Count > 0)
        {
            menuRoomHUD.bookShelf.ghostBooks[0].OnClick();
        }

        // Blocks until the bookshelf reports open.
        while (menuRoomHUD.bookShelf.IsOpen() == false)
        {
            yield return null;
        }

        Debug.Log("adasd");
        // Locks every way out of the shelf and of the ghost-book window: the wall, the close
        // buttons, the black background and Continue. Publish gets a glow.
        menuRoomHUD.bookShelf.wall.GetComponent<UIButton>().enabled = false;
        menuRoomHUD.bookShelf.btnClose.enabled = false;

        menuRoomHUD.bookShelf.uiRamkaGhost.bgBlack.GetComponent<UIButton>().enabled = false; 
        menuRoomHUD.bookShelf.uiRamkaGhost.btnClose.enabled = false;
        menuRoomHUD.bookShelf.uiRamkaGhost.btnClose.gameObject.SetActive(false);
        Helpers.DisableButton(menuRoomHUD.bookShelf.uiRamkaGhost.btnContinue, true, true);
        Helpers.AddGlowToButton(menuRoomHUD.bookShelf.uiRamkaGhost.btnPublish, "BtnGlow", 1.0f, 1.0f);

        // Waits until at least one book exists and the current book type is ShortStory or lower.
        // Then the exits are unlocked again.
        while (gameRes.booksInfos.Count <= 0 || gameRes.currentBookInfo.type > BookType.ShortStory)
        {
            yield return null;
        }

        menuRoomHUD.bookShelf.wall.GetComponent<UIButton>().enabled = true;
        menuRoomHUD.bookShelf.btnClose.enabled = true;

        menuRoomHUD.bookShelf.uiRamkaGhost.bgBlack.GetComponent<UIButton>().enabled = true;
        menuRoomHUD.bookShelf.uiRamkaGhost.btnClose.enabled = true;
        menuRoomHUD.bookShelf.uiRamkaGhost.btnClose.gameObject.SetActive(true);

        // The next messages start only after the player closes the shelf.
        while (menuRoomHUD.bookShelf.IsOpen())
        {
            yield return null;
        }

        Debug.Log("Closed");

        GameObject overlayPanel = menuRoomHUD.overlayPanel_1.gameObject;

        yield return StartCoroutine(ShowBoxMsgTapToContinueAndMask("Here you can see your level bar. It fills with prestige points, get them by writing books and redesigning your office."
            , overlayPanel, menuRoomHUD.playerBar.progressBar.cachedTransform.position, 770, 310, 820, 480));

        // The catalog is moved under the overlay panel while the message is shown and put back
        // under its old parent afterwards. The same is done later for the progress bar.
        Transform prevoiusParent = menuRoomHUD.hud_catalog.transform.parent;
        Helpers.SetNGUIParent(menuRoomHUD.hud_catalog.transform, menuRoomHUD.overlayPanel_1.cachedTransform);

        yield return StartCoroutine(ShowBoxMsgTapOnElementAndMask("Tap the catalouge to see available furniture and decorations.",
            overlayPanel, menuRoomHUD.hud_catalog.transform.position, 385, 310, 820, 380, -1, -1, () =>
            {
                if (menuRoomHUD.uiCustomize.isOpen)
                    return true;
                else
                    return false;
            }, -1f));

        Helpers.SetNGUIParent(menuRoomHUD.hud_catalog.transform, prevoiusParent);

        // This runs only while the level 1 entry of Dekoracja_Sciana is unbought. Otherwise the
        // flow goes straight to the level bar step.
        if (gameManager.GetRoomItemInfo(EMenuRoomItem.Dekoracja_Sciana).levelInfos[1].Buy == false)
        {
            // Select window decorations
            menuRoomHUD.uiCustomize.BtnImage.GetComponent<UIToggle>().value = true;

            // Every tab except the image tab is disabled, along with scrolling and both ways of
            // closing. The player can then only act on the catalogue items.
            menuRoomHUD.uiCustomize.BtnChair.GetComponent<UIToggle>().enabled = false;
            menuRoomHUD.uiCustomize.BtnCabinet.GetComponent<UIToggle>().enabled = false;
            menuRoomHUD.uiCustomize.BtnCarpet.GetComponent<UIToggle>().enabled = false;
            menuRoomHUD.uiCustomize.BtnCloset.GetComponent<UIToggle>().enabled = false;
            menuRoomHUD.uiCustomize.BtnLamp.GetComponent<UIToggle>().enabled = false;
            menuRoomHUD.uiCustomize.BtnLampCelling.GetComponent<UIToggle>().enabled = false;
            menuRoomHUD.uiCustomize.BtnSculpture.GetComponent<UIToggle>().enabled = false;
            menuRoomHUD.uiCustomize.BtnTable.GetComponent<UIToggle>().enabled = false;
            menuRoomHUD.uiCustomize.BtnVase.GetComponent<UIToggle>().enabled = false;
            menuRoomHUD.uiCustomize.Scroll.enabled = false;

            menuRoomHUD.uiCustomize.btnClose.enabled = false;
            menuRoomHUD.uiCustomize.blackBG.GetComponent<OnClickNGUI>().isEnabled = false;

            // Configure the items in catalogue
            for (int i = 0; i < menuRoomHUD.uiCustomize.ItemAnchor.childCount; i++)
            {
                UIItem item = menuRoomHUD.uiCustomize.ItemAnchor.GetChild(i).GetComponent<UIItem>();

                // Only the first item stays buyable. Its confirm prompt is suppressed, and a
                // one-shot handler closes the window, restores the prompt and turns click blocking
                // back on.
                if (i == 0)
                {
                    // Highlight
                    Helpers.AddGlowToButton(item.BtnBuy.GetComponent<UIButton>(), "BtnGlow", 0.86f, 1.18f);
                    item.showConfirmOnBuy = false;
                    EventDelegate onClickBuy = new EventDelegate(() =>
                    {
                        menuRoomHUD.uiCustomize.HideWindow();
                        item.showConfirmOnBuy = true;
                        menuRoomHUD.BlockClickSet(true, true);
                    });
                    onClickBuy.oneShot = true;
                    item.BtnBuy.GetComponent<UIButton>().onClick.Add(onClickBuy);
                }
                else
                {
                    Helpers.DisableButton(item.BtnBuy.GetComponent<UIButton>(), false, true);
                }
            }

            // Uses the helper without a mask or blocker so that the catalogue below stays usable.
            // It waits until the catalogue closes, which the buy handler above causes.
            yield return StartCoroutine(ShowBoxMsgTapOnElementNoBgNoBlock("Buy \"emergency paper\" to cover the broken wall.",
                            overlayPanel, 820, 400, -1, -300, () =>
                            {
                                return menuRoomHUD.uiCustomize.isOpen == false;
                            }));

            yield return new WaitForSeconds(1.0f);

            // After a one-second pause, the controls locked above are restored.
            menuRoomHUD.uiCustomize.BtnChair.GetComponent<UIToggle>().enabled = true;
            menuRoomHUD.uiCustomize.BtnCabinet.GetComponent<UIToggle>().enabled = true;
            menuRoomHUD.uiCustomize.BtnCarpet.GetComponent<UIToggle>().enabled = true;
            menuRoomHUD.uiCustomize.BtnCloset.GetComponent<UIToggle>().enabled = true;
            menuRoomHUD.uiCustomize.BtnLamp.GetComponent<UIToggle>().enabled = true;
            menuRoomHUD.uiCustomize.BtnLampCelling.GetComponent<UIToggle>().enabled = true;
            menuRoomHUD.uiCustomize.BtnSculpture.GetComponent<UIToggle>().enabled = true;
            menuRoomHUD.uiCustomize.BtnTable.GetComponent<UIToggle>().enabled = true;
            menuRoomHUD.uiCustomize.BtnVase.GetComponent<UIToggle>().enabled = true;
            menuRoomHUD.uiCustomize.Scroll.enabled = true;

            menuRoomHUD.uiCustomize.btnClose.enabled = true;
            menuRoomHUD.uiCustomize.blackBG.GetComponent<OnClickNGUI>().isEnabled = true;
        }

        prevoiusParent = menuRoomHUD.playerBar.progressBar.transform.parent;
        Helpers.SetNGUIParent(menuRoomHUD.playerBar.progressBar.transform, menuRoomHUD.overlayPanel_1.cachedTransform);

        yield return StartCoroutine(ShowBoxMsgTapOnElementAndMask("You leveled up! Let’s check your actual earnings. Tap the level bar.",
            overlayPanel, menuRoomHUD.playerBar.progressBar.transform.position, 770, 310, 820, 480, -1, -1, () =>
            {
                if(menuRoomHUD.uiRamkaPlayer.isOpen)
                    return true;
                else
                    return false;
            }, -1f));

        Helpers.SetNGUIParent(menuRoomHUD.playerBar.progressBar.transform, prevoiusParent);
        // The flag is stored only after the player opens the player window from the level bar.
        gameRes.SetTutorial(TutorialType.PublishBookMeble, true);

        GameManager.Instance.persistenceData.Save();
    }

    IEnumerator Meble_Exit()
    {
        yield return null;
    }

    #endregion // Meble

    /// <summary>
    /// Shows a big confirm box with a mask over a HUD point. The box's own colliders are off, and a
    /// full-screen blocker forwards taps to OnClickCancel. The coroutine ends 0.5 s after the box's
    /// second callback fires, and then clears the blocker. -1 marks an unset offset. If only one
    /// offset is given, the other becomes 0, so (-1, -300) becomes (0, -300).
    /// </summary>
    IEnumerator ShowBoxMsgTapToContinueAndMask(string msg, GameObject parent, Vector3 maskWorldPos, int maskW = 385, int maskH = 310, int ramkaW = 820, int ramkaH = 380, int rOffX = -1, int rOffY = -1)
    {
        bool wasConfirmBoxOpen = false;
        UIRamkaConfirm confirmBox = GameManager.CreateConfirmBoxBig(msg, parent, () => { }, () =>
        {
            wasConfirmBoxOpen = true;
        }, () =>
        {
        }, 0, fontSize: fontSize_1, setMaskTime: 0.5f);  
        confirmBox.blackBG.enabled = false;
        Vector3 maskPos = maskWorldPos;
        menuRoomHUD.SetMaskOverHUDObject(true, maskPos, maskW, maskH);
        confirmBox.SetRamka(ramkaW, ramkaH);
        if (rOffX != -1 || rOffY != -1)
        {
            if (rOffX == -1)
                rOffX = 0;
            if (rOffY == -1)
                rOffY = 0;
            confirmBox.OffsetRamka(new Vector3(rOffX, rOffY, 0));
        }
        confirmBox.SetColliders(false);
        menuRoomHUD.BlockClickSet(true, true, () =>
        {
            confirmBox.OnClickCancel();
            // The mask and blocker events are cleared only once the cancel call has really closed
            // the box.
            if (!confirmBox.IsOpen())
            {
                menuRoomHUD.PanelMaskSet(false, new Rect());
                menuRoomHUD.BlockClickClearEvents();
            }
        }, false);

        while (wasConfirmBoxOpen == false)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);

        menuRoomHUD.BlockClickSet(false, true);
    }

    /// <summary>
    /// Like the helper above, but the box stays until closeCondition returns true, and taps on the
    /// blocker do nothing. A null condition closes the box right after setup. A closeTime of 0 or
    /// less drops the delay before unblocking.
    /// </summary>
    IEnumerator ShowBoxMsgTapOnElementAndMask(string msg, GameObject parent, Vector3 maskWorldPos, int maskW = 385, int maskH = 310, int ramkaW = 820, int ramkaH = 380, int rOffX = -1, int rOffY = -1, System.Func<bool> closeCondition = null, float closeTime = 0.5f)
    {
        UIRamkaConfirm confirmBox = GameManager.CreateConfirmBoxBig(msg, parent, () => { }, () =>
        {
        }, () =>
        {
        }, 0, fontSize: fontSize_1, setMaskTime: 9999999999f);
        confirmBox.blackBG.enabled = false;
        Vector3 maskPos = maskWorldPos;
        menuRoomHUD.SetMaskOverHUDObject(true, maskPos, maskW, maskH);
        confirmBox.SetRamka(ramkaW, ramkaH);
        if (rOffX != -1 || rOffY != -1)
        {
            if (rOffX == -1)
                rOffX = 0;
            if (rOffY == -1)
                rOffY = 0;
            confirmBox.OffsetRamka(new Vector3(rOffX, rOffY, 0));
        }
        confirmBox.SetColliders(false);
        menuRoomHUD.BlockClickSet(true, true, null, true);

        if (closeCondition != null)
        {
            while (!closeCondition())
            {
                yield return null;
            }
        }

        confirmBox.HideWindow();
        menuRoomHUD.PanelMaskSet(false, new Rect());

        if (closeTime > 0)
        {
            yield return new WaitForSeconds(closeTime);
        }
        menuRoomHUD.BlockClickSet(false, true, null, true);
    }

    /// <summary>
    /// Shows the box with no mask and no click blocker, so the UI under it stays usable. It hides
    /// the box once closeCondition holds, or at once if the condition is null.
    /// </summary>
    IEnumerator ShowBoxMsgTapOnElementNoBgNoBlock(string msg, GameObject parent, int ramkaW = 820, int ramkaH = 380, int rOffX = -1, int rOffY = -1, System.Func<bool> closeCondition = null)
    {
        UIRamkaConfirm confirmBox = GameManager.CreateConfirmBoxBig(msg, parent, () => { }, () =>
        {
        }, () =>
        {
        }, 0, fontSize: fontSize_1, setMaskTime: 9999999999f);
        confirmBox.blackBG.enabled = false;
        confirmBox.SetRamka(ramkaW, ramkaH);
        if (rOffX != -1 || rOffY != -1)
        {
            if (rOffX == -1)
                rOffX = 0;
            if (rOffY == -1)
                rOffY = 0;
            confirmBox.OffsetRamka(new Vector3(rOffX, rOffY, 0));
        }
        confirmBox.SetColliders(false);

        if (closeCondition != null)
        {
            while (!closeCondition())
            {
                yield return null;
            }
        }

        confirmBox.HideWindow();
    }
    #endregion // Func
}
