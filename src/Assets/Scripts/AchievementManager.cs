/*
 * Tracks achievements held in inspector-filled lists of objects that subscribe themselves to
 * static EventManager events. The counting kinds add one to value per matching event; on reaching
 * threshold they mark themselves completed, raise the achievement-complete event and unsubscribe.
 * Start arms every unfinished achievement, first clearing progress on those flagged to reset each
 * gameplay. Saved progress comes in through FillAchievementsFromSave, matched by id, and goes out
 * through AchivSaveData snapshots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The order of the lists below fixes both the order GetAllAchievements returns and the order Start
/// arms them.
/// </summary>
public class AchievementManager : MonoBehaviour{
	///////////////////////////////////////////// GAMEPLAY
	[Header("Gameplay")]
	public List<AchivDestroyMapByOwls> achivDestroyOwls = new List<AchivDestroyMapByOwls>();
	public List<AchivCreateSpecials> achivCreateSpecialsAll = new List<AchivCreateSpecials>();
	public List<AchivCreateSpecialBlow> achivCreateSpecialBlow = new List<AchivCreateSpecialBlow>();
	public List<AchivSelectGems> achivSelectGems = new List<AchivSelectGems>();
	public List<AchivNotUsePower> achivNotUsePower = new List<AchivNotUsePower>();

	///////////////////////////////////////////// QUESTBOOK
	[Header("QuestBook")]
	public List<AchivBooksWritten> achivBooksWritten = new List<AchivBooksWritten>();
	public List<AchivBooksWritten> achivBooksWrittenStars = new List<AchivBooksWritten>();
	public List<AchivBookReview> achivBookReviews = new List<AchivBookReview>();


	/// <summary>
	/// Builds a fresh list over all eight lists; the casts copy only references, so changing an
	/// entry here changes the achievement the manager holds.
	/// </summary>
	public List<AchivementBase> GetAllAchievements() {
		List<AchivementBase> allAchiv = new List<AchivementBase>();
		allAchiv.AddRange(achivDestroyOwls.ConvertAll(x => (AchivementBase) x) );
		allAchiv.AddRange(achivCreateSpecialsAll.ConvertAll(x => (AchivementBase) x) );
		allAchiv.AddRange(achivCreateSpecialBlow.ConvertAll(x => (AchivementBase) x) );
		allAchiv.AddRange(achivSelectGems.ConvertAll(x => (AchivementBase) x) );
		allAchiv.AddRange(achivNotUsePower.ConvertAll(x => (AchivementBase) x) );

		allAchiv.AddRange(achivBooksWritten.ConvertAll(x => (AchivementBase) x) );
		allAchiv.AddRange(achivBooksWrittenStars.ConvertAll(x => (AchivementBase) x) );
		allAchiv.AddRange(achivBookReviews.ConvertAll(x => (AchivementBase) x) );

		return allAchiv;
	}

	void Awake(){
	}

	void Start(){
		EventManager.OnAchievementCompleteEvent += OnAchievementComplete;

		InitializeAchivList(achivDestroyOwls.ConvertAll(x => (AchivementBase) x) );
		InitializeAchivList(achivCreateSpecialsAll.ConvertAll(x => (AchivementBase) x) );
		InitializeAchivList(achivCreateSpecialBlow.ConvertAll(x => (AchivementBase) x) );
		InitializeAchivList(achivSelectGems.ConvertAll(x => (AchivementBase) x) );
		InitializeAchivList(achivNotUsePower.ConvertAll(x => (AchivementBase) x) );

		InitializeAchivList(achivBooksWritten.ConvertAll(x => (AchivementBase) x) );
		InitializeAchivList(achivBooksWrittenStars.ConvertAll(x => (AchivementBase) x) );
		InitializeAchivList(achivBookReviews.ConvertAll(x => (AchivementBase) x) );
	}

	private void InitializeAchivList(List<AchivementBase> achivs){
		for (int i = 0; i < achivs.Count; i++){
			AchivementBase achiv = achivs[i];
			// Completed achievements are not armed, so progress applied from a save before Start
			// keeps finished ones silent; unfinished per-gameplay ones lose their progress before
			// listening starts.
			if (!achiv.isCompleted){
				if (achiv.resetEveryGameplay){
					achiv.Reset();	
				}
				achiv.StartListening();
			}
		}
	}

	/// <summary>Reset only not completed achievements if them want to reset every gameplay.</summary>
	private void ResetEveryGameplayAchivList(List<AchivementBase> achivs){
		for (int i = 0; i < achivs.Count; i++){
			AchivementBase achiv = achivs[i];
			if (!achiv.isCompleted && achiv.resetEveryGameplay){
				achiv.Reset();
			}
		}
	}

//SetUp From SaveData
	public void FillAchievementsFromSave(List<AchivSaveData> achivsSaveData){
		// Copies value and flags from each save entry onto the first not-yet-filled achievement
		// with the same id; entries matching no id are skipped, and a null or empty save changes
		// nothing.
		if (achivsSaveData == null || achivsSaveData.Count <= 0){
			return;
		}

		List<AchivementBase> allAchivs = GetAllAchievements();
		for (int i = 0; i < achivsSaveData.Count; i++){
			AchivSaveData achivSave = achivsSaveData[i];
			// Stops early once every achievement has been filled, since later entries could match
			// nothing.
			if (allAchivs.Count <= 0){
				break;
			}
			AchivementBase achiv = allAchivs.Find(a => a.id == achivSave.id);
			if (achiv != null){
				// Removing the match fills each achievement at most once: two save entries with id
				// 3 fill the first and then the second achievement with id 3, or the second entry
				// fills nothing.
				allAchivs.Remove(achiv);

				achiv.value = achivSave.value;
				// Setting isCompleted after Start leaves a listening achievement subscribed; the
				// handlers here detach themselves when they next run and see the flag.
				achiv.isCompleted = achivSave.isCompleted;
				achiv.isClaimed = achivSave.isClaimed;
			}
		}
	}

	/// <summary>
	/// Resets every achievement, completed ones included, without subscribing or unsubscribing any
	/// handler.
	/// </summary>
	public void ResetAllAchivs(){
		List<AchivementBase> allAchivs = GetAllAchievements();
		for (int i = 0; i < allAchivs.Count; i++){
			allAchivs[i].Reset();
		}
	}


	void OnAchievementComplete(AchivementBase achiv){
	}
	

// Unsubscribe from event listeners when disabled to prevent memory leaks.
    void OnDestroy(){
		EventManager.OnAchievementCompleteEvent -= OnAchievementComplete;
	}

	void OnLevelWasLoaded(int level){
		// Matches any scene whose name contains "Gameplay"; only the special-creation list is
		// reset here, and only its unfinished entries flagged resetEveryGameplay.
		if (Application.loadedLevelName.Contains("Gameplay")){
			Debug.Log("OnLevelWasLoaded Gameplay");
			ResetEveryGameplayAchivList(achivCreateSpecialsAll.ConvertAll(x => (AchivementBase) x) );
		}
	}
}

/// <summary>
/// Serializable snapshot of the four runtime fields that FillAchievementsFromSave writes back;
/// configuration such as threshold or money is not carried.
/// </summary>
[System.Serializable]
public class AchivSaveData {
	public int id = 0;

	public int value = 0;
	public bool isCompleted = false;
	public bool isClaimed = false;

	public AchivSaveData(){}

	public AchivSaveData(AchivementBase achivBase){
		this.id = achivBase.id;

		this.value = achivBase.value;
		this.isCompleted = achivBase.isCompleted;
		this.isClaimed = achivBase.isClaimed;
	}
}


///////////////////////////////////////////////////////////////////////////////////////////////
[System.Serializable]
public class AchivementBase {
	/// <summary>
	/// id links an achievement to its save entry; value, isCompleted and isClaimed are the saved
	/// progress.
	/// </summary>
	public AchivMedal medal = AchivMedal.None;
	public AchivType type = AchivType.Info;

	public int id;

	public int value;
	public bool isCompleted;
	public bool isClaimed;

	public bool resetEveryGameplay = false;

	public bool showProgress = false;

	/// <summary>
	/// Completion fires when value reaches this number, so with the default 10 the tenth matching
	/// event completes the achievement.
	/// </summary>
	public int threshold = 10;	//for progress

	public string textInfo = "Gather 100 of things";

	public int money = 100;

	public AchivementBase() { }

	public virtual void StartListening() { }

	/// <summary>
	/// Clears progress and both flags but leaves event subscriptions untouched.
	/// </summary>
	public virtual void Reset(){ 
		value = 0;
		isCompleted = false;
		isClaimed = false; 
	}
}


///////////////////////////////////////////////////////////////////////////////////////////////
[System.Serializable]
public class AchivBookReview : AchivementBase {
	[Tooltip("Good Bad TooLittle TooMuch")]
	public string sentence1Req = string.Empty;	//Good Bad TooLittle TooMuch
	[Tooltip("Good Bad TooLittle TooMuch")]
	public string sentence2Req = string.Empty;	//Good Bad TooLittle TooMuch
	[Tooltip("Good Average Bad")]
	public string summaryReq = string.Empty;	//Good Average Bad

	public AchivBookReview(){}

	public override void StartListening() { 
		base.StartListening();

		EventManager.OnGameplayEvent_BookReleased += OnEventTrigger;
	}

	/// <summary>
	/// Counts a released book when each non-empty requirement is a substring of the matching review
	/// key; empty requirements match anything, so all three empty counts every book.
	/// </summary>
	void OnEventTrigger(GameManager gameManager, BookInfo book) {
		if (!isCompleted){
			// Key and requirement are both lowered, so "Good" matches a key containing "good" or
			// "GOOD".
			string sentence1 = book.reviewFeatureKey_1.ToLower();
			string sentence2 = book.reviewFeatureKey_2.ToLower();
			string summary = book.reviewSummaryKey.ToLower();

			bool check = true;
			if (!string.IsNullOrEmpty(sentence1Req)){
				string r1 = sentence1Req.ToLower();
				if (!sentence1.Contains(r1)){
					check = false;
				}
			}
			if (check && !string.IsNullOrEmpty(sentence2Req)){
				string r2 = sentence2Req.ToLower();
				if (!sentence2.Contains(r2)){
					check = false;
				}
			}
			if (check && !string.IsNullOrEmpty(summaryReq)){
				string r3 = summaryReq.ToLower();
				if (!summary.Contains(r3)){
					check = false;
				}
			}

			if (check){
				value++;

				if (value >= threshold){
					isCompleted = true;

					EventManager.Trigger_AchievementCompleteEvent(this);

					// Unsubscribing here ends counting for this instance; a later Reset does not
					// re-arm it.
					EventManager.OnGameplayEvent_BookReleased -= OnEventTrigger;
				}
			}
		}else{
			// An achievement marked completed while still subscribed, for example from save data,
			// detaches on its next event without counting.
			EventManager.OnGameplayEvent_BookReleased -= OnEventTrigger;
		}
	}

	public override void Reset(){ 
		base.Reset();
	}

}



///////////////////////////////////////////////////////////////////////////////////////////////
[System.Serializable]
public class AchivBooksWritten : AchivementBase {
	public int starsReq = 0;
	public List<BookType> checkBookTypes = new List<BookType>();
	public List<BookGenre> checkBookGenres = new List<BookGenre>();

	public AchivBooksWritten(){}

	public override void StartListening() { 
		base.StartListening();

		EventManager.OnGameplayEvent_BookReleased += OnEventTrigger;
	}

	void OnEventTrigger(GameManager gameManager, BookInfo book) {
		if (!isCompleted){
			// Empty type or genre lists accept any book; with starsReq 3, stars 9 over
			// gameplayCount 3 gives 3 and counts, while stars 8 gives less than 3 and does not.
			if ((checkBookTypes.Count <= 0 || checkBookTypes.Contains(book.type)) && 
				(checkBookGenres.Count <= 0 || checkBookGenres.Contains(book.genre)) &&
				((book.stars / book.gameplayCount) >= starsReq)){

				value++;

				if (value >= threshold){
					isCompleted = true;

					EventManager.Trigger_AchievementCompleteEvent(this);

					EventManager.OnGameplayEvent_BookReleased -= OnEventTrigger;
				}
			}
		}else{
			EventManager.OnGameplayEvent_BookReleased -= OnEventTrigger;
		}
	}

	public override void Reset(){ 
		base.Reset();
	}

}




///////////////////////////////////////////////////////////////////////////////////////////////
[System.Serializable]
public class AchivDecorator : AchivementBase {
	[System.Serializable]
	public class Mebel {
		public int level;

		public bool buy = false;
		public bool isActive = false;
	}

	[System.Serializable]
	public class MebelTab {
		public EMenuRoomItem tabType = EMenuRoomItem.Cars;
		public bool checkAny = true;
		public List<Mebel> mebleToCheck = new List<Mebel>();
	}

	public List<MebelTab> mebelTabs = new List<MebelTab>();

	public AchivDecorator(){}

	public override void StartListening() { 
		base.StartListening();

		EventManager.OnMebleEvent_Buy += OnEventTrigger;
	}

	void OnEventTrigger(GameManager gameManager, RoomItemInfo itemInfo) {
		if (!isCompleted){
			GameResources gameResources = gameManager.gameResources;

			RoomItemInfo curInfo = null;
			MebelTab curMebelTab = null;
			bool checkAll = true;
			for (int i = 0; i < mebelTabs.Count; i++){
				curMebelTab = mebelTabs[i];

				bool check = false;
				if (curMebelTab.checkAny){
					for (int x = 0; x < gameResources.roomItemsInfos.Length; x++){
						curInfo = gameResources.roomItemsInfos[x];
					}
				}

				if (!check){
					checkAll = false;
					break;
				}

			}
		}else{
			// Once completed, the next buy event detaches this handler.
			EventManager.OnMebleEvent_Buy -= OnEventTrigger;
		}
	}

	public override void Reset(){ 
		base.Reset();
	}
}
