/// <summary>
/// Static hub of typed events: game code calls a Trigger_ method, which invokes every subscriber
/// synchronously in subscription order and does nothing when there are none. The achievement
/// classes subscribe to the gameplay, book-release and Meble buy events and report back through
/// Trigger_AchievementCompleteEvent, which AchievementManager listens to. Static events outlive
/// scene loads, so each subscriber has to remove its own handler.
/// </summary>
public static class EventManager
{
	///////////////////////////////////////Gameplay/////////////////////////////////////
	public delegate void GameplayEvent_RemoveMoreOvls(GameLogic gameLogic, RemoveMoreOvlsArgs eventArgs);
	/// <summary>
	/// AchivDestroyMapByOwls counts each raise as one step toward its threshold.
	/// </summary>
	public static event GameplayEvent_RemoveMoreOvls OnGameplayEvent_RemoveMoreOvls;
	/// <summary>
	/// The null check skips the raise when nothing is subscribed, since invoking a null delegate
	/// throws.
	/// </summary>
	public static void Trigger_OnGameplayEvent_RemoveMoreOvls(GameLogic gameLogic, RemoveMoreOvlsArgs eventArgs) {
		if (OnGameplayEvent_RemoveMoreOvls != null)
			OnGameplayEvent_RemoveMoreOvls(gameLogic, eventArgs); 
	}

	public delegate void GameplayEvent_SpecialCreated(GameLogic gameLogic, SpecialCreatedArgs eventArgs);
	/// <summary>
	/// Raised with the power of the created special; AchivCreateSpecials listens here and
	/// AchivCreateSpecialBlow on the next event, which takes the same argument type.
	/// </summary>
	public static event GameplayEvent_SpecialCreated OnGameplayEvent_SpecialCreated;
	public static void Trigger_OnGameplayEvent_SpecialCreated(GameLogic gameLogic, SpecialCreatedArgs eventArgs) {
		if (OnGameplayEvent_SpecialCreated != null)
			OnGameplayEvent_SpecialCreated(gameLogic, eventArgs); 
	}

	public delegate void GameplayEvent_SpecialBlowCreated(GameLogic gameLogic, SpecialCreatedArgs eventArgs);
	public static event GameplayEvent_SpecialBlowCreated OnGameplayEvent_SpecialBlowCreated;
	public static void Trigger_OnGameplayEvent_SpecialBlowCreated(GameLogic gameLogic, SpecialCreatedArgs eventArgs) {
		if (OnGameplayEvent_SpecialBlowCreated != null)
			OnGameplayEvent_SpecialBlowCreated(gameLogic, eventArgs); 
	}

	public delegate void GameplayEvent_SelectionFinish(GameLogic gameLogic);
	public static event GameplayEvent_SelectionFinish OnGameplayEvent_SelectionFinish;
	public static void Trigger_OnGameplayEvent_SelectionFinish(GameLogic gameLogic) {
		if (OnGameplayEvent_SelectionFinish != null)
			OnGameplayEvent_SelectionFinish(gameLogic); 
	}

	public delegate void GameplayEvent_PowerUsed(GameLogic gameLogic, PowerSpecialArgs eventArgs);
	public static event GameplayEvent_PowerUsed OnGameplayEvent_PowerUsed;
	public static void Trigger_OnGameplayEvent_PowerUsed(GameLogic gameLogic, PowerSpecialArgs eventArgs) {
		if (OnGameplayEvent_PowerUsed != null)
			OnGameplayEvent_PowerUsed(gameLogic, eventArgs); 
	}

	public delegate void GameplayEvent_EndGame(GameLogic gameLogic);
	public static event GameplayEvent_EndGame OnGameplayEvent_EndGame;
	public static void Trigger_OnGameplayEvent_EndGame(GameLogic gameLogic) {
		if (OnGameplayEvent_EndGame != null)
			OnGameplayEvent_EndGame(gameLogic); 
	}

	public delegate void GameplayEvent_WinFirstTime(GameLogic gameLogic);
	public static event GameplayEvent_WinFirstTime OnGameplayEvent_WinFirstTime;
	public static void Trigger_OnGameplayEvent_WinFirstTime(GameLogic gameLogic) {
		if (OnGameplayEvent_WinFirstTime != null)
			OnGameplayEvent_WinFirstTime(gameLogic); 
	}
	
	///////////////////////////////////////Achievements/////////////////////////////////////
	public delegate void AchievementCompleteEvent(AchivementBase achiv);
	public static event AchievementCompleteEvent OnAchievementCompleteEvent;
	/// <summary>
	/// Raised by an achievement from inside its own handler, so AchievementManager's listener runs
	/// before that achievement unsubscribes.
	/// </summary>
	public static void Trigger_AchievementCompleteEvent(AchivementBase achiv) {
		if (OnAchievementCompleteEvent != null)
			OnAchievementCompleteEvent(achiv); 
	}

	///////////////////////////////////////BookWriter/////////////////////////////////////
	public delegate void GameplayEvent_BookReleased(GameManager gameManager, BookInfo book);
	/// <summary>
	/// AchivBooksWritten and AchivBookReview both listen here; a handler removing itself mid-raise
	/// does not stop the other handlers of that raise, since the delegate being invoked is fixed
	/// when the call starts.
	/// </summary>
	public static event GameplayEvent_BookReleased OnGameplayEvent_BookReleased;
	public static void Trigger_OnGameplayEvent_BookReleased(GameManager gameManager, BookInfo book) {
		if (OnGameplayEvent_BookReleased != null)
			OnGameplayEvent_BookReleased(gameManager, book); 
	}

	///////////////////////////////////////MebelEvent/////////////////////////////////////
	public delegate void MebleEvent_Buy(GameManager gameManager, RoomItemInfo itemInfo);
	/// <summary>
	/// AchivDecorator subscribes here when armed.
	/// </summary>
	public static event MebleEvent_Buy OnMebleEvent_Buy;
	public static void Trigger_OnMebleEvent_Buy(GameManager gameManager, RoomItemInfo itemInfo) {
		if (OnMebleEvent_Buy != null)
			OnMebleEvent_Buy(gameManager, itemInfo); 
	}
}


public class RemoveMoreOvlsArgs {
	public int value = 0;

	public RemoveMoreOvlsArgs(int value) {
		this.value = value;
	}
}

/// <summary>
/// power starts as NONE, which the special-creation achievements never count.
/// </summary>
public class SpecialCreatedArgs {
	public GemRenderer.POWER power = GemRenderer.POWER.NONE;

	public SpecialCreatedArgs(GemRenderer.POWER power) {
		this.power = power;
	}
}

public class PowerSpecialArgs {
	public PowerupBase power = null;
	private int valueUse;

	public PowerSpecialArgs(PowerupBase power, int valueUse) {
		this.power = power;
		this.valueUse = valueUse;
	}
}
