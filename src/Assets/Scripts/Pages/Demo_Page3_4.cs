/*
 * Door page. During load the door animation is held off for 5 seconds while the hotel theme fades
 * up, and DoorOpenEvent stops the animation and opens the page. BlackScreen switches to the
 * dark-room theme, blocks the next dialog, blacks out the scene and fades whiteScreen in twice
 * before moving on to the next dialog.
 */
using UnityEngine;

public class Demo_Page3_4 : BasePage {
	public Animator anim;
	
	public GameObject blackScreen;
	public GameObject whiteScreen;
	public GameObject door_L;
	public GameObject door_R;
	
	protected override void Awake() {
		base.Awake();
	}

	protected override void Start() {
		base.Start();
	}
	
	protected override void PreparePage() {
		base.PreparePage();
		anim.enabled = false;
		
		// Puts both doors back in their closed positions and rotations before each run.
		door_L.transform.localPosition = new Vector3(-5.87f, 0f, 0f);
		door_L.transform.localRotation = Quaternion.identity;
		door_R.transform.localPosition = new Vector3(5.86f, 0f, 0f);
		door_R.transform.localRotation = Quaternion.identity;
	}
	
	protected override void State_Load_Enter() {
		base.State_Load_Enter();
		InvokeAfterTime(5f, () => {
			anim.enabled = true;
		});
		
		SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_HOTEL, 2f);
	}
	
	protected override void State_Load_Update() {
		if(Fader.Instance.tween.tweenFactor >= 0f && Input.GetButtonDown("Fire1")) {
			skipWait = true;
		}
	}
	
	public void DoorStartOpenEvent() {
	}
	
	public void DoorOpenEvent() {
		anim.enabled = false;
		fsm.SetState(EPageStates.Open);
	}
	
	public void BlackScreenFinish() {
		Debug.Log("BlackScreenFinish");
		PlayNextDialog();
	}
	
	public void BlackScreen() {
		
		SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_HOTEL, 2f);
		SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_DARK_ROOM, 2f);
		
		Debug.Log("BlackScreen");
		// Blocks advancing until the white-screen sequence below calls PlayNextDialog.
		currentDialog.allowNextDialog = false;
		if(blackScreen) {
			blackScreen.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 1f);
			// The dialog box is hidden only when a blackScreen is assigned.
			HideDialogBox(currentDialog, true);
		}
		
		if(whiteScreen) {
			TweenAlpha tw = whiteScreen.GetComponent<TweenAlpha>();
			tw.enabled = true;
			tw.ResetToBeginning();
			tw.duration = 0.25f;
			EventDelegate del = new EventDelegate(() => {
				// The finish handler rewinds the fade and replays it over 0.5 s, then waits 2 s
				// before the next dialog.
				tw.ResetToBeginning();
				tw.duration = 0.5f;
				tw.PlayForward();
				
				InvokeAfterTime(2, () => {
					PlayNextDialog();
				});
			});
			del.oneShot = true;
			tw.AddOnFinished(del);
			tw.PlayForward();
		}
	}
}
