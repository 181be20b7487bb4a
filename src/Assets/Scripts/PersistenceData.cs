/*
 * Moves game state between the GameManager's subsystems and one SaveData object stored in a file
 * under Application.persistentDataPath through EasySerializer. Save gathers resources, books,
 * rooms, quests, gameplay history, achievements and chapters into SaveData and writes it. Load
 * first checks a save version kept in PlayerPrefs. It then either pushes the file's data back into
 * the managers or, when nothing was read, resets them and saves the defaults. useSave gates both,
 * and the editor menu items switch it on only for their own call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization;

public class PersistenceData : MonoBehaviour {
	[HideInInspector]
	public SaveData SaveData;
	
	GameManager _gameManager;
	public GameManager gameManager {
		get{
			// Looked up lazily through ASingleton; the setter lets another manager be used
			// instead.
			if(_gameManager == null) { // Just to be safe.
				_gameManager = ASingleton<GameManager>.Instance;
			}
			return _gameManager;
		}
		set { _gameManager = value; }
	}

	public bool useSave = true;
	
	string PlayerDataPath = "/BestSellerData.dat";
    /// <summary>
    /// A value of -1 turns off the version check in Load. Any other value that differs from the
    /// stored PlayerPrefs value wipes the save file, for example 3 against a stored 2, or against
    /// the -999 read on a first run.
    /// </summary>
    public int saveVersion = -1; // change it if you need to erase savedata.
	
	public void Save(){
		if (useSave == true) {
            SaveData.currentBookInfo = gameManager.gameResources.currentBookInfo;
            SaveData.booksInfos = gameManager.gameResources.booksInfos;
            SaveData.playerResources = gameManager.gameResources.playerResources;
            SaveData.RoomInfo = gameManager.gameResources.roomItemsInfos;
            
            // Quests and achievements are rebuilt from scratch on each save, so entries removed
            // from the managers don't linger and none are added twice.
            SaveData.quests.Clear();
            for (int i = 0; i < gameManager.questmanager.QuestPool.Count; i++)
            {
                QuestSaveData data = new QuestSaveData(gameManager.questmanager.QuestPool[i]);
                SaveData.quests.Add(data);
            }
            SaveData.gameplaysHistory = gameManager.gameplaysManager.gameplaysHistory;
            gameManager.gameplaysManager.needSave = false;

            // zapisujemy achievementy:
            SaveData.achievements.Clear();
            List<AchivementBase> ourAchivements = gameManager.achivevementManager.GetAllAchievements();
            for (int i = 0, c = ourAchivements.Count; i < c; i++) {
                SaveData.achievements.Add(new AchivSaveData(ourAchivements[i]));
            }

            SaveData.chaptersSaveData.Fill(gameManager.chaptersSO);
        
            // Serialization
			EasySerializer.SerializeObjectToFile(SaveData, Application.persistentDataPath + PlayerDataPath);
		}
	}
	
	public void Load (){
        int saveV = PlayerPrefs.GetInt("SaveVersion", -999);

        bool wrongSaveVersion = (saveVersion != -1 && saveV != saveVersion);
        // saving new save version if there is none or it is different, becouse we deleted old save
        PlayerPrefs.SetInt("SaveVersion", saveVersion);
        PlayerPrefs.Save();

        if (useSave == true) {
            if (wrongSaveVersion) { // if there was change in save data, delete old save file:
                // The old file is removed before the read below, so that read can't pick up data
                // in the old layout.
                DeleteSave();
            }
            // Deserialization
			SaveData data = null;
			data = (SaveData)EasySerializer.DeserializeObjectFromFile(
				Application.persistentDataPath + PlayerDataPath);
			// Each manager is refilled from the matching part of SaveData; achievements, quests
			// and chapters go through their own Fill methods.
			if (data != null){	
				this.SaveData = data;

                gameManager.gameResources.currentBookInfo = this.SaveData.currentBookInfo;
                gameManager.gameResources.booksInfos = this.SaveData.booksInfos;
                gameManager.gameResources.playerResources = this.SaveData.playerResources;
                gameManager.gameResources.roomItemsInfos = this.SaveData.RoomInfo;

                gameManager.gameplaysManager.gameplaysHistory = this.SaveData.gameplaysHistory;

                gameManager.achivevementManager.FillAchievementsFromSave(this.SaveData.achievements);
                gameManager.questmanager.FillQuestsFromSave(this.SaveData.quests);

                gameManager.chaptersSO.FillFromSave(this.SaveData.chaptersSaveData);
			}
			else { // jesli nie ma save data - zle wczytanie:
                // Nothing was read, so every manager is reset and Save then writes those defaults
                // straight away.
                gameManager.gameResources.ResetEverything();
                gameManager.questmanager.ResetAllQuests();
                gameManager.mapManager.ResetAllMaps();
                gameManager.gameplaysManager.gameplaysHistory.Clear();
                gameManager.achivevementManager.ResetAllAchivs();
                gameManager.chaptersSO.ResetAll();

                Save(); // jesli nie ma co wczytac - zapisujemy dla pewnosci
            }
        }
	}
    
	[ContextMenu("Save in Editor")]
	public void SaveInEditor() {
		// Forces useSave on for this call only and restores the previous value afterwards, so the
		// inspector setting is kept.
		bool prevUseSave = useSave;
		
		useSave = true;
		Save();
		useSave = prevUseSave;
	}

	[ContextMenu("Load in Editor")]
	public void LoadInEditor() {
		bool prevUserSave = useSave;
		
		useSave = true;
		Load();
		useSave = prevUserSave;
	}

	[ContextMenu("Reset Prog Tut in Editor")]
	public void ResetProgressTutorialEditor() {
        // Same reset as Load's empty case, plus ResetTutorial, and then saved even if useSave is
        // off.
        gameManager.gameResources.ResetEverything ();
        gameManager.questmanager.ResetAllQuests();
        gameManager.mapManager.ResetAllMaps();
        gameManager.gameResources.ResetTutorial ();
        gameManager.gameplaysManager.gameplaysHistory.Clear();
        gameManager.achivevementManager.ResetAllAchivs();
        gameManager.chaptersSO.ResetAll();

        SaveInEditor ();
	}

	[ContextMenu("Delete Save")]
	public void DeleteSave() {
		// A missing file is only logged, so calling this without a save just returns.
		if (!System.IO.File.Exists (Application.persistentDataPath + PlayerDataPath)) {
			Debug.Log ("NO FILE, cant delete: " + Application.persistentDataPath + PlayerDataPath);
			return;
		}
		System.IO.File.Delete (Application.persistentDataPath + PlayerDataPath);
		Debug.Log ("DELETED: " + Application.persistentDataPath + PlayerDataPath);
	}
	
	[ContextMenu("Show Src")]
	public void ShowSrc() {
		Debug.Log (Application.persistentDataPath + PlayerDataPath);
	}
	
}

/// <summary>
/// Holds everything written to the save file. ISerializable lets it use named keys, which
/// GetObjectData and the deserializing constructor must keep in step.
/// </summary>
[Serializable()]
public class SaveData : ISerializable {
	
    public BookInfo currentBookInfo;
    public List<BookInfo> booksInfos;
    public PlayerResources playerResources;
    public float Version = 0.1f;
    /// <summary>
    /// Starts with 11 empty slots; Save and Load replace it with the manager's array.
    /// </summary>
    public RoomItemInfo[] RoomInfo = new RoomItemInfo[11];
    public List<GameplayData> gameplaysHistory = new List<GameplayData>();
    public List<AchivSaveData> achievements = new List<AchivSaveData>();
    public List<QuestSaveData> quests = new List<QuestSaveData>();
    public ChaptersSaveData chaptersSaveData = new ChaptersSaveData();

    public SaveData() { }
	
	/// <summary>
	/// The first five keys must be present, or this constructor throws. The last four are read in
	/// try blocks, so a file written before they existed keeps the field initializers; for example,
	/// a missing m_Quests leaves quests as an empty list.
	/// </summary>
	public SaveData(SerializationInfo info, StreamingContext ctxt)
	{
        Version = (float)info.GetValue("m_version", typeof(float));
        
        currentBookInfo = (BookInfo)info.GetValue("m_curBI", typeof(BookInfo));
        booksInfos = (List<BookInfo>)info.GetValue("m_BIs", typeof(List<BookInfo>));

        playerResources = (PlayerResources)info.GetValue("m_Pres", typeof(PlayerResources));

        RoomInfo = (RoomItemInfo[])info.GetValue("m_roominfo", typeof(RoomItemInfo[]));
        
        try { // zawsze wskutek aktualizacji save poleci wyjatek, i tak z glowny generyczny problem serialize - tylko za te dane odpowiedzialny
            gameplaysHistory = 
                    (List<GameplayData>)info.GetValue("m_gHist", typeof(List<GameplayData>));
        }
        catch (Exception ex) {
            Debug.Log ("No gameplaysHistory was saved yet " + ex);
        }

        try { // zawsze wskutek aktualizacji save poleci wyjatek, i tak z glowny generyczny problem serialize - tylko za te dane odpowiedzialny
            achievements =
                    (List<AchivSaveData>)info.GetValue("m_Achiv", typeof(List<AchivSaveData>));
        }
        catch (Exception ex) {
            Debug.Log("No gameplaysHistory was saved yet " + ex);
        }

        try {
            quests = (List<QuestSaveData>)info.GetValue("m_Quests", typeof(List<QuestSaveData>));
        }
        catch (Exception ex) {
            Debug.Log("No quests were saved yet " + ex);
        }

        try {
            chaptersSaveData = (ChaptersSaveData)info.GetValue(
                "m_Chs", 
                typeof(ChaptersSaveData)
            );
        }
        catch (Exception ex) {
            Debug.Log("No chaptersSaveData was saved yet " + ex);
        }
    }
	
	/// <summary>
	/// Each key here must match the name read in the constructor. Renaming one makes older files
	/// lose that value or fail to load.
	/// </summary>
	public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
	{
        info.AddValue("m_version", Version);
        
        info.AddValue("m_curBI", currentBookInfo);
        info.AddValue("m_BIs", booksInfos);

        info.AddValue("m_Pres", playerResources);
        
        info.AddValue("m_roominfo", RoomInfo);
        info.AddValue("m_gHist", gameplaysHistory);
        info.AddValue("m_Achiv", achievements);
        info.AddValue("m_Quests", quests);

        info.AddValue("m_Chs", chaptersSaveData);
    }

    public void AddMinusCoin(int value)
    {

    }
}
