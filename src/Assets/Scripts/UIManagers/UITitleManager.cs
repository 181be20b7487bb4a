using UnityEngine;

public class UITitleManager : ASimpleSingleton<UITitleManager>
{
    public UIRamkaSettings uiRamkaSettings;
    public UIRamkaLanguage uiRamkalanguage;

    public bool showHeadphones = false;
	
	//---------------------------------------
	/// <summary>
    /// Unity method.
    /// </summary>
	protected override void Awake()
	{
		base.Awake();
	}
	
    //---------------------------------------
    /// <summary>
    /// Unity method.
    /// </summary>
	void Start () 
    {
        MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_MENU, 2.0f);
        // The flag is cleared whether or not showHeadphones is set, so the prefab is added only on
        // a menu load that still finds the flag true.
        if (ASingleton<GameManager>.Instance.isFirstLoadMenuScene)
        {
            ASingleton<GameManager>.Instance.isFirstLoadMenuScene = false;
            if (showHeadphones)
            {
                // Loads a prefab named "Headphones" from a Resources folder and parents it under
                // this object.
                NGUITools.AddChild(gameObject, Resources.Load<GameObject>("Headphones"));
            }
        }
	}

    //---------------------------------------
    /// <summary>
    /// Called with click to title summary level.
    /// </summary>
    public void OnPlay()
    {
        ASingleton<GameManager>.Instance.LoadLevel("Map", true, 0.25f);
        MonoBehaviourSingleton<SndManager>.Instance.PlayPaperTab();
    }

    //---------------------------------------
    /// <summary>
    /// Called with click to options title button.
    /// </summary>
    public void OnOptions()
    {
        uiRamkaSettings.OpenWindow();
        MonoBehaviourSingleton<SndManager>.Instance.PlayPaperTab();
    }

    //---------------------------------------
    /// <summary>
    /// Akcja uruchamiana w momencie przycisnięcia przycisku WYJŚCIE w menu gry.
    /// </summary>
    public void OnExitApplication()
    {
		// Has no effect in the Unity editor.
		Application.Quit();
    }
}
