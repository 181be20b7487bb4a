/*
 * Acts as the scene-wide singleton that starts the game, switches scenes, stores player options
 * and picks which gameplay level to run. On Start it settles the language, loads the localization
 * CSV, picks a default gameplay, resets the finished flag and tasks of every story and endless
 * level, and then initializes the quest manager. Every scene change goes through LoadLevel, and
 * isLoadingScene blocks overlapping loads. LoadGameplay, PlayNextEndlessChapter and
 * PlayRandomEndlessByDifficulty choose a level and then load the "Gameplay" scene. The option
 * accessors keep their values in PlayerPrefs as 1 or 0.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameManager : ASingleton<GameManager>
{    
    public ChaptersSO chaptersSO;
    public GameObject confirmRamkaBig;
    public GameObject titleBookRamka;
    public GameResources gameResources;
    public QuestManager questmanager;    
    public MapManager mapManager;
    public AchievementManager achivevementManager;
    public GameplaysManager gameplaysManager;
    public GameStoryInfo currentGameStoryInfo;
    private LoadingClock _loadingClock;
    private LoadingMaszyna _loadingMaszyna;
    public string language = "English [EN]";
    public bool forceLanguage = false;
    /// <summary>
    /// Set when LoadLevel begins and cleared when the load finishes; while it is true, further
    /// LoadLevel calls return without doing anything.
    /// </summary>
    private bool isLoadingScene = false;

    [NonSerialized] public bool wasPublishClicked = false;
    [NonSerialized] public bool openMap = false;

    public GameplaysContainerSO gameplaysContainer;
    public GameInfoBase currentGameplay;
    PersistenceData _persistenceData;

    /// <summary>
    /// PlayNextEndlessChapter reads this: true picks a level by the current book's difficulty
    /// index, false picks any endless level.
    /// </summary>
    [Tooltip("true = losuje z tablicy diffiluties, false = all random endless")]
    public bool useEndlessDiffuculties = false;

    public LoadingClock loadingClock
    {
        get
        {
            // The cache is checked on every access, so a destroyed clock is found again in the
            // scene, or else created from the "LoadingClock" prefab in Resources.
            if (_loadingClock == null)
                _loadingClock = FindObjectOfType<LoadingClock>();
            
            if (_loadingClock == null)
                _loadingClock = Instantiate(Resources.Load<LoadingClock>("LoadingClock")) as LoadingClock;
            return _loadingClock; 

        }
    }

    public LoadingMaszyna loadingMaszyna
    {
        get
        {
            // Resolved the same way as loadingClock, using the "LoadingMaszyna" prefab as the last
            // resort.
            if (_loadingMaszyna == null)
                _loadingMaszyna = FindObjectOfType<LoadingMaszyna>();
            if (_loadingMaszyna == null)
                _loadingMaszyna = Instantiate(Resources.Load<LoadingMaszyna>("LoadingMaszyna")) as LoadingMaszyna;
            return _loadingMaszyna; 
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Unity's overloaded == reports a destroyed object as null, so if base.Awake destroyed
        // this instance, the log below is skipped.
        if (this == null)
            return;

        Debug.Log("Awake " + transform.name);
    }

    public PersistenceData persistenceData
    {
        get
        {
            // Cached from a component on the same GameObject; this stays null if there is no such
            // component.
            if (_persistenceData == null)
                _persistenceData = GetComponent<PersistenceData>();
            return _persistenceData;
        }
    }

    [HideInInspector]
    public bool isFirstLoadMenuScene = true;

    private void Start()
    {
        Application.targetFrameRate = 60;

        // When forceLanguage is set, the inspector value of language is used as it is and is still
        // saved to PlayerPrefs below.
        if(!forceLanguage)
        {
            string PrefvalueStr = PlayerPrefs.GetString("Language", String.Empty);
            if (String.IsNullOrEmpty(PrefvalueStr))
            {
                // Only these six system languages are mapped; any other leaves the string empty,
                // which fails the known-language check and falls back to English.
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.English:
                        PrefvalueStr = "English";
                        break;
                    case SystemLanguage.French:
                        PrefvalueStr = "French";
                        break;
                    case SystemLanguage.German:
                        PrefvalueStr = "German";
                        break;
                    case SystemLanguage.Polish:
                        PrefvalueStr = "Polish";
                        break;
                    case SystemLanguage.Russian:
                        PrefvalueStr = "Russian";
                        break;
                    case SystemLanguage.Spanish:
                        PrefvalueStr = "Spanish";
                        break;
                    default:
                        break;
                }
                
            }
            bool isFindLanguage = false;
            var knownLanguages = Localization.knownLanguages;
            foreach (string known in knownLanguages)
            {
                if (known == PrefvalueStr)
                {
                    isFindLanguage = true;
                    break;
                }
            }
            if(!isFindLanguage)
            {
                PrefvalueStr = "English";
                Debug.Log("Cant find Language key: "+ PrefvalueStr+" - set english");
            }
            language = PrefvalueStr;
        }

		// Saving the choice means the next launch takes the PlayerPrefs branch and skips the
		// system-language lookup.
		Localization.language = language;
		PlayerPrefs.SetString("Language", language);
        Debug.Log("Current Language: " + language);

        // A local CSV has no yield before LoadCSV, so it is parsed before StartCoroutine returns;
        // a URL-style path finishes on a later frame.
        LoadLocalization();

        // A gameplay assigned in the inspector is kept; otherwise a random level of difficulty 0
        // is picked.
        if (currentGameplay == null)
            currentGameplay = gameplaysContainer.GetRandomLevelByDifficulty(0, false, false);

        // Null slots are skipped; every other endless and story level starts the session
        // unfinished, with its tasks reset.
        for (int i = 0; i < gameplaysContainer.endless.Count; i++)
        {
            if (gameplaysContainer.endless[i] != null)
            {
                gameplaysContainer.endless[i].isFinished = false;
                gameplaysContainer.endless[i].ResetTasks();
            }
        }

        for (int i = 0; i < gameplaysContainer.story.Count; i++)
        {
            if (gameplaysContainer.story[i] != null)
            {
                gameplaysContainer.story[i].isFinished = false;
                gameplaysContainer.story[i].ResetTasks();
            }
        }

        if (currentGameplay != null)
        {
            currentGameplay.isFinished = false;
            currentGameplay.ResetTasks();
        }

        // Initialize runs after the language and the default gameplay are set up.
        if (questmanager == null)
            questmanager = GetComponent<QuestManager>();
        questmanager.Initialize();
    }

    void Update()
    {
        
    }

    void OnApplicationPause(bool value)
    {
        if (value)
        {
            if (Debug.isDebugBuild) NGUIDebug.Log("paused");
        }
        else
        {
            if (Debug.isDebugBuild) NGUIDebug.Log("resumed");
        }
    }

    #region resources and prices and awards

    /// <summary>
    /// The enum value minus one is the index, so value 1 maps to roomItemsInfos[0]; value 0 would
    /// index -1 and throw.
    /// </summary>
    public RoomItemInfo GetRoomItemInfo(EMenuRoomItem itemType)
    {
        return gameResources.roomItemsInfos[(int)itemType - 1];
    }

    #endregion

    #region load levels

    public void LoadLevel(string levelName, bool waitForFade = true, float customFadeTime = -1)
    {
        if (isLoadingScene)
            return;
        isLoadingScene = true;

        //Fader
        if(Fader.Instance != null)
        {
            // A customFadeTime of zero or less uses the fader's default duration.
            if(customFadeTime <= 0)
                Fader.Instance.Play(false,null);
            else
                Fader.Instance.Play(false, null, 0, customFadeTime);
        }

        // Menu↔Map, Credits→Menu and any load of Credits skip the loading clock and use only the
        // fade; every other change shows the clock and loads asynchronously.
        if ((Application.loadedLevelName.Equals("Menu") && levelName.Equals("Map"))
            || (Application.loadedLevelName.Equals("Map") && levelName.Equals("Menu"))
            || (Application.loadedLevelName.Equals("Credits") && levelName.Equals("Menu"))
            ||levelName.Equals("Credits"))
        {
            if(loadingClock.isOpen)
                loadingClock.Hide(null);
            
            if (waitForFade)
            {
                StartCoroutine(Do_LevelLoadFade(levelName,customFadeTime));
            }
            else
            {
                // The synchronous load clears the flag at once, because no coroutine is left to
                // clear it.
                Application.LoadLevel(levelName);
                isLoadingScene = false;
            }
        }
        else
        {
            loadingClock.Show(() => 
            {
                // Started by name, so the coroutine begins only after the clock's show callback
                // fires.
                StartCoroutine("Do_LevelLoad", levelName);
            });
        }                       
    }

    IEnumerator Do_LevelLoadFade(string levelName, float customFadeTime = -1)
    {
        Fader fader = Fader.Instance;
        if (fader != null)
        {
            // If the fader is partly visible, it is played again with false and given a frame, and
            // then the loop waits until tweenFactor reaches 0 before loading.
            if (fader.tween.tweenFactor > 0)
            {
                if(customFadeTime <= 0)
                    fader.Play(false);
                else
                    fader.Play(false,null,0,customFadeTime);
                                
                yield return null;
            }
            while (fader.tween.tweenFactor > 0)
            {
                yield return null;
            }
        }

        // The flag is cleared before the load call, so the next scene can call LoadLevel straight
        // away.
        isLoadingScene = false;
        Application.LoadLevel(levelName);
    }

    IEnumerator Do_LevelLoad(string levelName)
    {
        isLoadingScene = true;
        AsyncOperation async = Application.LoadLevelAsync(levelName);
        yield return async;
        // Two more frames pass after the async load completes, and only then are the loading
        // screens hidden and the fader played with true.
        yield return null;
        yield return null;
        if (loadingClock.isOpen)
            loadingClock.Hide(null);

        if (loadingMaszyna.isOpen)
            loadingMaszyna.Hide(null);

        //Fader
        if(Fader.Instance != null)
            Fader.Instance.Play(true);

        isLoadingScene = false;
    }

    #endregion
    
    #region options

    public static bool IsMusic()
    {    
        // An unset key defaults to 1, so music counts as on.
        return PlayerPrefs.GetInt("Music", 1) == 1 ? true : false;
    }

    public static void SetMusic(bool value)
    {               
        PlayerPrefs.SetInt("Music", value ? 1 : 0);
        
        // Without a live SndManager only the preference is stored; with one, the mute flag is set
        // and also applied through SetMuteMusic.
        SndManager t = SndManager.Instance;
        if (t)
        {
            t.muteMusic = !value;            
            t.SetMuteMusic(!value);
        }
    }

    public static bool IsSound()
    {
        return PlayerPrefs.GetInt("Sound", 1) == 1 ? true : false;
    }

	public static void SetSound(bool value)
	{
		PlayerPrefs.SetInt("Sound", value ? 1 : 0);

		SndManager t = SndManager.Instance;
		if (t)
		{
			// Only the flag is set here; unlike music, no apply call is made.
			t.muteSfx = !value;
		}
	}

    public static bool IsWindowed()
    {
        // An unset key defaults to 0, which means fullscreen.
        return PlayerPrefs.GetInt("Windowed", 0) == 1 ? true : false;
    }

    public static void SetWindowed(bool value)
    {
        PlayerPrefs.SetInt("Windowed", value ? 1 : 0);

        Screen.fullScreen = !value;
        if(!value)
        {
        }
    }
    
    #endregion

    #region Localization

    [ContextMenu("LoadLocalization")]
    public void LoadLocalization()
    {
        // Stopping by name first keeps repeated calls from running two loads of the CSV at once.
        StopCoroutine("Do_LoadLocalization");
        StartCoroutine("Do_LoadLocalization");
    }

    public IEnumerator Do_LoadLocalization()
    {
        string filePath = Path.Combine(Application.streamingAssetsPath, "Localization.csv");
        // A path containing "://" cannot be checked with File.Exists, so it skips that check and
        // is read through WWW; a plain path must exist on disk.
        if (!filePath.Contains("://") && !File.Exists(filePath))
        {
            Debug.LogError("No file: " + filePath);
            yield break;
        }

        byte[] bytes;
        if (filePath.Contains("://"))
        {
            WWW www = new WWW(filePath);
            yield return www;
            bytes = www.bytes;
        }
        else
        {
            bytes = File.ReadAllBytes(filePath);
        }
        Localization.LoadCSV(bytes, false);

        // The delegate is invoked first, and then every UIRoot is sent "OnLocalize" so that
        // widgets refresh their text.
        if (Localization.onLocalize != null)
            Localization.onLocalize();

        /* Notify all widgets of the change */
        UIRoot.Broadcast("OnLocalize");
    }

    IEnumerator Do_ResolutionCheck()
    {
        yield return null;
        yield return null;

        Resolution[] resolutions = Screen.resolutions;
        int resIndex = 0;
        while (true)
        {
            if (Input.GetKeyUp(KeyCode.Alpha1))
            {
                // Each release of key 1 applies the next entry in windowed mode and reloads the
                // current scene; with 3 resolutions the presses apply index 0, 1, 2, 0.
                Resolution res = resolutions[resIndex % resolutions.Length];
                Screen.SetResolution(res.width, res.height, false);
                resIndex = (resIndex + 1) % resolutions.Length;
                Application.LoadLevel(Application.loadedLevelName);
            }
            yield return null;
        }
    }

    #endregion
    
    #region notifications

    public static bool IsNotifications()
    {
        // An unset key defaults to 1, meaning enabled; SetNotifications only stores the value.
        return PlayerPrefs.GetInt("Notifications", 1) == 1 ? true : false;
    }

    public static void SetNotifications(bool value)
    {
        PlayerPrefs.SetInt("Notifications", value ? 1 : 0);        
    }

    #endregion

    public void PlayNextEndlessChapter()
    {
        if(useEndlessDiffuculties)
        {
            // The difficulty comes from the current book's type and volume as reported by
            // gameResources.
            int difficultyIndex = gameResources.GetBookDifficultyIndex(gameResources.currentBookInfo.type, gameResources.currentBookInfo.volume);
            
            currentGameplay = gameplaysContainer.GetRandomLevelByDifficulty(difficultyIndex, true, true);
        
            LoadGameplay(currentGameplay);
        
        }else{
            currentGameplay = gameplaysContainer.GetRandomEndless(true, true);
            LoadGameplay(currentGameplay);           
        }
    }

    private void PlayRandomEndlessByDifficulty(int difficultyIndex, bool reset = true)
    {
        Debug.Log("difficultyIndex " + difficultyIndex);
        currentGameplay = gameplaysContainer.GetRandomLevelByDifficulty(difficultyIndex, true, true);
        // A null result logs and returns, leaving currentGameplay null and loading nothing.
        if(currentGameplay == null)
        {
            Debug.LogError("no such difficultyIndex: " + difficultyIndex.ToString());
            return;
        }

        LoadGameplay(currentGameplay, reset);
    }

    public void LoadGameplay(GameInfoBase gameplayToLoad, bool reset = true)
    {
        // This is assigned before the null check, so a null argument also clears currentGameplay.
        currentGameplay = gameplayToLoad;
        if (gameplayToLoad == null)
        {
            Debug.LogError("LoadGameplay: gameplayToLoad == null");
            return;
        }
        currentGameplay.ResetTasks();
        currentGameplay.isFinished = false;

        LoadLevel("Gameplay", true, -1);
    }


    public int GetDifficultyIndex()
    {
        BookInfo currentBook = gameResources.currentBookInfo;
        int difficultyCount = gameplaysContainer.difficulties.Count;
        int bookGameplayCount = gameResources.bookSettings.Req_Saga;
        int gameplaysPlayedinBook = currentBook.gameplayCount;
        // Past Req_Saga the count is shifted back by Req_Saga_Next only once; with the defaults,
        // 14 becomes 10 and 20 becomes 16.
        if (gameplaysPlayedinBook > bookGameplayCount)
            gameplaysPlayedinBook -= gameResources.bookSettings.Req_Saga_Next;

        int extraDifficulty = 0;
        // Adds 2 when the next gameplay is the one that reaches a book milestone; with the
        // defaults, count 3 gives 3+1 == Req_Volume_2.
        if (gameplaysPlayedinBook + 1 == gameResources.bookSettings.Req_Saga + gameResources.bookSettings.Req_Saga_Next)
            extraDifficulty = 2;
        else if (gameplaysPlayedinBook + 1 == gameResources.bookSettings.Req_Saga)
            extraDifficulty = 2;
        else if (gameplaysPlayedinBook + 1 == gameResources.bookSettings.Req_Volume_3)
            extraDifficulty = 2;
        else if (gameplaysPlayedinBook + 1 == gameResources.bookSettings.Req_Volume_2)
            extraDifficulty = 2;
        else if (gameplaysPlayedinBook + 1 == gameResources.bookSettings.Req_Novel)
            extraDifficulty = 2;
        else if (gameplaysPlayedinBook + 1 == gameResources.bookSettings.Req_Novella)
            extraDifficulty = 2;
        else if (gameplaysPlayedinBook + 1 == gameResources.bookSettings.Req_ShortStory)
            extraDifficulty = 2;

        Debug.Log("extraDifficulty:" + extraDifficulty);

        // Mathf.Lerp clamps t to 0..1 and the int cast truncates. With 5 difficulties and Req_Saga
        // 12, count 3 gives Lerp(0,4,3/11)=1.09→1, then +2=3, and Min keeps 3; count 16 clamps to
        // 4.
        int difficultyIndex = (int)Mathf.Lerp(0, difficultyCount - 1, ((float)gameplaysPlayedinBook / ((float)bookGameplayCount - 1)));
        difficultyIndex += extraDifficulty;
        difficultyIndex = Mathf.Min(difficultyIndex, difficultyCount - 1);
        return difficultyIndex;
    }

    public static UIRamkaConfirm CreateConfirmBoxBig(
        string textInfo,
        GameObject parent,
        Action onAccept = null,
        Action onCancel = null,
        Action onOpen = null,
        int depth = -1,
        int fontSize = -1,
        string boxType = "YesNo",
        float setMaskTime = 0.1f)
    {
        // The prefab is read from the singleton, so GameManager.Instance must exist; the box is
        // added as a child of parent through NGUITools.
        GameObject box = NGUITools.AddChild(parent, GameManager.Instance.confirmRamkaBig);
        UIRamkaConfirm ramka = box.GetComponent<UIRamkaConfirm>();

        ramka.Initialize(textInfo, onAccept, onCancel, onOpen, depth, fontSize, boxType);
        // Clicks on the box are allowed only after setMaskTime, 0.1 seconds by default.
        ramka.allowClickAfterTime = setMaskTime;
        ramka.OpenWindow();
        return ramka;
    }

    public static UIRamkaTitleBook CreateTitleBookBox(
        string textInfo,
        GameObject parent,
        Action onAccept,
        Action onCancel = null,
        Action onOpen = null,
         int depth = -1)
    {
        // Unlike CreateConfirmBoxBig, no OpenWindow or click delay is applied here; the
        // initialized box is simply returned.
        GameObject box = NGUITools.AddChild(parent, GameManager.Instance.titleBookRamka);
        UIRamkaTitleBook ramka = box.GetComponent<UIRamkaTitleBook>();

        ramka.Initialize(textInfo, onAccept, onCancel, onOpen, depth);

        return ramka;
    }
}
