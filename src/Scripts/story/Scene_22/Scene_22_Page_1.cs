/*
 * Starts a repeating Knoob animation as soon as the page opens and lights the room on command.
 * PreparePage hides animRoomLight at alpha 0 and straightens Knoob. PlayRoomLight fades the light
 * in with a sound, then shows the dialog.
 */
using UnityEngine;

public class Scene_22_Page_1 : BasePage
{
	public Animator animKlamkaAttack;
	public Animator animRoomLight;

	#region Awake, Start
	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
	}
	#endregion

	#region PREPARE PAGES
	protected override void PreparePage()
	{
		base.PreparePage();

		animRoomLight.enabled = false;
		animRoomLight.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		animKlamkaAttack.enabled = false;
		animKlamkaAttack.transform.FindChild("Knoob").localRotation = Quaternion.identity;
    }
    #endregion //PREPARE PAGES

    #region OPEN ENTER
    protected override void State_Open_Enter()
	{
        base.State_Open_Enter();
		animKlamkaAttack.enabled = true;
		animKlamkaAttack.Play("Anim_KlamkaAttack", 0, 0f);
		// Unlike Scene_21_Page_1, the repeat starts at once, without waiting for the first play to
		// finish.
		AnimRepeatRndAnim(animKlamkaAttack, "Anim_KlamkaAttack", 0, 0.1f, 4.0f);
    }
    #endregion //OPEN ENTER

    #region COMMAND FUNCTIONS
    private void PlayRoomLight()
	{
		InvokeAfterTime(1.0f, () => {
			animRoomLight.enabled = true;
			animRoomLight.Play("Anim_FadeIn", 0, 0f);
			MonoBehaviourSingleton<SndManager>.Instance.PlayDeski();
			WaitForAnimationFinish(animRoomLight, "Anim_FadeIn", () => {
				// Adds a 0.3-second pause after the fade before the dialog text starts.
				InvokeAfterTime(0.3f, () => {
					DisplayLetterByLetterCurDialog();
				});
			});
		});
	}
	#endregion //COMMAND FUNCTIONS
}
