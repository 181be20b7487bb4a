/*
 * Adds the references needed by gameplay tutorials, filled from singletons in Initialize after the
 * base references, plus a helper that blends a value between 16:9 and 4:3 screens.
 */
using UnityEngine;

//---------------------------------------
/// <summary>
/// Klasa bazowa dla tutoriali w pierwszej przygodzie gracza
/// </summary>
public class TutorialChapterBase : TutorialBase
{
	
	#region PROTECTED

	protected GameLogic					gameLogic;
	protected HUDGameplay				hudGameplay;
	
	protected GameInfoBase 				currentGamePlay;
	protected InputController 			inputController;
	
	protected TutorialsManager			tutManager;
	protected LineDrawer 				lineDrawer;
	
	protected GameObject 				overlayPanel;
	
	protected PowerupsLogic				powerupLogic;
	
	protected int EmptyState;

    #endregion
    #region OVERRIDE

    protected override void Initialize()
    {
        // Must run first because it sets gameManager, which currentGamePlay is read from below.
        base.Initialize();

        // Hash of the animator state name, for comparison with animator state hashes.
        EmptyState = Animator.StringToHash("Empty");

        gameLogic		= ASimpleSingleton<GameLogic>.Instance;
        hudGameplay		= ASimpleSingleton<HUDGameplay>.Instance;
        currentGamePlay	= gameManager.currentGameplay;

        inputController	= MonoBehaviourSingleton<InputController>.Instance;

        tutManager		= ASimpleSingleton<TutorialsManager>.Instance;
        lineDrawer		= tutManager.lineDrawer;
        
        overlayPanel	= hudGameplay.overlayPanel;
        
        powerupLogic	= gameLogic.powerLogic;
    }
	
	#endregion

	#region STATIC
		
	//---------------------------------------
	/// <summary>
	/// 	Zwraca przelicznik wartoœci
	/// </summary>
    /// <param name="val16x9"> wartoœæ dla ekranu 16x9</param>
	/// <param name="val4x3"> wartoœæ dla ekranu 4x3</param>
	public static float LerpValuesByAspects( float val16x9, float val4x3 )
	{
		float width_4x3  	= 1.33333334f;
		float width_16x9 	= 1.77777779f;
		
		float factor =  ( (float)Screen.width / (float)Screen.height);
		
		// t = (1.7778 − aspect) / 0.4444, clamped to 0..1 by Mathf.Lerp. So 16:9 gives val16x9,
		// 4:3 gives val4x3, 16:10 (1.6) gives t = 0.4, and anything wider than 16:9 stays at
		// val16x9.
		return Mathf.Lerp(val16x9, val4x3, Mathf.Lerp(0, 1, (width_16x9 - factor) / (width_16x9 - width_4x3) ) );
	}
	#endregion
}
