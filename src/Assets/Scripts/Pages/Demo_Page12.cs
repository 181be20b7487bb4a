/*
 * Holds a door animation back during load. PreparePage turns the animator off and puts door_1 and
 * framuga back in place, and load entry turns the animator on after 5 seconds. DoorOpenFinishEvent
 * sets the page state to Open.
 */
using UnityEngine;

public class Demo_Page12 : BasePage {
	public Animator anim;
	
	public GameObject door_1;
	public GameObject framuga;
	
	
	protected override void Awake() {
		base.Awake();
	}

	protected override void Start() {
		base.Start();
	}
	
	public void OpenDoor() {
	}
	
	protected override void PreparePage() {
		base.PreparePage();
		anim.enabled = false;
		door_1.SetActive(true);
		door_1.transform.position = Vector3.zero;
		door_1.transform.localRotation = Quaternion.identity;
		
		framuga.transform.position = new Vector3(-10.05f, 0f, 0f);
	}
	
	protected override void State_Load_Enter() {
		base.State_Load_Enter();
		InvokeAfterTime(5f, () => {
			anim.enabled = true;
		});
	}
	
	protected override void State_Load_Update() {
		// Replaces the base load update: Fire1 sets skipWait while the fader's tween factor is not
		// negative.
		if(Fader.Instance.tween.tweenFactor >= 0f && Input.GetButtonDown("Fire1")) {
			skipWait = true;
		}
	}
	
	public void DoorOpenFinishEvent() {
		Debug.Log("DoorOpenFinishEvent");
		fsm.SetState(EPageStates.Open);
	}
}
