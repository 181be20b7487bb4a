/*
 * Serializable data for one story entry: its scene, text keys, completion flag and an ordered list
 * of gameplays. It restores or resets progress from save data by list position. It sums and
 * averages stars and score across the gameplays. It also answers first, last and next questions by
 * comparing gameplay references against the list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
	public class StoryElem
	{
		public string sceneName;
		public string ovalTextKey;
		public bool isComplete = false;
		public string loseTextKey = "You've Died";

		public List<StoryGameplay> gameplays = new List<StoryGameplay>();

		/// <summary>
		/// Saved entries are matched to gameplays by position. Gameplays past the end of the saved
		/// list are reset instead, so a shorter save leaves the extra gameplays locked with zero
		/// stars. A null save leaves everything unchanged.
		/// </summary>
		public void FillFromSave(StoryElemSaveData storyElemSaveData)
		{
			if (storyElemSaveData == null)
			{
				return;
			}

			isComplete = storyElemSaveData.isComplete;
			
			for (int i = 0; i < gameplays.Count; i++)
			{
				if (i > storyElemSaveData.gameplays.Count - 1)
				{
					gameplays[i].Reset();
				}
				else
				{
					gameplays[i].FillFromSave(storyElemSaveData.gameplays[i]);
				}
			}
		}

		public void Reset()
		{
			isComplete = false;

			StoryGameplay curGameplay;

			for (int i = 0; i < gameplays.Count; i++ )
			{
				curGameplay = gameplays[i];
				curGameplay.Reset();
			}
		}

		public int GetStarsAll()
		{
			int stars = 0;

			for (int i = 0; i < gameplays.Count; i++)
			{
				stars += gameplays[i].stars;
			}

			return stars;
		}

		/// <summary>
		/// Each gameplay is worth three stars, so the result is 3 × gameplays.Count; for example, 4
		/// gameplays give 12.
		/// </summary>
		public int GetStarsAllPossible()
		{
			int stars = 0;

			for (int i = 0; i < gameplays.Count; i++)
			{
				stars += 3;
			}
			
			return stars;
		}
		
		public int GetScoreAll()
		{
			int score = 0;

			for (int i = 0; i < gameplays.Count; i++)
			{
				score += gameplays[i].score;
			}

			return score;
		}

		/// <summary>
		/// Integer average, truncated: 7 stars over 3 gameplays gives 2. The stars &gt; 0 guard
		/// also avoids dividing by zero when the list is empty.
		/// </summary>
		public int GetStarsAvg()
		{
			int stars = GetStarsAll();

			if (stars > 0)
			{
				stars = stars / gameplays.Count;
			}
			
			return stars;
		}

		public int GetScoreAvg()
		{
			int score = GetScoreAll();

			if (score > 0)
			{
				score = score / gameplays.Count;
			}
			
			return score;
		}
		
		/// <summary>
		/// An empty list counts as not complete. This checks each gameplay's own flag and does not
		/// read the isComplete field.
		/// </summary>
		public bool IsComplete()
		{
			if (gameplays.Count <= 0)
			{
				return false;
			}
            StoryGameplay curGp;

			for (int i = 0; i < gameplays.Count; i++)
			{
				curGp = gameplays[i];
				if (!curGp.isComplete)
				{
					return false;
				}
			}

			return true;
		}

		public bool IsLastStoryGameplay(StoryGameplay storyGameplay)
		{
			if (storyGameplay == null)
			{
				return false;
			}

			if (gameplays.Count <= 0)
			{
				return false;
			}

			return gameplays[gameplays.Count-1] == storyGameplay;
		}

		public bool IsFirstStoryGameplay(StoryGameplay storyGameplay)
		{
			if (storyGameplay == null)
			{
				return false;
			}
			
			if (gameplays.Count <= 0)
			{
				return false;
			}
			
			return gameplays[0] == storyGameplay;
		}
		
		/// <summary>
		/// Returns null for a null argument, an empty list, the last gameplay or a gameplay not in
		/// the list. The last-element check runs before the index lookup, so idx + 1 is always in
		/// range.
		/// </summary>
		public StoryGameplay GetNextStoryGameplay(StoryGameplay curStoryGameplay)
		{
			if (curStoryGameplay == null)
			{
				return null;
			}

			if (gameplays.Count <= 0)
			{
				return null;
			}

			if (gameplays[gameplays.Count - 1] == curStoryGameplay)
			{
				return null;
			}

			int idx = gameplays.IndexOf(curStoryGameplay);

			if (idx < 0)
			{
				return null;
			}

			return gameplays[idx+1];
		}
    }
