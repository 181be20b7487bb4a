/*
 * Handles a page where a white flash animation plays with a sound, and the dialog is typed after a
 * fixed wait rather than at the end of the animation. PreparePage hides the white sprite and sets
 * the blow effect's Range back to its starting value. On open, the crypt theme is raised with
 * SetVolume(0.1f) and the POSCIG theme normally.
 */
using System;

using UnityEngine;

public class Scene_87_Page_1 : BasePage
{
	public UnityEngine.Animator animBlowWhite;

	public BlowTextureColorChange blowEffect;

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
		animBlowWhite.enabled = false;
		// The Animator is disabled first, so the alpha-0 reset of the "White" child is not
		// overwritten.
		animBlowWhite.transform.FindChild("White").GetComponent<UnityEngine.SpriteRenderer>().color = new UnityEngine.Color(1f, 1f, 1f, 0f);
		blowEffect.Range = -0.25f;
	}

	protected override void State_Load_Enter()
	{
		base.State_Load_Enter();
	}

	protected override void State_Open_Enter()
	{
		base.State_Open_Enter();
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_KRYPTA, 2f).SetVolume(0.1f);
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_POSCIG, 2f);
	}

	protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();
	}

	private void PlayBlowWhite()
	{
		InvokeAfterTime(0.5f, delegate
		{
			MonoBehaviourSingleton<SndManager>.Instance.PlayMagiaSowa();
			animBlowWhite.enabled = true;
			animBlowWhite.Play("Anim_BlowWhite", 0, 0f);
			// The dialog starts 2f after the animation begins, through InvokeAfterTime, not
			// through WaitForAnimationFinish.
			InvokeAfterTime(2f, delegate
			{
				DisplayLetterByLetterCurDialog();
			});
		});
	}
}
