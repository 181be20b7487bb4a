/*
 * Page with two sprites, animGazeta and animZakreslenie, that start fully transparent with their
 * animators off. PlayGazeta fades them in one after the other, pausing half a second before each
 * fade and after the last, and only then shows the current dialog letter by letter.
 * T_STORY_CHEERFUL is raised on opening and silenced once closeDuration has passed after closing
 * begins.
 */
using UnityEngine;

public class Scene_31_Page_1 : BasePage 
{ 
	public Animator animGazeta;
	public Animator animZakreslenie;
	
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
		//Tutaj mozna zinicjalizowac zmienne itp
		
		animGazeta.enabled = false;
		animGazeta.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
		
		animZakreslenie.enabled = false;
		animZakreslenie.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
	}

	protected override void State_Open_Enter()
	{
		base.State_Open_Enter();
		
		// 8. Natężenie podkładu -> analogicznie do natężenia z poprzedniej grziby, ścieżka 25
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_CHEERFUL, 2);

	}
	
	protected override void State_Closing_Enter()
	{
		base.State_Closing_Enter();
		
		InvokeAfterTime(closeDuration, ()=>{
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_CHEERFUL, 2f);
		});
	}

	void PlayGazeta()
	{
		InvokeAfterTime(0.5f, ()=>{
			
			animGazeta.enabled = true;
			animGazeta.Play("Anim_FadeIn",0,0);
			WaitForAnimationFinish(animGazeta, "Anim_FadeIn", ()=>{
				InvokeAfterTime(0.5f, ()=>{
					animZakreslenie.enabled = true;
					animZakreslenie.Play("Anim_FadeIn",0,0);
					// The nesting sets the order: this fade starts only after the first one
					// reports finished, and the dialog waits for both.
					WaitForAnimationFinish(animZakreslenie, "Anim_FadeIn", ()=>{
						InvokeAfterTime(0.5f, ()=>{
							DisplayLetterByLetterCurDialog();
						});
					});
				});				
			});
		});
	}
}
