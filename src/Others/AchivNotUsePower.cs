/*
 * Counts wins, reported through the first-time-win gameplay event, in which no power was used.
 * When the count reaches threshold, the achievement completes, announces itself and unsubscribes.
 */
using UnityEngine;


[System.Serializable]
public class AchivNotUsePower : AchivementBase
{

	public AchivNotUsePower() : base()
	{

	}


	public override void StartListening ()
	{
		base.StartListening();
		EventManager.OnGameplayEvent_WinFirstTime += OnEventTrigger;
	}


	void OnEventTrigger (GameLogic gameLogic)
	{
		// An achievement that is already completed drops the handler on the next event instead of
		// counting.
		if (!isCompleted)
		{
			if(gameLogic.isGameWin && gameLogic.powersUsed.Count <= 0)
			{
				value++;
				if(value >= threshold)
				{
					isCompleted = true;
					EventManager.Trigger_AchievementCompleteEvent( this );
					EventManager.OnGameplayEvent_WinFirstTime -= OnEventTrigger;
				}
			}
		}
		else
			EventManager.OnGameplayEvent_WinFirstTime -= OnEventTrigger;
	}


	public override void Reset ()
	{
		base.Reset ();
	}
}
