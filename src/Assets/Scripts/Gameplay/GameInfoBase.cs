/*
 * Defines the per-level configuration asset that every game mode builds on: theme, mode,
 * difficulty, star thresholds, bomb and Lupy settings, the gem spawn table, tasks and powerups.
 * Subclasses override the virtual task getters, AreGoalsCompleted, IsFailed and ResetTasks to add
 * their own tasks, while the base returns null from most getters and its IsFailed always returns
 * false. SetSpawnLogic and GetRandomSpawn both work on the spawnGemsLogic array, which is replaced
 * by a larger copy rather than grown in place when a new gem type is added.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public enum GamePlayType
{
    None,
    Standard,
    Zegarki,
    Keys,
    LightBulbs,
    Lupy,
    Puzzles
}

[System.Serializable]
public class GameInfoBase : ScriptableObject
{
    public AudioClip theme;
    public GamePlayType gameplayType;

    public GameMode mode;
    [Tooltip("Jesli mode ustawione na story, to wypelnic te pola")]
    public int difficulty;

    /// <summary>
    /// Not serialized, so it is false again whenever the asset is loaded; GameplaysManager reads it
    /// as the win flag for history.
    /// </summary>
    [NonSerialized]
    public bool isFinished;

    public BoardDrawerSO boardDrawer;
    public StarsScores stars;
    public BombLogic bombLogic;
    public LupyLogic lupyLogic;
    public Task_Score scoreTask;
    public string TUTORIAL_NAME = string.Empty;
    public int inkCost = 3;

    // logic for spawn gem
    public SpawnGemLogic[] spawnGemsLogic = new SpawnGemLogic[]
    {
        new SpawnGemLogic(Gem.TYPE.T_RED, true, 1, -1),
        new SpawnGemLogic(Gem.TYPE.T_GREEN, true, 1, -1),
        new SpawnGemLogic(Gem.TYPE.T_BLUE, true, 1, -1),
        new SpawnGemLogic(Gem.TYPE.Y_WHITE, true, 1, -1),
        new SpawnGemLogic(Gem.TYPE.T_YELLOW, true, 1, -1)
    };

    public List<Task_CollectSpecial> specialTasks = new List<Task_CollectSpecial>();
    public List<PowerupInfo> powersups = new List<PowerupInfo>();

    /// <summary>
    /// Only logs an error, so a level left with mode None still loads; every subclass calls this
    /// first and then sets its own gameplayType.
    /// </summary>
    protected virtual void OnEnable()
    {
        if (mode == GameMode.None)
            Debug.LogError("mode == GameMode.None - Set game mode!:: " + this.name);
    }

    /// <summary>
    /// Updates the first entry whose gemType matches and stops there; if none matches, the array is
    /// copied into a new one that is one slot longer with the new entry last, so any reference to
    /// the old array will not see it.
    /// </summary>
    public void SetSpawnLogic(Gem.TYPE type, bool isActive = true, float spawnProbability = 1f)
    {
        bool isDone = false;

        for (int i = 0; i < spawnGemsLogic.Length; i++)
        {
            if (spawnGemsLogic[i].gemType == type)
            {
                spawnGemsLogic[i].isActive = isActive;
                spawnGemsLogic[i].spwanProbability = spawnProbability;
                isDone = true;
                break;
            }    
        }

        if (!isDone)
        {
            SpawnGemLogic[] newArray = new SpawnGemLogic[spawnGemsLogic.Length + 1];
            spawnGemsLogic.CopyTo(newArray, 0);

            newArray[newArray.Length-1] = new SpawnGemLogic(type, isActive, spawnProbability);
            spawnGemsLogic = newArray;
            isDone = true;
        }
    }

    /// <summary>
    /// Returns one active entry, chosen by a shuffle followed by probability rolls, or null when
    /// nothing survives the filter.
    /// </summary>
    public SpawnGemLogic GetRandomSpawn(bool onlyBasics = false)
    {
        List<SpawnGemLogic> tmp = new List<SpawnGemLogic>(spawnGemsLogic);
        // With onlyBasics an entry is dropped if it is inactive or not a basic gem; without it
        // only inactive entries are dropped.
        tmp.RemoveAll(s => onlyBasics ? !s.isActive || !Gem.IsBasic(s.gemType) : !s.isActive);

        SpawnGemLogic tmpS = null;
        // Swaps each position with a random index in [0, Count); the int overload of Random.Range
        // excludes the upper bound, so randPos is always a valid index.
        for (int i = 0; i < tmp.Count; i++)
        {
            int randPos = UnityEngine.Random.Range(0, tmp.Count);
            tmpS = tmp[i];
            tmp[i] = tmp[randPos];
            tmp[randPos] = tmpS;
        }

        // Each entry whose spwanProbability beats a fresh roll is swapped into slot 0, so the last
        // entry to win ends up first. Example: with A at 0 and B at 0.5, A never wins because
        // Random.value is never negative, and B wins about half the time; when nothing wins, slot
        // 0 keeps whatever the shuffle put there.
        for (int i = 0; i < tmp.Count; i++)
        {
            tmpS = tmp[i];
            float randValue = UnityEngine.Random.value;

            if (tmpS.spwanProbability > randValue)
            {
                SpawnGemLogic tmp2 = tmp[0];
                tmp[0] = tmpS;
                tmp[i] = tmp2;
            }
        }

        // An empty list after filtering yields null, so callers must handle a missing spawn.
        if (tmp.Count > 0)
            return tmp[0];
        return null;
    }

    /// <summary>
    /// True only when the score task and every special task are complete; an empty specialTasks
    /// list counts as done, and scoreTask must be assigned or this throws.
    /// </summary>
    public virtual bool AreGoalsCompleted()
    {
        bool specialTask = true;
        for (int i = 0; i < specialTasks.Count; i++)
        {
            if (!specialTasks[i].IsCompleted())
            {
                specialTask = false;
                break;
            }
        }

        return scoreTask.IsCompleted() && specialTask;
    }

    /// <summary>
    /// The base level has no failure condition; each mode overrides this with its moves or time
    /// task.
    /// </summary>
    public virtual bool IsFailed()
    {
        return false;
    }

    /// <summary>
    /// Subclass overrides call this first and then reset their own tasks.
    /// </summary>
    public virtual void ResetTasks()
    {
        scoreTask.Reset();
        for (int i = 0; i < specialTasks.Count; i++)
            specialTasks[i].Reset();
    }

    #region GetTasks
    /// <summary>
    /// Task kinds the base does not hold return null here; each mode overrides only the getters for
    /// the tasks it declares.
    /// </summary>
    public virtual Task_MovesLeft GetTask_MovesLeft()
    {
        return null;
    }

    public virtual Task_TimeLeft GetTask_TimeLeft()
    {
        return null;
    }

    public virtual Task_ClearDarkFields GetTask_ClearDarkFields()
    {
        return null;
    }

    public virtual Task_UncoverImages GetTask_UncoverImages()
    {
        return null;
    }

    public virtual List<Task_CollectGems> GetTask_CollectGems()
    {
        return null;
    }

    public virtual List<Task_CollectSpecial> GetTask_CollectSpecials()
    {
        return specialTasks;
    }

    public virtual List<Task_Puzzle> GetTask_Puzzles()
    {
        return null;
    }

    public virtual Task_Score GetTask_Score()
    {
        return scoreTask;
    }
    #endregion
}
