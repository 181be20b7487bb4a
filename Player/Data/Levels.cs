// The level assets: GameplaysContainerSO (endless, story and tutorial levels, difficulty groups); ChaptersSO is in Story.cs.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	static partial class GameData
	{
		static GameplaysContainerSO container;

		// A standard level: an 8x8 board of spawned gems, a score goal and a move limit.
		public static GameInfo_Standard Level(string name, GameMode mode, int difficulty, int score, int moves) =>
			Scenes.Asset<GameInfo_Standard>(name, l =>
			{
				l.mode = mode;
				l.difficulty = difficulty;
				l.theme = Resources.Load<AudioClip>("ThemeGameplay");
				l.boardDrawer = Scenes.Asset<BoardDrawerSO>(name + "_Board", b => { b.width = 8; b.height = 8; });
				l.stars = new StarsScores(score, score * 2, score * 3);
				l.bombLogic = new BombLogic();
				l.lupyLogic = new LupyLogic();
				l.scoreTask = new Task_Score { reqValue = score };
				l.movesLeftTask = new Task_MovesLeft { reqValue = moves };
			});

		public static GameplaysContainerSO levels => container ??= Scenes.Asset<GameplaysContainerSO>("GameplaysContainer", c =>
		{
			for (int i = 0; i < 5; i++)
			{
				GameInfoBase level = Level("Endless_" + (i + 1), GameMode.Endless, i, 1000 + 500 * i, 20);
				c.endless.Add(level);
				c.difficulties.Add(new DifficultyGroup { gameplays = new List<GameInfoBase> { level } });
			}
			c.tutorial_gameplays.AddRange(TutorialLevels());
			for (int i = 0; i < 4; i++)
				c.story.Add(Level("Story_" + (i + 1), GameMode.Story, i, 1000 + 500 * i, 20));
			c.endless.AddRange(EndlessKinds());
			c.story.AddRange(Kinds("Story_", GameMode.Story));
		});
	}
}
