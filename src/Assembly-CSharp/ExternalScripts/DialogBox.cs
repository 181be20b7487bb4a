/*
 * Shows dialog lines one at a time in an NGUI text box. DisplayLetterByLetter stops any earlier
 * run and starts Do_LetterByLetter. That coroutine waits the line's delay, finds or loads the
 * speaking character, sizes the label beside it, fades the box in, starts voice and typewriter,
 * and keeps the scroll view following the growing text. SpeedUpDisplayText cuts a run short,
 * either by raising the typewriter speed or by writing the whole text at once. currentCharacter,
 * the characters list and the typewriter's onFinished callbacks are shared by all these paths, and
 * each new line clears callbacks left from the previous one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DialogBox : MonoBehaviour
{
    public enum EDialogBoxStates
    {
        None,
        Complete,
        Skip,
        Hide,
        Show
    }

    public Font dialogFont;
    public Font narratorFont;
    public UILabel dialogLabel;
    public TypewriterEffect typeWriter;
    /// <summary>
    /// When true, SpeedUpDisplayText writes the full text at once instead of only raising the
    /// typewriter speed.
    /// </summary>
    public bool instatntSkip;
    public GameObject textBox;
    /// <summary>
    /// Slide tween for the box. from.y is the raised position, and SlideDown computes to.y from the
    /// box height each time.
    /// </summary>
    public TweenPosition tp;
    [System.NonSerialized]
    public CharacterDialog currentCharacter;
    public List<CharacterDialog> characters = new List<CharacterDialog>();
    public GameObject btnSlideDown;
    public GameObject btnSlideUp;
    [System.NonSerialized]
    public bool isDown;

    private UIScrollView _scrollView;
    /// <summary>
    /// Found among the children on first use and cached. If none is found, the search repeats on
    /// every access.
    /// </summary>
    public UIScrollView scrollView
    {
        get
        {
            if (_scrollView == null)
            {
                _scrollView = GetComponentInChildren<UIScrollView>();
            }
            return _scrollView;
        }
    }

    private SpringPanel _springPanel;
    public SpringPanel springPanel
    {
        get
        {
            if (_springPanel == null)
            {
                _springPanel = GetComponentInChildren<SpringPanel>();
            }
            return _springPanel;
        }
    }

    /// <summary>
    /// Typewriter speeds in characters per second: 40 for normal typing and 500 after a skip.
    /// typeWriteSpeed is -1 until Start sets it to the normal speed.
    /// </summary>
    private int normalSpeed = 40;
    private int skipSpeed = 500;
    private int typeWriteSpeed = -1;

    public void OnBtnSlideDown()
    {
        btnSlideDown.SetActive(false);
        btnSlideUp.SetActive(true);

        SlideDown(false, true);
    }

    public void OnBtnSlideUp()
    {
        btnSlideUp.SetActive(false);
        btnSlideDown.SetActive(true);

        SlideUp(false, true);
    }

    /// <summary>
    /// Falls back to child components when the inspector fields are empty. It also drops null
    /// entries from the character list so GetCharacter can compare names without hitting an empty
    /// slot.
    /// </summary>
    void Awake()
    {
        if (tp == null)
        {
            tp = GetComponentInChildren<TweenPosition>();
        }
        if (typeWriter == null)
        {
            typeWriter = GetComponentInChildren<TypewriterEffect>();
        }

        characters.RemoveAll(c => c == null);
    }

    void Start()
    {
        typeWriteSpeed = normalSpeed;
        typeWriter.charsPerSecond = typeWriteSpeed;
        btnSlideUp.SetActive(false);
    }

    /// <summary>
    /// Places a character for one line. The root goes back to its stored position, and the inner go
    /// object gets the line's x scale and is mirrored to the requested side. A null character is
    /// ignored.
    /// </summary>
    void SetCharacterDialogPos(DialogInfo dialog, CharacterDialog character)
    {
        if (character == null || character.gameObject == null)
        {
            return;
        }

        character.transform.localPosition = character.position;

        bool isCharRightSide = dialog.isRightSide;
        float charScaleX = dialog.scaleX;
        Transform charT = character.go.transform;
        Vector3 charTPos = charT.localPosition;
        Vector3 charTScale = charT.localScale;

        charTScale.x = charScaleX;

        // The sign of x is flipped only when it is on the wrong side. For example, x = -120 with
        // isRightSide gives 120, x = 120 for a left-side line gives -120, and x = 0 is never
        // changed.
        if (charT.localPosition.x < 0 && isCharRightSide) charTPos.x = charTPos.x * -1;
        else if (charT.localPosition.x > 0 && !isCharRightSide) charTPos.x = charTPos.x * -1;

        charT.localPosition = charTPos;
        charT.localScale = charTScale;
    }

    /// <summary>
    /// Sizes the label so it fills the box minus the area the character overlaps. The character's
    /// side is judged from its widget's local x, where x &gt; 0 is right and 0 counts as left.
    /// GetSides returns left, top, right, bottom, so indices 0 and 2 are the left and right edges.
    /// </summary>
    public void SetLabelLeftAnchor(CharacterDialog charater)
    {
        UIWidget boxWidth = textBox.GetComponent<UIWidget>();

        if (charater != null)
        {
            UIWidget charWidget = charater.go.GetComponent<UIWidget>();
            bool isCharRightSide = charWidget.cachedTransform.localPosition.x > 0;
            Vector3[] charCorners = charWidget.GetSides(boxWidth.cachedTransform);
            Vector3[] boxWidthCorners = boxWidth.GetSides(boxWidth.cachedTransform);

            if (isCharRightSide == false)
            {
                Vector3 leftCorner = Vector3.zero;
                // The larger x of the two edges is the character's inner (right) edge.
                if (charCorners[2].x > charCorners[0].x) leftCorner = charCorners[2];
                else leftCorner = charCorners[0];

                Vector3 charOffset = boxWidthCorners[0] - leftCorner;

                // Example: box width 1000 with its left edge at -500, character right edge at
                // -300. charOffset.x is -200, so the width is 1000 - 200 - 200 = 600 and newX =
                // -300 + 100 - 50 = -250.
                int newWidth = boxWidth.width - 200 + (int)charOffset.x;
                int newHeight = boxWidth.height - 140;
                float newX = (-newWidth / 2f) - (charOffset.x / 2f) - 50;
                float newY = -newHeight / 2f - 10;

                dialogLabel.SetRect(newX, newY, (float)newWidth, (float)newHeight);
            }
            else
            {
                float rightCorner = 0;
                // The smaller x is the character's inner (left) edge. Example: box right edge 500,
                // character left edge 300. charOffset is -200, the width is 600, and newX = -300 -
                // 100 + 50 = -350.
                if (charCorners[2].x >= charCorners[0].x) rightCorner = charCorners[0].x;
                else rightCorner = charCorners[2].x;

                float charOffset = rightCorner - boxWidthCorners[2].x;

                int newWidth = boxWidth.width - 200 - (int)Mathf.Abs(charOffset);
                int newHeight = boxWidth.height - 140;
                float newX = (-newWidth / 2f) + (charOffset / 2f) + 50;
                float newY = -newHeight / 2f - 10;

                dialogLabel.SetRect(newX, newY, (float)newWidth, (float)newHeight);
            }
        }
        else
        {
            // With no character, the label takes the box width less 300.
            int newWidth = boxWidth.width - 300;
            int newHeight = boxWidth.height - 140;
            float newX = (-newWidth / 2f) + 10;
            float newY = -newHeight / 2f - 10;

            dialogLabel.SetRect(newX, newY, (float)newWidth, (float)newHeight);
        }

        // The label size changed, so the scroll view's content bounds must be recomputed before
        // the next RestrictWithinBounds.
        scrollView.InvalidateBounds();
    }

    /// <summary>
    /// Switches the label between the narrator and dialog fonts, assigning only when the font
    /// actually differs.
    /// </summary>
    public void SetFont(bool isNarrator)
    {
        if (isNarrator)
        {
            if (dialogLabel.trueTypeFont != narratorFont)
                dialogLabel.trueTypeFont = narratorFont;
        }
        else
        {
            if (dialogLabel.trueTypeFont != dialogFont)
                dialogLabel.trueTypeFont = dialogFont;
        }
    }

    public void SlideDown(bool instant = false, bool includeChar = true)
    {
        isDown = true;
        tp.enabled = true;
        // Leaves 20 units of the box showing. For example, from.y = 0 with a box height of 300
        // gives to.y = -280.
        float finalY = tp.from.y - textBox.GetComponent<UIWidget>().height + 20;
        tp.to.y = finalY;
        // Setting tweenFactor to 1 (0 in SlideUp) before playing makes the tween jump straight to
        // its end.
        if (instant) tp.tweenFactor = 1;
        tp.PlayForward();

        if (currentCharacter != null && includeChar) currentCharacter.Hide(instant);
    }

    public void SlideUp(bool instant = false, bool includeChar = true)
    {
        tp.enabled = true;
        if (instant) tp.tweenFactor = 0;
        tp.PlayReverse();

        if (currentCharacter != null && includeChar) currentCharacter.Show(instant);
        isDown = false;
    }

    public void HideAllElements(bool instant = true)
    {
        HideTextBox(instant);

        // Null entries are removed in place, and i is stepped back so the element that moves into
        // the freed index is not skipped.
        for (int i = 0; i < characters.Count; i++)
        {
            if (characters[i] == null)
            {
                characters.RemoveAt(i);
                i--;
                continue;
            }

            characters[i].Hide(instant);
        }

        currentCharacter = null;
    }

    public void ShowTextBox(bool instant = false)
    {
        // The box is activated before fading, and the fade-in takes 1 s. Nothing happens beyond
        // activation if the box has no TweenAlpha.
        textBox.SetActive(true);
        TweenAlpha tweenAlpha = textBox.GetComponent<TweenAlpha>();

        if (tweenAlpha)
        {
            tweenAlpha.duration = 1;
            tweenAlpha.enabled = true;
            if (instant) tweenAlpha.tweenFactor = 1;
            tweenAlpha.PlayForward();

            // If the box was slid down at all, it snaps back up and the slide buttons are reset.
            // isDown is left unchanged.
            if (tp.tweenFactor != 0)
            {
                tp.tweenFactor = 0;
                tp.enabled = true;
                tp.PlayReverse();
                btnSlideUp.SetActive(false);
                btnSlideDown.SetActive(true);
            }
        }
    }

    public bool IsBoxVisible()
    {
        // Visible only when active and fully faded in. During a fade, both this and
        // IsBoxNonVisible return false.
        return textBox.activeSelf && textBox.GetComponent<TweenAlpha>().tweenFactor >= 1;
    }

    public bool IsBoxNonVisible()
    {
        return !textBox.activeSelf || textBox.GetComponent<TweenAlpha>().tweenFactor <= 0;
    }

    public void HideTextBox(bool instant = false)
    {
        // Hiding only fades the box out over 0.5 s. The object is activated first so the tween can
        // run, and it is left active.
        textBox.SetActive(true);
        TweenAlpha tweenAlpha = textBox.GetComponent<TweenAlpha>();

        if (tweenAlpha)
        {
            tweenAlpha.duration = 0.5f;
            tweenAlpha.enabled = true;
            if (instant) tweenAlpha.tweenFactor = 0;
            tweenAlpha.PlayReverse();
        }
    }

    /// <summary>
    /// Looks for an existing character whose object name equals charId. Otherwise it loads
    /// Characters/charId from Resources, adds it as a child, places it at its stored position and
    /// registers it. Returns null when no such resource exists.
    /// </summary>
    public CharacterDialog GetCharacter(string charId)
    {
        for (int i = 0; i < characters.Count; i++)
        {
            if (characters[i].name.Equals(charId)) // Character found!
            {
                return characters[i];
            }
        }

        CharacterDialog charPrefab = Resources.Load<CharacterDialog>("Characters/" + charId);

        // Character not found at all
        if (charPrefab == null)
        {
            return null;
        }

        // Create a new character
        CharacterDialog newCharacter = NGUITools.AddChild(gameObject, charPrefab.gameObject).GetComponent<CharacterDialog>();
        newCharacter.transform.localPosition = newCharacter.position;
        newCharacter.gameObject.name = newCharacter.name;
        characters.Add(newCharacter);

        // Hide character
        newCharacter.Hide(true);

        return newCharacter;
    }

    public void DisplayLetterByLetter(DialogInfo dialogToDisplay)
    {
        // Unity can stop this coroutine by name only because it is started by name below. A null
        // dialog still stops the previous run.
        StopCoroutine("Do_LetterByLetter");
        if (dialogToDisplay != null)
        {
            dialogToDisplay.isFinished = false;
            dialogLabel.text = string.Empty;

            // Reset OnFinish types event
            typeWriter.onFinished.Clear();
            typeWriter.Finish();

            StartCoroutine("Do_LetterByLetter", dialogToDisplay);
        }
    }

    IEnumerator Do_LetterByLetter(DialogInfo dialogToDisplay)
    {
        if (dialogToDisplay == null) yield break;

        float timer = 0;
        // The default waitBeforeDisplay of -1 skips the wait entirely, because the loop needs
        // timer < waitBeforeDisplay.
        if (dialogToDisplay.waitBeforeDisplay > 0) dialogToDisplay.skipWaitBeforeDisplay = false;
        while (!dialogToDisplay.skipWaitBeforeDisplay && timer < dialogToDisplay.waitBeforeDisplay)
        {
            timer += Time.deltaTime;
            yield return null;

            // Clicks in the first 0.1 s are ignored, so the click that requested this line does
            // not also skip its delay.
            if (timer > 0.1f && Input.GetButtonDown("Fire1")) dialogToDisplay.skipWaitBeforeDisplay = true;
        }

        dialogToDisplay.skipWaitBeforeDisplay = false;

        timer = 0;
        // A line with no inline text is marked Complete and handed straight to its owner's skip
        // handling. It gets no box, character or voice.
        if (string.IsNullOrEmpty(dialogToDisplay.dialog))
        {
            dialogToDisplay.dialogState = DialogInfo.EDialogState.Complete;
            if (dialogToDisplay.owner != null)
            {
                dialogToDisplay.owner.OnClickSkipDialog();
            }
            yield return null;
        }
        else
        {

            // Certain text keys trigger a sound or theme change at the start of the line.
            if (dialogToDisplay.textKey.Equals("dialog_6_5"))
            {
                MonoBehaviourSingleton<SndManager>.Instance.PlayPisanieMaszyna();
            }
            else if (dialogToDisplay.textKey.Equals("dialog_50_5"))
            {
                MonoBehaviourSingleton<SndManager>.Instance.PlayWykrecanieNumeru();
            }
            else if (dialogToDisplay.textKey.Equals("dialog_62_3"))
            {
                MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_NAPIECIE, 0.5f);
            }
            else if (dialogToDisplay.textKey.Equals("dialog_78_5"))
            {
                MonoBehaviourSingleton<SndManager>.Instance.PlaySygnalZajetosci();
            }
            else if (dialogToDisplay.textKey.Equals("dialog_87_3"))
            {
                MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_KRYPTA, 0.5f);
                MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_POSCIG, 0.5f);
            }

            CharacterDialog character = GetCharacter(dialogToDisplay.charName);
            if (character != null)
            {
                // If the same character now speaks from the other side, it is hidden instantly so
                // Show brings it in on the new side.
                if (character == currentCharacter)
                {
                    bool isCharRightSide = character.transform.localPosition.x > 0;
                    if (isCharRightSide != dialogToDisplay.isRightSide)
                    {
                        character.Hide(true);
                    }
                }
                character.Show();
                SetFont(dialogToDisplay.forceNarratorFont);

                UI2DSprite charSpr = character.GetComponent<UI2DSprite>();
                UI2DSprite boxSpr = textBox.GetComponent<UI2DSprite>();

                // Raises the character's sprite depth above the box's sprite depth so NGUI draws
                // the character in front of the box.
                if(boxSpr.depth >= charSpr.depth)
                    charSpr.depth = boxSpr.depth + 1;

            }
            else
            {
                // With no character found, the narrator font is used when it is forced or when the
                // name is narrator in any letter case.
                if (dialogToDisplay.forceNarratorFont || dialogToDisplay.charName.ToLower().Equals("narrator"))
                {
                    SetFont(true);
                }
                else
                {
                    SetFont(false);
                }
            }
            currentCharacter = character;

            SetCharacterDialogPos(dialogToDisplay, character);
            SetLabelLeftAnchor(character);
            ShowTextBox();

            UI2DSprite textBoxSprite = textBox.GetComponent<UI2DSprite>();

            // Typing waits until the box has faded in, which takes about 1 s after ShowTextBox.
            while (textBoxSprite.alpha < 0.99f) { yield return null; }

            // Keys containing dialog in any letter case play a story voice. Only other keys are
            // checked, case-sensitively, for _cond_ to play a gameplay voice.
            if (dialogToDisplay.textKey.ToLower().Contains("dialog"))
            {
                if(dialogToDisplay.textKey.Equals("dialog_15_2")){
                    MonoBehaviourSingleton<SndManager>.Instance.PlayPukanie();
                }

                MonoBehaviourSingleton<VoiceManager>.Instance.PlayDialog(dialogToDisplay.textKey, true);
            }
            else if(dialogToDisplay.textKey.Contains("_cond_"))
            {
                MonoBehaviourSingleton<VoiceManager>.Instance.PlayGameplayDialog(dialogToDisplay.textKey, true);
            }


            // The localization key is lowercased. When no text is found, a warning is logged and
            // the inline dialog text is shown.
            string textFromLocalization = Localization.Get(dialogToDisplay.textKey.ToLower());
            if ( string.IsNullOrEmpty(textFromLocalization) )
            {
                Debug.LogWarning("No text found in localization: " + dialogToDisplay.textKey);
                dialogLabel.text = dialogToDisplay.dialog;
            }
            else
            {
                dialogLabel.text = textFromLocalization;
            }

            typeWriter.enabled = true;
            typeWriter.ResetToBeginning();
            typeWriter.charsPerSecond = normalSpeed;
            dialogToDisplay.dialogState = DialogInfo.EDialogState.Working;

            // When typing ends, the line is marked Complete, the speed goes back to normal after
            // any skip, and the scroll view jumps so the end of the text is in view.
            EventDelegate onFinishTypeWriter = new EventDelegate(delegate ()
            {
                dialogToDisplay.dialogState = DialogInfo.EDialogState.Complete;

                typeWriteSpeed = normalSpeed;
                typeWriter.charsPerSecond = typeWriteSpeed;
                Debug.Log("RestrictWithinBounds");
                scrollView.InvalidateBounds();
                RestrictWithinBounds(true);
            });
            onFinishTypeWriter.oneShot = true;
            typeWriter.onFinished.Add(onFinishTypeWriter);

            scrollView.ResetPosition();
            // After the scroll view is reset, the label is shifted 30 units down.
            dialogLabel.cachedTransform.localPosition += Vector3.down * 30f;

            StopCoroutine("Do_CheckLabelBoundariesOnTypeWriting");
            StartCoroutine("Do_CheckLabelBoundariesOnTypeWriting");
            yield return null;
        }
    }

    /// <summary>
    /// Adds a callback for when typing ends. DisplayLetterByLetter clears all such callbacks, so
    /// actions for a line must be added after that call.
    /// </summary>
    public void AddActionOnFinishTypeWrite(System.Action action, bool oneShot = true)
    {
        if (action == null) return;

        EventDelegate onFinish = new EventDelegate(delegate ()
        {
            action.Invoke();
        });
        onFinish.oneShot = oneShot;
        typeWriter.onFinished.Add(onFinish);
    }

    /// <summary>
    /// While the typewriter runs, each frame keeps the bottom of the growing text in view. Bounds
    /// are recomputed only when the label height changes.
    /// </summary>
    IEnumerator Do_CheckLabelBoundariesOnTypeWriting()
    {
        scrollView.InvalidateBounds();
        int prevHeight = -1;
        while (typeWriter.isActive)
        {
            if (scrollView.isDragging == false)
            {
                if (prevHeight != dialogLabel.height)
                {
                    scrollView.InvalidateBounds();
                    prevHeight = dialogLabel.height;
                }

                RestrictWithinBounds();
            }
            else
            {
                // While the user drags, the spring is turned off so it does not pull against the
                // drag.
                springPanel.enabled = false;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Moves the content vertically by the amount CalculateConstraint gives, through the spring
    /// panel or instantly. The x part is always dropped. Returns true only when a move was needed.
    /// </summary>
    public bool RestrictWithinBounds(bool instant = false)
    {
        Vector3 constraint = CalculateConstraint(scrollView);
        constraint.x = 0;
        // Movements of about 0.3 units or less are ignored. The spring target is rounded to whole
        // units.
        if (constraint.sqrMagnitude > 0.1f)
        {
            Vector3 pos = springPanel.transform.localPosition + constraint;
            pos.x = Mathf.Round(pos.x);
            pos.y = Mathf.Round(pos.y);

            if (!instant)
            {
                springPanel.target = pos;
                springPanel.enabled = true;
            }
            else
            {
                springPanel.enabled = false;
                scrollView.MoveRelative(constraint);
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// Compares the scroll content bounds with the panel's clip rectangle. The clip region is
    /// centre x, y plus width z and height w. The rectangle is shrunk by the softness when
    /// soft-border padding applies to a soft clip.
    /// </summary>
    Vector3 CalculateConstraint(UIScrollView sv)
    {
        Bounds b = sv.bounds;

        Vector4 clip = sv.panel.finalClipRegion;
        float hw = clip.z * 0.5f;
        float hh = clip.w * 0.5f;

        Vector2 min = new Vector2(b.min.x, b.min.y);
        Vector2 max = new Vector2(b.max.x, b.max.y);

        Vector2 minRect = new Vector2(clip.x - hw, clip.y - hh);
        Vector2 maxRect = new Vector2(clip.x + hw, clip.y + hh);

        if (sv.panel.softBorderPadding && sv.panel.clipping == UIDrawCall.Clipping.SoftClip)
        {
            minRect.x += sv.panel.clipSoftness.x;
            minRect.y += sv.panel.clipSoftness.y;
            maxRect.x -= sv.panel.clipSoftness.x;
            maxRect.y -= sv.panel.clipSoftness.y;
        }

        Vector3 constraint = Vector3.zero;

        // Only content hanging below the clip's bottom produces a move. For example, clip centre y
        // 0 and height 200 gives minRect.y = -100; with content min.y at -160, constraint.y is 60,
        // lifting the content bottom onto the clip bottom.
        float min_y = min.y - minRect.y;
        if (min_y < 0) constraint = minRect - min;

        return constraint;
    }

    /// <summary>
    /// Skips the current line. Stopping Do_LetterByLetter means any steps it had not reached yet do
    /// not run.
    /// </summary>
    public void SpeedUpDisplayText(DialogInfo dialogToDisplay)
    {
        StopCoroutine("Do_LetterByLetter");

        if (instatntSkip == false)
        {
            // The raised speed lasts until the finish callback restores the normal speed.
            typeWriteSpeed = skipSpeed;
            typeWriter.charsPerSecond = typeWriteSpeed;

            // if press skip when box is still popping up
            if (typeWriter.isActive == false && dialogToDisplay.dialogState == DialogInfo.EDialogState.Working)
            {
                typeWriter.ResetToBeginning();
                typeWriter.Finish();
            }
        }
        else
        {
            // Instant skip sets the full localized or inline text, completes the typewriter, snaps
            // the scroll view and marks the line Complete directly.
            string textFromLocalization = Localization.Get(dialogToDisplay.textKey.ToLower());
            dialogLabel.text = string.IsNullOrEmpty(textFromLocalization) ? dialogToDisplay.dialog : textFromLocalization;
            typeWriter.Finish();

            scrollView.InvalidateBounds();
            RestrictWithinBounds(true);
            dialogToDisplay.dialogState = DialogInfo.EDialogState.Complete;
        }

        ShowTextBox(true);

        // This local shadows the field. The field is then set to the looked-up character, or to
        // null when none is found.
        CharacterDialog currentCharacter = GetCharacter(dialogToDisplay.charName);

        if (currentCharacter != null) currentCharacter.Show(true);

        this.currentCharacter = currentCharacter;
    }
}
