/*
 * Serializable progress record for one gameplay inside a story entry: stars, score, completion and
 * lock state. The record is either copied from save data or reset to locked with zero stars and
 * score.
 */
using System;
using UnityEngine;

[System.Serializable]
	public class StoryGameplay
	{
		public GameInfoBase gameplay;
		public int stars;
		public int score;
		public bool isComplete;
		public string ovalTextKey = "|||";
		public bool isLocked = true;

		public void FillFromSave(GameplaySaveData gameplaySaveData)
		{
			// A null save leaves all fields as they are.
			if (gameplaySaveData == null)
			{
				return;
			}

			isComplete = gameplaySaveData.isComplete;
			isLocked = gameplaySaveData.isLocked;

			try
			{
				stars = gameplaySaveData.stars;
				score = gameplaySaveData.score;
			}
			catch (Exception)
			{
				score = 0;
				stars = 0;
			}
		}

		public void Reset()
		{
			isComplete = false;
			isLocked = true;
			stars = 0;
			score = 0;
		}
	}
