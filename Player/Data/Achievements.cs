// AchievementManager's achievement lists; textInfo is a Localization key.
namespace Player
{
	static partial class GameData
	{
		/// <summary>
		/// Each entry gets its own id, 1 to 7, across the lists; a threshold is the count to reach
		/// and money the reward.
		/// </summary>
		public static void FillAchievements(AchievementManager a)
		{
			a.achivBooksWritten.Add(new AchivBooksWritten { id = 1, threshold = 1, money = 100, textInfo = "achiv_books_1" });
			a.achivBooksWritten.Add(new AchivBooksWritten { id = 2, threshold = 5, money = 500, textInfo = "achiv_books_5", showProgress = true });
			// The same class as books written, but in the stars list: starsReq = 3 asks for one
			// book of at least three stars.
			a.achivBooksWrittenStars.Add(new AchivBooksWritten { id = 3, threshold = 1, starsReq = 3, money = 300, textInfo = "achiv_books_stars" });
			a.achivBookReviews.Add(new AchivBookReview { id = 4, threshold = 1, summaryReq = "Good", money = 200, textInfo = "achiv_review_good" });
			a.achivSelectGems.Add(new AchivSelectGems { id = 5, threshold = 10, checkLogic = AchivSelectGems.CheckLogicType.equals_more, money = 100, textInfo = "achiv_chain_10" });
			// resetEveryGameplay makes the ten specials count within one level.
			a.achivCreateSpecialsAll.Add(new AchivCreateSpecials { id = 6, threshold = 10, resetEveryGameplay = true, money = 200, textInfo = "achiv_specials_10", showProgress = true });
			a.achivNotUsePower.Add(new AchivNotUsePower { id = 7, threshold = 3, money = 300, textInfo = "achiv_no_powers", showProgress = true });
		}
	}
}
