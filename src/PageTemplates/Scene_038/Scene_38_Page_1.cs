/*
 * Page that parks the reka_wytrych child and animDoor's two children at fixed poses with their
 * animators off. On entering the load state it raises T_STORY_GROZA and T_STORY_SZCZURY and calls
 * PlayWytrychy. PlayHandWytrychHide chains three steps: after half a second "Anim_HandWytrychHide"
 * plays, when it ends "Anim_MurderDoor" plays on animDoor, and when that ends the current dialog
 * is shown letter by letter.
 */
using UnityEngine;

public class Scene_38_Page_1 : BasePage 
{ 
	
	
	
	public Animator animHandHide;
	public Animator animDoor;
	
	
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
		  
		animHandHide.enabled = false;
		animHandHide.transform.FindChild("reka_wytrych").localPosition = new Vector3(-4.03f, -2.46f, 0);
		// Rotation is reset here as well as position, unlike the matching reset in
		// Scene_37_Page_2.
		animHandHide.transform.FindChild("reka_wytrych").localRotation = Quaternion.Euler(0,0,-3.595032f);
		
		animDoor.enabled = false;       
		animDoor.transform.FindChild("03_2_drzwi_lewe").localPosition = new Vector3(-5.87f, 0, 0);
		animDoor.transform.FindChild("03_3_drzwi_prawe").localPosition = new Vector3(5.86f, 0, 0);
		
		
	}
	
	protected override void State_Load_Enter()
	{
		base.State_Load_Enter();
		
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_GROZA, 2);
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_SZCZURY, 2);
		
		MonoBehaviourSingleton<SndManager>.Instance.PlayWytrychy();
	}
	
	void PlayHandWytrychHide()
	{
		InvokeAfterTime(0.5f, ()=>{
	 
			animHandHide.enabled = true;
			animHandHide.Play("Anim_HandWytrychHide",0,0);
			
			WaitForAnimationFinish(animHandHide, "Anim_HandWytrychHide", ()=>{
				animDoor.enabled = true;
				animDoor.Play("Anim_MurderDoor",0,0);
				
				WaitForAnimationFinish(animDoor, "Anim_MurderDoor", ()=>{
					DisplayLetterByLetterCurDialog();
				});
			});
		});
		
		
		
	}
}
