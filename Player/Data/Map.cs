// MapManager's location map: its levels, their story scenes and the quests that unlock them.
namespace Player
{
	static partial class GameData
	{
		public static void FillMap(MapManager map)
		{
			int[] locations = { 0, 0, 1 };
			for (int i = 0; i < locations.Length; i++)
			{
				map.mapElemInfos.Add(new MapElemInfo
				{
					locationId = locations[i],
					gameplay = levels.story[i],
					storyInfo = new StoryInfo("OvalOpen", "Scene_" + (i + 1), null, null),
					questsToUnlock = i == 2 ? new[] { 0 } : new int[0],
				});
				map.mapLevelsStats.Add(new MapLevelStats());
			}
			map.locationsUnlocked = new[] { true, false };
			map.mapsCompleted = new bool[locations.Length];
			map.mapsLocked = new[] { false, false, true };
		}
	}
}
