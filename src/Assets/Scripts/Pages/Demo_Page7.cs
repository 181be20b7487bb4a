/*
 * Drives a scripted room scene through public step methods: the revolver, then matches with
 * flickering light and sparks, then lighting the room, then the door. PreparePage puts every prop
 * back in its hidden starting state and picks the first dialog by whether gameInfo is finished.
 * Most steps set allowNextDialog to false, so the dialog advances only when the step itself later
 * calls PlayNextDialog.
 */
using UnityEngine;

public class Demo_Page7 : BasePage {
	public GameObject szafyOpened;
	public GameObject revolver;
	public Animator revolverAnim;
	public GameObject[] hands; // hand where zapalka, pieec dloni / palce, dlon
	public GameObject jasneTlo; // jasne tlo
	public GameObject doorOpen;
	public Light2DProperitiesAnim lightProp; // w kodzie ustawia sila ognia
	public Animator lightPropAnim; // flickering ognia płycej - robier zależy do wypalenia gfx
	public ParticleSystem iskryParticles; //iskry z ręki daje się odpalić cząstki
	
	protected override void Awake() {
		base.Awake();
	}

	protected override void Start() {
		base.Start();
		// The opened wardrobes show only when currentDialogIndex is 2; PreparePage itself assigns
		// only 0 or 1.
		if(currentDialogIndex == 2) {
			szafyOpened.SetActive(true);
		}
		else {
			szafyOpened.SetActive(false);
		}
	}
	
	protected override void PreparePage() {
		base.PreparePage();
		revolverAnim.enabled = false;
		
		revolver.transform.localPosition = new Vector3(0, -14, 0);
		
		jasneTlo.SetActive(false);
		
		// With no gameInfo, the index keeps its current value.
		if(gameInfo != null) {
			if(gameInfo.isFinished) {
				currentDialogIndex = 1;
			}
			else {
				currentDialogIndex = 0;
			}
		}
		
		if(currentDialogIndex == 2) {
			szafyOpened.SetActive(true);
		}
		else {
			szafyOpened.SetActive(false);
		}
		
		doorOpen.SetActive(false);
		
		foreach(GameObject hand in hands) {
			// Hands start at y -20 and hidden; the revolver starts at y -14.
			hand.transform.localPosition = new Vector3(0, -20, 0);
			hand.SetActive(false);
		}
		
		lightPropAnim.enabled = false;
		// Passes zero as the first argument and keeps the current radius and colour. Turning
		// autoUpdate off stops the light from changing on its own.
		lightProp.SetProperties(0, lightProp.radius, lightProp.lightColor);
		
		lightProp.autoUpdate = false;
		
		StopIskry();
	}
	
	public void TryOpenDoor() {
		Debug.Log("Play sound TryOpenDoor");
		InvokeAfterTime(1, () => {
			dialogBox.DisplayLetterByLetter(currentDialog);
		});
	}

	public void ShowRevolver() {
		Debug.Log("ShowRevolver");
		revolverAnim.enabled = true;
		revolverAnim.Play("RevolverAnim", 0, 0f);
		// Blocks advancing; RevolverFinishEvent is the step that later plays the next dialog.
		currentDialog.allowNextDialog = false;
		
	}
	
	public void OpenSzafy() {
		Debug.Log("OpenSzafy");
		szafyOpened.SetActive(true);
		InvokeAfterTime(1, () => {
			dialogBox.DisplayLetterByLetter(currentDialog);
		});
	}
	
	public void RevolverFinishEvent() {
		Debug.Log("RevolverFinishEvent");
		// Waits 1 s, then up to 10 s that a Fire1 press can shorten through skipWait, before the
		// next dialog.
		InvokeAfterTime(1, () => {
		InvokeAfterTime(10.0f, () => {
			Debug.Log("RevolverFinishEvent");
			PlayNextDialog();
			// Set after PlayNextDialog, so it applies to whatever currentDialog is at that point.
			currentDialog.skipWaitBeforeDisplay = true;
		}, () => {
			if(Input.GetButtonDown("Fire1")) {
				skipWait = true;
			}
		});} );
	}
	
	public void ShowZapalki() {
		Debug.Log("ShowZapalki");
		currentDialog.allowNextDialog = false;
		revolverAnim.Play("HideRevolverShowZapalki", 0, 0f);
	}

	public void ZapalkaFiredEvent() {
		Debug.Log("ZapalkaFiredEvent");
		currentDialog.allowNextDialog = false;
		InvokeAfterTime(1, () => {
		// Same skippable wait as the revolver step, ending in LightTheRoom instead of a dialog.
		InvokeAfterTime(10.0f, () => {
			LightTheRoom();
		}, () => {
			if(Input.GetButtonDown("Fire1")) {
				skipWait = true;
			}
		});} );
	}
	
	public void StartZapalkiLightAnimation() {
		lightPropAnim.enabled = true;
		lightProp.autoUpdate = true;
		lightProp.enabled = true;
	}
	
	public void StopZapalkiLightAnimation() {
		lightPropAnim.enabled = false;
		// Same reset as PreparePage, and the light component is also disabled.
		lightProp.SetProperties(0, lightProp.radius, lightProp.lightColor);
		
		lightProp.autoUpdate = false;
		lightProp.enabled = false;
	}

	public void StartIskry() {
		iskryParticles.Play();
	}
	
	public void StopIskry() {
		iskryParticles.Stop();
	}

	public void LightTheRoom() {
		Debug.Log("LightTheRoom");
		currentDialog.allowNextDialog = false;
		// Shows the bright background and plays HideFireHands; RoomLightFinishEvent then moves on
		// to the next dialog.
		jasneTlo.SetActive(true);
		
		revolverAnim.enabled = true;
		revolverAnim.Play("HideFireHands", 0, 0f);
	}
	
	public void RoomLightFinishEvent() {
		Debug.Log("RoomLightFinishEvent");
		PlayNextDialog();
	}
	
	public void OpenDoor() {
		Debug.Log("OpenDoor Play Sound?");
		currentDialog.allowNextDialog = false;
		doorOpen.SetActive(true);
		InvokeAfterTime(0.5f, () => {
			PlayNextDialog();
		});
	}
	
	protected override void State_Load_Enter() {
		base.State_Load_Enter();
		
		SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_DARK_ROOM, 2f);
	}
}
