/*
 * Intro page that drives two animated groups, animSkrzynia and animJournal. PreparePage disables
 * both Animators and sets child sprite alphas to a starting look. PlaySkrzynia and PlayJournal
 * then each wait a fixed delay, restart their clip from time 0 and act once WaitForAnimationFinish
 * reports it done: the first types out the current dialog and the second moves on to the next
 * dialog. GetSceneToLoad names the scene that follows.
 */
using UnityEngine;
public class Intro_Page_4 : BasePage
{
    public Animator animSkrzynia;
    public Animator animJournal;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void PreparePage()
    {
        base.PreparePage();

        animSkrzynia.enabled = false;
        animJournal.enabled = false;
        // Alpha 0 hides a sprite and alpha 1 shows it. wieko_otwarte and both journal_duzy sprites
        // start hidden, while wieko_zamkniete and journal_maly start visible, so the clips begin
        // from the same state each time the page is prepared.
        animSkrzynia.transform.FindChild("wieko_otwarte").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        animSkrzynia.transform.FindChild("wieko_zamkniete").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        animJournal.transform.FindChild("journal_duzy").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        animJournal.transform.FindChild("journal_duzy/journal_poswiata").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);

        animJournal.transform.FindChild("journal_maly").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
    }

    protected override void State_Open_Enter()
    {
        base.State_Open_Enter();
    }

    private void PlaySkrzynia()
    {
        InvokeAfterTime(1.0f, () =>
        {
            animSkrzynia.enabled = true;
            animSkrzynia.Play("Anim_Skrzynia", 0, 0f);
            WaitForAnimationFinish(animSkrzynia, "Anim_Skrzynia", () =>
            {
                DisplayLetterByLetterCurDialog();
            });
        });

    }

    private void PlayJournal()
    {
        #region FirstAnim

        InvokeAfterTime(0.5f, () =>
        {
            animJournal.enabled = true;
            animJournal.Play("Anim_Journal", 0, 0f);
            WaitForAnimationFinish(animJournal, "Anim_Journal", () =>
            {
                // Lets the current dialog move on before PlayNextDialog(false) is asked to
                // advance.
                currentDialog.allowNextDialog = true;
                PlayNextDialog(false);
            });
        });
        #endregion
    }


    /// <summary>
    /// Gives level from which to go to next level after story is finished!
    /// </summary>
    /// <returns></returns>
    public override string GetSceneToLoad()
    {
        // Always returns Menu, overwriting whatever levelToLoad held.
        levelToLoad = "Menu";
        return levelToLoad;
    }

}
