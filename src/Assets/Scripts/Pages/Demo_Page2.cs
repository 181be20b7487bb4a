/*
 * Opens the page on its own 5 seconds into loading and shows the dialog box, while the mist
 * animators play out of step. ShowDoor fades black in, reveals the doors and fades back out. It
 * then lets dialogs advance and, after a further wait that Fire1 can cut short, completes and
 * skips the current dialog.
 */
using UnityEngine;
using System;

public class Demo_Page2 : BasePage {
	public GameObject doors;
	public TweenAlpha tweenBlack;
	public Animator[] mglyAnims = new Animator[0];
	
	protected override void Awake() {
		base.Awake();
	}

	protected override void Start() {
		base.Start();
	}
	
	protected override void PreparePage() {
		base.PreparePage();
		doors.SetActive(false);
		tweenBlack.enabled = false;
		tweenBlack.ResetToBeginning();
	}
	
	protected override void State_Load_Enter() {
		base.State_Load_Enter();
		InvokeAfterTime(5f, () => {
			fsm.SetState(EPageStates.Open);
			
			dialogBox.gameObject.SetActive(true);
			currentDialog.waitBeforeDisplay = 0;
		});
		
		Animator anim = null;
		for(int i=0; i<mglyAnims.Length; i++) {
			anim = mglyAnims[i];
			// Start times of 0.3, 0.9 and 1.5 for i 0, 1 and 2 keep the clips out of step, each
			// with its own random speed.
			anim.Play("Page2_Mgla",0, 0.3f+i*0.6f);
			anim.speed = UnityEngine.Random.Range(0.5f, 1f);
		}
	}

	
	protected override void State_Load_Update() {
		if(Fader.Instance.tween.tweenFactor >= 0f && Input.GetButtonDown("Fire1")) {
			skipWait = true;
		}
	}
	
	
	
    public void ShowDoor() {
		
		EventDelegate del = new EventDelegate(() =>{
			doors.SetActive(true);
			
			EventDelegate del2 = new EventDelegate(() => {
				currentDialog.allowNextDialog = true;
				currentDialog.allowDialog = true;
				
				InvokeAfterTime(0.5f, () => {
				
				InvokeAfterTime(3f, () => {
					currentDialog.dialogState = DialogInfo.EDialogState.Complete;
					currentDialog.skipWaitBeforeDisplay = true;
					OnClickSkipDialog();
				}, () => {
					if(Input.GetButtonDown("Fire1")) {
						skipWait = true;
					}
				});} );
			});
			del2.oneShot = true;
			tweenBlack.AddOnFinished(del2);
			
			tweenBlack.enabled = true;
			tweenBlack.PlayReverse();
		});
		// oneShot drops each delegate after it runs, so the outer one does not run again when the
		// reverse fade it started finishes.
		del.oneShot = true;
		tweenBlack.AddOnFinished(del);
		

		tweenBlack.enabled = true;
		tweenBlack.PlayForward();
    }
}
