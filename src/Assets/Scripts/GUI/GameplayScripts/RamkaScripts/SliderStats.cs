/*
 * Drives one book-stat row: a slider, a value label, and plus/minus buttons that spend or refund
 * stars held by the parent UIRamkaBookStats. curValue starts at the saved stat for the current
 * book and moves one step per click. It is bounded below by that saved value and above by
 * MAX_BOOK_STAT. Each public method initialises lazily, so callers may reach it before Start runs.
 * Each plus or minus step asks the parent to refresh its label and all sliders.
 */
using UnityEngine;

public class SliderStats : MonoBehaviour {

	public UIRamkaBookStats uiRamkaBookStats;
	public BookStatsType type;

	public UILabel valueLabel;
	public UILabel titleLabel;
	public UIButton btnAdd;
	public UIButton btnMinus;
	public UISlider slider;
	
	[System.NonSerialized]
	public int curValue = -1;
	
	GameManager gameManager;
	GameResources gameRes;

	// zeby unijac wyjatkow
	bool wasInit = false;
	
	// ta metoda jest wywolywana tylko raz po zaladowaniu pierwsego wykorzystania skrypta
	// jest zabezpieczona zeby HUD mogl sie inicjalizowac sam
	void  Start ()
	{
		if (!wasInit)
			Initialize ();

		RefreshState ();
	}

	void Initialize ()
	{
		if (!gameManager)
			gameManager = ASingleton<GameManager>.Instance;
		
		gameRes = gameManager.gameResources;
		curValue = gameRes.GetBookStat (gameRes.currentBookInfo, type);
		

		if (!uiRamkaBookStats) {
			uiRamkaBookStats = GetComponentInParent<UIRamkaBookStats> ();
		}
		
		wasInit = true;
	}
	
	//---------------
	// Public
	//---------------
	public string GetValueString (BookInfo book, BookStatsType type)
	{
		if (!wasInit) Initialize ();
		switch (type) 
		{
		case BookStatsType.s_bonus_points:
			return string.Empty;
		default:
			// Shows curValue over the maximum, e.g. 3 with MAX_BOOK_STAT 10 gives "3/10"; bonus
			// points show no text.
			return	curValue + "/" + book.MAX_BOOK_STAT;
		}
	}

	public void AddStat ()
	{
		if (!wasInit)
			Initialize ();
		
		if (uiRamkaBookStats.starsToSpendValue > 0) {
			curValue++;
			uiRamkaBookStats.starsToSpendValue--;
			curValue = Mathf.Clamp (curValue, 0, gameRes.currentBookInfo.MAX_BOOK_STAT);
			uiRamkaBookStats.RefreshLabelValue ();
			uiRamkaBookStats.RefreshAllSliders();
		}
	}

	public void MinusStat ()
	{
		if (!wasInit)
			Initialize ();

		int minVal = gameRes.GetBookStat (gameRes.currentBookInfo, type);
		// A point can only be taken back while curValue exceeds the saved stat and the parent
		// holds fewer unspent stars than its total, so only stars spent in this session are
		// refunded.
		if (curValue > 0 && curValue > minVal && uiRamkaBookStats.starsToSpendValue < uiRamkaBookStats.GetStarsToSpendCount()) {
			curValue--;
			uiRamkaBookStats.starsToSpendValue++;
			curValue = Mathf.Clamp (curValue, 0, gameRes.currentBookInfo.MAX_BOOK_STAT);
			uiRamkaBookStats.RefreshLabelValue ();
			uiRamkaBookStats.RefreshAllSliders();
		}
	}

	public void RefreshState ()
	{
		if (!wasInit)
			Initialize ();

		int minVal = gameRes.GetBookStat (gameRes.currentBookInfo, type);
		// These button states repeat the guards in AddStat and MinusStat, so a button is enabled
		// only when its click would change the value.
		if (curValue >= gameRes.currentBookInfo.MAX_BOOK_STAT || uiRamkaBookStats.starsToSpendValue <= 0) {
			Helpers.DisableButton(btnAdd, false, true);
		} else {
			Helpers.EnableButton(btnAdd, false);
		}

		if (curValue <= 0 || curValue <= minVal || uiRamkaBookStats.starsToSpendValue >= uiRamkaBookStats.GetStarsToSpendCount()) {
			Helpers.DisableButton(btnMinus, false, true);
		} else {
			Helpers.EnableButton(btnMinus, false);
		}
		valueLabel.text = GetValueString (gameRes.currentBookInfo, type);
		// The float casts avoid integer division: a value of 3 out of 10 gives 0.3 rather than 0.
		slider.value = (float)curValue / (float)gameRes.currentBookInfo.MAX_BOOK_STAT;
	}

	public void ResetStats ()
	{
		if (!wasInit)
			Initialize ();

		curValue = gameRes.GetBookStat (gameRes.currentBookInfo, type);
		RefreshState ();
	}

	// wlacza/wylacza guzik addow
	public void SetAddBtn(bool isActive) {
		if(isActive) {
			Helpers.EnableButton(btnAdd, false);
		} else {
			Helpers.DisableButton(btnAdd, false, true);
		}
	}

	// wlacza/wylacza guzik minusa
	public void SetMinusBtn(bool isActive) {
		if(isActive) {
			Helpers.EnableButton(btnMinus, false);
		} else {
			Helpers.DisableButton(btnMinus, false, true);
		}
	}
}
