/*
 * Tracks progress over the maps in mapElemInfos: completion and lock flags live in mapsCompleted
 * and mapsLocked and best results in mapLevelsStats, all indexed like mapElemInfos, while
 * locationsUnlocked is indexed by location. curMapInfo is the map in play and its index comes from
 * IndexOf, so it must be an instance held in mapElemInfos. ResetAllMaps sizes the parallel
 * collections to the map count before clearing them, and FillMapInfosFromSave copies the array
 * flags into each MapElemInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapManager : MonoBehaviour
{

    public bool[] locationsUnlocked = new bool[0];

    public bool[] mapsCompleted = new bool[0];
    public bool[] mapsLocked = new bool[0];

    [NonSerialized]
    public MapElemInfo curMapInfo;

    public List<MapElemInfo> mapElemInfos = new List<MapElemInfo>();
    public List<MapLevelStats> mapLevelsStats = new List<MapLevelStats>();

    // Start is called before the first frame update
    void Start()
    {

    }

    [ContextMenu(nameof(ResetAllMaps))]
    public void ResetAllMaps()
    {
        // Array.Resize keeps existing values, fills new slots with false and truncates when the
        // map list shrank.
        if (mapElemInfos.Count != mapsCompleted.Length)
        {
            Array.Resize<bool>(ref mapsCompleted, mapElemInfos.Count);
        }
        if (mapLevelsStats.Count != mapElemInfos.Count)
        {
            while (mapLevelsStats.Count > mapElemInfos.Count && mapLevelsStats.Count > 0)
            {
                mapLevelsStats.RemoveAt(mapLevelsStats.Count - 1);
            }
            while (mapLevelsStats.Count < mapElemInfos.Count)
            {
                mapLevelsStats.Add(new MapLevelStats());
            }
        }
        for (int i = 0; i < mapsCompleted.Length; i++)
        {
            mapsCompleted[i] = false;
        }

        for (int i = 0; i < locationsUnlocked.Length; i++)
        {
            if (i == 0)
            {
                locationsUnlocked[i] = true;
            }
            else
            {
                locationsUnlocked[i] = false;
            }
        }
        // Clears existing lock entries before the resize; slots added by the resize are already
        // false, so every map ends unlocked.
        SetInitialMapLocks();
        if (mapElemInfos.Count != mapsLocked.Length)
        {
            Array.Resize<bool>(ref mapsLocked, mapElemInfos.Count);
        }
        for (int i = 0; i < mapElemInfos.Count; i++)
        {
            mapElemInfos[i].isCompleted = false;
            mapElemInfos[i].isLocked = mapsLocked[i];
        }
        for (int i = 0; i < mapLevelsStats.Count; i++)
        {
            mapLevelsStats[i].Reset();
        }
    }

    public void SetInitialMapLocks()
    {
        for (int i = 0; i < mapsLocked.Length; i++)
        {
            mapsLocked[i] = false;
        }
    }

    /// <summary>
    /// Keeps best score and best stars independently: best 120 with new 100 stays 120, while stars
    /// 2 with new 3 becomes 3. Maps not in the list are ignored.
    /// </summary>
    public void SetMapStats(MapElemInfo mapInfo, int newScore, int newStars)
    {
        int id = mapElemInfos.IndexOf(mapInfo);
        if (id < 0)
        {
            return;
        }
        MapLevelStats mapStat = mapLevelsStats[id];
        if (mapStat.bestScore < newScore)
        {
            mapStat.bestScore = newScore;
        }
        if (mapStat.bestStars < newStars)
        {
            mapStat.bestStars = newStars;
        }
    }

    public void SetCurrentToNextMap()
    {
        curMapInfo = GetNextMap();
    }
    /// <summary>
    /// If curMapInfo is null or not in the list, IndexOf gives -1 and the first map is returned;
    /// after the last map the result is null.
    /// </summary>
    public MapElemInfo GetNextMap()
    {
        MapElemInfo nextInfo = null;
        int id = mapElemInfos.IndexOf(curMapInfo) + 1;
        if (id <= mapElemInfos.Count -1)
        {
            nextInfo = mapElemInfos[id];
        }
        return nextInfo;
    }

    public bool IsCurrentLastMap()
    {
        return curMapInfo == mapElemInfos[mapElemInfos.Count - 1];
    }

    public void SetMapCompleted(int id, bool value)
    {
        // Negative ids are ignored, which covers SetCurrentMapComplete when curMapInfo is not in
        // the list.
        if (id < 0)
        {
            return;
        }
        mapsCompleted[id] = value;
    }

    public void SetCurrentMapComplete(bool value)
    {
        SetMapCompleted(mapElemInfos.IndexOf(curMapInfo), value);
    }

    public bool GetCurrentMapComplete()
    {
        if(curMapInfo == null) 
        {
            Debug.LogError("curMapInfo == null");
            return true;
        }
        return mapsCompleted[mapElemInfos.IndexOf(curMapInfo)];
    }

    public bool CanMapBeUnlocked(int mapId)
    {
        if (mapId < 0)
        {
            Debug.LogError("mapId < 0 " + mapId);
            return false;
        }
        MapElemInfo mapInfo = mapElemInfos[mapId];
        QuestManager qm = ASingleton<GameManager>.Instance.questmanager;

        // A map with no required quests cannot be unlocked through this check.
        if (mapInfo.questsToUnlock.Length <= 0)
        {
            return false;
        }
        
        // Every listed quest must be claimed: with questsToUnlock {2, 5}, quest 2 claimed and 5
        // unclaimed gives false. An id past the quest pool logs an error and returns false.
        for (int i = 0; i < mapInfo.questsToUnlock.Length; i++)
        {
            int questId = mapInfo.questsToUnlock[i];
            if(questId > qm.QuestPool.Count -1)
            {
                Debug.LogError("wrong quest id assigned to MapElemInfo: "+ mapInfo + " id:" + mapId);
                return false;
            }
            else
            {
                QuestInfo qInfo = qm.QuestPool[questId];
                if (qInfo.isClaimed == false)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public int GetLastLocationUnlocked()
    {
        for (int i = locationsUnlocked.Length-1; i >= 0 ; i--)
        {
            if (locationsUnlocked[i])
            {
                return i;
            }
        }
        Debug.LogError("no locations unlocked");
        return 0;
    }

    /// <summary>
    /// Starting at the second-to-last map keeps i + 1 in range; returns the location of the map
    /// after the latest completed map that leads into a higher location. Example: location ids [0,
    /// 0, 1, 1] with the first two maps completed: i = 2 is not completed, i = 1 is, and 0 &lt; 1
    /// returns 1.
    /// </summary>
    public int GetLastLocationCanBeUnlocked()
    {
        for (int i = mapsCompleted.Length - 2; i >=0; i--)
        {
            if (mapsCompleted[i])
            {
                int curLocId = mapElemInfos[i].locationId;
                int nextLocId = mapElemInfos[i+1].locationId;
                if(curLocId < nextLocId)
                {
                    Debug.Log("GetLastLocationCanBeUnlocked nextLocationId: " + nextLocId);
                    return nextLocId;
                }
            }
        }
        Debug.Log("GetLastLocationCanBeUnlocked: 0");
        return 0;
    }

    public void FillMapInfosFromSave()
    {
        // mapsCompleted and mapsLocked must be at least as long as mapElemInfos.
        for (int i = 0; i < mapElemInfos.Count; i++)
        {
            mapElemInfos[i].isCompleted = mapsCompleted[i];
            mapElemInfos[i].isLocked = mapsLocked[i];
        }
    }
}
