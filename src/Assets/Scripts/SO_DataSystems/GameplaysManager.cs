/*
 * Records the outcome of each finished gameplay and raises a first-win event. On each end-game
 * event the manager checks whether the level was already in history and was finished, raises the
 * first-win event when it was not yet recorded, then appends a GameplayData snapshot and saves
 * persistence data. GameplayData holds the level's container id, mode, gameplay type and finished
 * flag. Subscription happens in Start and is removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[System.Serializable]
public class GameplayData
{
    public int id;
    public GameMode mode;
    public GamePlayType gameType;
    public bool isWin;

    public GameplayData(int id, GameMode mode, GamePlayType gameType, bool isWin)
    {
        this.id = id;
        this.isWin = isWin;
        this.mode = mode;
        this.gameType = gameType;
    }

    public GameplayData(GameInfoBase gameplay)
    {
        // Needs GameManager.Instance and its gameplaysContainer to exist when the snapshot is
        // taken.
        this.id = GameManager.Instance.gameplaysContainer.GetGameplayID(gameplay);
        this.isWin = gameplay.isFinished;
        this.mode = gameplay.mode;
        this.gameType = gameplay.gameplayType;
    }
}



public class GameplaysManager : MonoBehaviour
{
    [System.NonSerialized]
    public bool needSave;
    public List<GameplayData> gameplaysHistory = new List<GameplayData>();


    void Start()
    {
        EventManager.OnGameplayEvent_EndGame += OnEndGame;
    }

    /// <summary>
    /// Null levels are ignored; otherwise every call appends, so replaying a level adds another
    /// entry.
    /// </summary>
    public void AddToHistory(GameInfoBase gameplay)
    {
        if (gameplay == null)
            return;

        var id = GameManager.Instance.gameplaysContainer.GetGameplayID(gameplay);
        var win = gameplay.isFinished;

        GameplayData gameData = new GameplayData(gameplay);
        gameplaysHistory.Add(gameData);
        // Marks history as unsaved; OnEndGame clears the flag after saving.
        needSave = true;
    }

    public bool IsInHistory(GameInfoBase gameplay)
    {
        if (gameplay == null)
            return false;

        if (gameplaysHistory.Count <= 0)
            return false;

        if (gameplaysHistory.Find(g => g.id == gameplay.GetInstanceID()) != null)
            return true;

        return false;
    }


    void OnDestroy()
    {
        EventManager.OnGameplayEvent_EndGame -= OnEndGame;
    }


    /// <summary>
    /// The first-win check must run before AddToHistory, because once the level is recorded
    /// IsInHistory finds it and the event cannot fire.
    /// </summary>
    void OnEndGame(GameLogic gameLogic)
    {
        if (gameLogic == null || gameLogic.currentGamePlay == null)
            return;

        if (!IsInHistory(gameLogic.currentGamePlay) && gameLogic.currentGamePlay.isFinished)
        {
            EventManager.Trigger_OnGameplayEvent_WinFirstTime(gameLogic);
        }

        AddToHistory(gameLogic.currentGamePlay);
        GameManager.Instance.persistenceData.Save();
        needSave = false;
    }
}
