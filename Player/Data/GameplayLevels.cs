// The levels of every kind (Standard, Zegarki, Keys, Lightbulbs, Lupy, Puzzles) as endless and story levels, and a level for each in-level tutorial.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	static partial class GameData
	{
		// Rows from the top, one character a cell: '.' a spawned gem, ' ' a hole, R B G Y W a gem of that colour
		// (lower case: with a horizontal power), '*' an owl, and the specials M mud, S stone, A ash, X bomb, C clock, L magnifier,
		// U unicolor, O lightbulb, K key, P puzzle.
		static readonly string[] stripes = { "BBBBBBBB", "GGGGGGGG", "YYYYYYYY", "WWWWWWWW", "BBBBBBBB", "GGGGGGGG", "RRRRRRRR", "RRRRRRRR" };

		/// <summary>
		/// Builds a board asset from rows listed top first. Width comes from the first row, so
		/// every row must be at least that long. Cell (x, y) goes to index y * width + x; on an
		/// 8-wide board, (2, 7) is cell 58.
		/// </summary>
		static BoardDrawerSO Board(string name, string[] rows) => Scenes.Asset<BoardDrawerSO>(name, b =>
		{
			b.width = rows[0].Length;
			b.height = rows.Length;
			b.cells = new BoardDrawerSO.Cell[b.width * b.height];
			for (int y = 0; y < b.height; y++)
				for (int x = 0; x < b.width; x++)
				{
					char c = rows[y][x];
					// Upper-casing lets a lower-case letter give the same gem as its capital. '.'
					// and any character CellType does not know give T_INVALID, which the board
					// reads as a spawned gem.
					BoardDrawerSO.Cell cell = b.cells[y * b.width + x] = new BoardDrawerSO.Cell { type = CellType(char.ToUpper(c)) };
					// Only the case of the character sets the power, so specials written in lower
					// case would get a horizontal power too.
					if (char.IsLower(c)) cell.power = GemRenderer.POWER.HORIZONTAL;
				}
		});

		/// <summary>
		/// '.' has no case of its own and falls to the default. That is how the '.' cell becomes a
		/// spawned gem.
		/// </summary>
		static Gem.TYPE CellType(char c)
		{
			switch (c)
			{
				case ' ': return Gem.TYPE.T_HOLE;
				case 'R': return Gem.TYPE.T_RED;
				case 'B': return Gem.TYPE.T_BLUE;
				case 'G': return Gem.TYPE.T_GREEN;
				case 'Y': return Gem.TYPE.T_YELLOW;
				case 'W': return Gem.TYPE.Y_WHITE;
				case '*': return Gem.TYPE.T_COLORFUL;
				case 'M': return Gem.TYPE.T_MUD;
				case 'S': return Gem.TYPE.T_STONE;
				case 'A': return Gem.TYPE.T_ASH;
				case 'X': return Gem.TYPE.T_BOMB;
				case 'C': return Gem.TYPE.T_CLOCK;
				case 'L': return Gem.TYPE.T_LUPA;
				case 'U': return Gem.TYPE.T_UNICOLOR;
				case 'O': return Gem.TYPE.T_LIGHTBULB;
				case 'K': return Gem.TYPE.T_KEY;
				case 'P': return Gem.TYPE.T_PUZZLE;
				default: return Gem.TYPE.T_INVALID;
			}
		}

		// rows with the bottom row replaced
		static string[] Bottom(string row) => new[] { stripes[0], stripes[1], stripes[2], stripes[3], stripes[4], stripes[5], stripes[6], row };

		// A level of kind T: its board, a score goal (the first star; the others twice and three times it), one charge of each powerup, then its own tasks.
		static T Kind<T>(string name, GameMode mode, string[] rows, int score, Action<T> tasks) where T : GameInfoBase, new() =>
			Scenes.Asset<T>(name, l =>
			{
				l.mode = mode;
				l.theme = Resources.Load<AudioClip>("ThemeGameplay");
				l.boardDrawer = Board(name + "_Board", rows);
				// The first star is the score goal and the others are its multiples; a goal of 300
				// gives 300, 600 and 900.
				l.stars = new StarsScores(score, score * 2, score * 3);
				l.bombLogic = new BombLogic();
				l.lupyLogic = new LupyLogic();
				l.scoreTask = new Task_Score { reqValue = score };
				foreach (ESpecialPower p in new[] { ESpecialPower.RemoveOne, ESpecialPower.Swap, ESpecialPower.Shuffle, ESpecialPower.ChangeColor, ESpecialPower.Unicolor })
					l.powersups.Add(new PowerupInfo(p, 1));
				// Runs last, so a level's own tasks can replace any default set above.
				tasks(l);
			});

		/// <summary>
		/// A one-entry list, as the collect task is a list of gem goals.
		/// </summary>
		static List<Task_CollectGems> Collect(Gem.TYPE type, int count) => new List<Task_CollectGems> { new Task_CollectGems { type = type, reqValue = count } };

		// The six kinds, each won by a chain over the three bottom-left cells (0,7 1,7 2,7) and lost when its moves or time run out.
		static List<GameInfoBase> Kinds(string prefix, GameMode mode) => new List<GameInfoBase>
		{
			Kind<GameInfo_Standard>(prefix + "Standard", mode, stripes, 300, l => { l.movesLeftTask = new Task_MovesLeft { reqValue = 3 }; l.collectGems = Collect(Gem.TYPE.T_RED, 3); }),
			Kind<GameInfo_Zegarki>(prefix + "Zegarki", mode, Bottom("RRCRRRRR"), 200, l => { l.timeTask = new Task_TimeLeft { reqValue = 10, clockStep = 1 }; l.collectGems = Collect(Gem.TYPE.T_RED, 2); }),
			Kind<GameInfo_Keys>(prefix + "Keys", mode, new[] { stripes[0], stripes[1], stripes[2], stripes[3], stripes[4], stripes[5], "KRRRRRRR", stripes[7] }, 300, l => { l.movesLeftTask = new Task_MovesLeft { reqValue = 3 }; l.collectGems = Collect(Gem.TYPE.T_KEY, 1); }),
			Kind<GameInfo_Lightbulbs>(prefix + "Lightbulbs", mode, Bottom("rRRBBBBO"), 300, l => { l.movesLeftTask = new Task_MovesLeft { reqValue = 3 }; l.collectGems = Collect(Gem.TYPE.T_LIGHTBULB, 1); }),
			Kind<GameInfo_Lupy>(prefix + "Lupy", mode, Bottom("RRLRRRRR"), 200, l =>
			{
				l.movesLeftTask = new Task_MovesLeft { reqValue = 3 };
				l.uncoverImages = new Task_UncoverImages { hiddenImageInfos = new[] { new ImageInfo { imageParams = Scenes.Asset<HiddenImageSO>("HiddenImage_1x1", i => { }), positions = new[] { new Vector2(1f, 7f) } } } };
			}),
			Kind<GameInfo_Puzzles>(prefix + "Puzzles", mode, Bottom("RRRPBBBB"), 300, l => { l.movesLeftTask = new Task_MovesLeft { reqValue = 3 }; l.puzzles.Add(new Task_Puzzle { reqValue = 1, checkSide = 1 }); }),
		};

		// The endless levels: the six kinds, a long standard level for the specials (a red column, a horizontal power on row 5),
		// a standard level whose board has no chain at all (no two neighbours share a colour) and the standard level with 40 moves (won with many left).
		static List<GameInfoBase> EndlessKinds()
		{
			// The six kinds keep their plain names and stay the first six entries; the extra
			// levels follow them.
			List<GameInfoBase> list = Kinds("", GameMode.Endless);
			// A goal of 99999 score and 99 red gems keeps this level going until its 30 moves run
			// out.
			list.Add(Kind<GameInfo_Standard>("Specials", GameMode.Endless,
				new[] { "BBBBBBBR", "GGGGGGGR", "YYYYYYYR", "WWWWWWWR", "BBBBBBBR", "gGGGGGGR", "RRRRRRRR", "RRRRRRRR" }, 99999,
				l => { l.movesLeftTask = new Task_MovesLeft { reqValue = 30 }; l.collectGems = Collect(Gem.TYPE.T_RED, 99); }));
			// Sets no collect task, so the level is won on score alone.
			list.Add(Kind<GameInfo_Standard>("NoChain", GameMode.Endless,
				new[] { "RGBYWRGB", "BYWRGBYW", "WRGBYWRG", "GBYWRGBY", "YWRGBYWR", "RGBYWRGB", "BYWRGBYW", "WRGBYWRG" }, 300,
				l => { l.movesLeftTask = new Task_MovesLeft { reqValue = 3 }; }));
			list.Add(Kind<GameInfo_Standard>("ManyMoves", GameMode.Endless, stripes, 300, l => { l.movesLeftTask = new Task_MovesLeft { reqValue = 40 }; l.collectGems = Collect(Gem.TYPE.T_RED, 3); }));
			return list;
		}

		// The in-level tutorials' levels: Tutorial_N runs TutorialChapter_N; each board has the chains its tutorial asks for where it asks for them
		// after the falls of the chains before (Tutorial_2's hole keeps the last column from sliding under the colour gem).
		static readonly string[] sixStripes = { "BBBBBB", "GGGGGG", "YYYYYY", "WWWWWW", "RRRRRR", "RRRRRR" };
		/// <summary>
		/// Fourteen 6x6 boards for Tutorial_1 to Tutorial_14. Several entries share the one
		/// sixStripes array, which is only read here.
		/// </summary>
		static readonly string[][] tutorialBoards =
		{
			new[] { "YRYYRB", "RBWWYG", "BYWWWR", "GGWWWB", "GGGWWY", "GRRRWB" },
			new[] { "BYWBYW", "RYBWBY", "RWYGRB", "RRRRRW", "RRYRR ", "RRGRRY" },
			new[] { "RGBWRG", "GBWRGB", "BWRGBW", "WRYBWR", "RYGYRG", "GBWRGB" },
			new[] { "RGYWRG", "GYWRGY", "YWBGYW", "WRBYWR", "RGBWRG", "GYWRGY" },
			sixStripes,
			new[] { "RBYWRB", "GYRBWG", "BGWRGY", "WRYGBR", "RBWYRB", "YWBRYW" },
			sixStripes,
			sixStripes,
			sixStripes,
			new[] { "GBRRWY", "BWRRYG", "WYGBRB", "YGBWGR", "GBWYBW", "BWYGWY" },
			new[] { "BBBBBB", "GGGGGG", "YYYYYY", "WWWWWW", "BYWBYW", "GRRRWB" },
			new[] { "RGBYRG", "GBYRGB", "BYWWRY", "YRWWYR", "RGBYRG", "GBYRGB" },
			new[] { "RGYWRG", "GYWBGY", "YWRBYW", "WRGBWR", "RGYWRG", "GYWRGY" },
			new[] { "BBBBBB", "GGGGGG", "YYXYYY", "WWWWWW", "RRRRRR", "RRRRRR" },
		};

		// The goals of the first run's three tutorial levels (score, gems to collect, moves), met by the chain after each tutorial's last message
		// with three stars and no moves to spare; the other tutorial levels' goals are out of reach.
		static readonly (int score, Gem.TYPE type, int count, int moves)[] tutorialGoals = { (4000, Gem.TYPE.T_YELLOW, 11, 6), (900, Gem.TYPE.T_GREEN, 2, 2), (100, Gem.TYPE.T_YELLOW, 3, 1) };

		static List<GameInfoBase> TutorialLevels()
		{
			List<GameInfoBase> list = new List<GameInfoBase>();
			// n counts from 1 to match TutorialChapter_n, so each board and goal is read at n - 1.
			for (int n = 1; n <= tutorialBoards.Length; n++)
			{
				string tutorial = "TutorialChapter_" + n;
				// A tutorial past the three listed goals gets goals of 100000 score, 10 red gems
				// and 20 moves.
				var goal = n <= tutorialGoals.Length ? tutorialGoals[n - 1] : (score: 100000, type: Gem.TYPE.T_RED, count: 10, moves: 20);
				// Tutorial_8 is a timed level with 60 seconds and no moves task, so its goal.moves
				// is not used.
				list.Add(n == 8
					? Kind<GameInfo_Zegarki>("Tutorial_" + n, GameMode.Endless, tutorialBoards[n - 1], goal.score, l => { l.TUTORIAL_NAME = tutorial; l.timeTask = new Task_TimeLeft { reqValue = 60 }; l.collectGems = Collect(goal.type, goal.count); })
					: Kind<GameInfo_Standard>("Tutorial_" + n, GameMode.Endless, tutorialBoards[n - 1], goal.score, l => { l.TUTORIAL_NAME = tutorial; l.movesLeftTask = new Task_MovesLeft { reqValue = goal.moves }; l.collectGems = Collect(goal.type, goal.count); }));
			}
			return list;
		}
	}
}
