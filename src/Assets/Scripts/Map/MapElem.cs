/*
 * Per-map data: MapElemInfo describes one map entry with its location, gameplay, flags and
 * required quests, and MapLevelStats keeps its best score and stars.
 */
using UnityEngine;

[System.Serializable]
public class MapElemInfo
{
    public int locationId = -1;
    public GameInfoBase gameplay;

    public bool isLocked;
    public bool isCompleted;

    public StoryInfo storyInfo;

    public int[] questsToUnlock = new int[0];
}

[System.Serializable]
public class MapLevelStats
{
    public int bestScore;
    public int bestStars;

    public void Reset()
    {
        bestScore = 0;
        bestStars = 0;
    }
}
