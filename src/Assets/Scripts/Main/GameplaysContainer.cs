/*
 * Holds the gameplay assets for story, endless, tutorial and difficulty-grouped play, and picks
 * random ones while avoiding repeats. Each pick records its result in a non-serialized
 * already-played list, and that list is cleared once every entry has been used, so a new cycle
 * starts. The endless pool and each difficulty group keep separate histories.
 * GetRandomLevelByDifficultyFromStart walks the groups in order and finishes one group before it
 * moves to the next.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DifficultyGroup
{
    /// <summary>
    /// Not serialized, so the play history is not stored with the asset and is empty after it
    /// loads.
    /// </summary>
    [System.NonSerialized]
    public List<GameInfoBase> alreadyPlayed = new List<GameInfoBase>();
    public List<GameInfoBase> gameplays = new List<GameInfoBase>(); 
}

[System.Serializable]
public class GameplaysContainerSO : ScriptableObject 
{
    public List<GameInfoBase> story = new List<GameInfoBase>();
    public List<GameInfoBase> endless = new List<GameInfoBase>();
    public List<GameInfoBase> tutorial_gameplays = new List<GameInfoBase>();

    public List<DifficultyGroup> difficulties = new List<DifficultyGroup>();

    [System.NonSerialized]
	public List<GameInfoBase> endlessAlreadyPlayed = new List<GameInfoBase>();
    void OnEnable()
    {
    }
    public GameInfoBase GetRandomEndless(bool checkIfPlayed = true, bool addToAlreadyPlayed = true)
    {
		GameInfoBase ret = null;
		// Works on a copy so that removing played entries leaves endless intact. Example: endless
		// {A, B, C} with A and B played leaves only C; the next call finds no candidates, clears
		// the history and picks from all three.
		List<GameInfoBase> endlessToPick = new List<GameInfoBase>(endless);


		if (checkIfPlayed && endlessAlreadyPlayed.Count > 0)
		{
			endlessToPick.RemoveAll((elem) =>
				{
					if (endlessAlreadyPlayed.Contains(elem))
					{
						return true;
					}
					return false;
				});

		}
		if(endlessToPick.Count <= 0)
		{
			endlessAlreadyPlayed.Clear();
			// The history has just been cleared, so when addToAlreadyPlayed is set this pick
			// becomes the first entry of the new cycle.
			ret = endless[Random.Range(0, endless.Count)];
		}
		else
		{
			ret = endlessToPick[Random.Range(0, endlessToPick.Count)];
		}
		if (addToAlreadyPlayed && !endlessAlreadyPlayed.Contains(ret))
		{
			endlessAlreadyPlayed.Add(ret);
		}
        return ret;
    }
    /// <summary>
    /// Returns the index of the first group whose gameplays contain the asset, or -1 for null or
    /// for an asset that is in no group.
    /// </summary>
    public int CheckGameplayDifficultyIndex(GameInfoBase gameplayToCheck)
    {
        if (gameplayToCheck == null) return -1;
        DifficultyGroup difficulty = null;
        for (int i = 0; i < difficulties.Count; i++)
        {
            difficulty = difficulties[i];
            if (difficulty.gameplays.Contains(gameplayToCheck))
            {
                return i;
            }
        }
        return -1;
    }
    public GameInfoBase GetRandomLevelByDifficulty(int difficultyIndex, bool checkIfPlayed = true, bool addToAlreadyPlayed = true)
    {
        // An index out of range is pulled to the nearest group, e.g. 5 with three groups becomes
        // 2. With no groups, a non-negative index clamps to -1 and the method returns null.
        difficultyIndex = Mathf.Clamp(difficultyIndex, 0, difficulties.Count - 1);
        if (difficultyIndex < 0) return null;
        DifficultyGroup difficulty = difficulties[difficultyIndex];
		if (difficulty.gameplays.Count <= 0) return null;
        GameInfoBase ret = null;

        // Entries are only added when not already present, so equal counts mean the whole group
        // has been played; the history is then cleared to start a new cycle.
        if (difficulty.alreadyPlayed.Count == difficulty.gameplays.Count)
        {
            difficulty.alreadyPlayed.Clear();
        }
		List<GameInfoBase> availableGameplays = new List<GameInfoBase>();
        for (int i = 0; i < difficulty.gameplays.Count; i++)
        {
            ret = difficulty.gameplays[i];
			if (checkIfPlayed && !difficulty.alreadyPlayed.Contains(ret))
			{
				availableGameplays.Add(ret);
			}
			else if (!checkIfPlayed)
			{				
				availableGameplays.Add(ret);
			}
        }
		ret = availableGameplays[Random.Range(0, availableGameplays.Count)];
		if (addToAlreadyPlayed && !difficulty.alreadyPlayed.Contains(ret))
		{
			difficulty.alreadyPlayed.Add(ret);
		}
        return ret;
    }
    public GameInfoBase GetRandomLevelByDifficultyFromStart()
    {
        DifficultyGroup difficulty = null;
        DifficultyGroup diffGroupPicked = null;
        GameInfoBase ret = null;
        for (int i = 0; i < difficulties.Count; i++)
        {
            difficulty = difficulties[i];
            if (difficulty.alreadyPlayed.Count == difficulty.gameplays.Count)
            {
                continue;
            }
            else
            {
                diffGroupPicked = difficulty;
                break;
            }
        }
        if (diffGroupPicked == null)
        {
            // Every group is fully played, so all histories are cleared. The loop runs downwards,
            // so afterwards difficulty holds group 0 and play restarts from the first group.
            for (int i = difficulties.Count - 1; i >= 0; i--)
            {
                difficulty = difficulties[i];
                difficulty.alreadyPlayed.Clear();
            }
            diffGroupPicked = difficulty;
        }
        List<GameInfoBase> temp = new List<GameInfoBase>(diffGroupPicked.gameplays);
        temp.RemoveAll(elem =>
            {
                if (diffGroupPicked.alreadyPlayed.Contains(elem)) return true;
                return false;
            });

        ret = temp[Random.Range(0, temp.Count)];
        if (!diffGroupPicked.alreadyPlayed.Contains(ret))
        {
            diffGroupPicked.alreadyPlayed.Add(ret);
        }

        return ret;
    }
    public int GetGameplayID(GameInfoBase gameplay)
    {
        return gameplay.GetInstanceID();
    }
}
