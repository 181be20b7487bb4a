/*
 * Tracks how many cells a finished selection contained, and completes once that count satisfies
 * the chosen comparison against threshold. It then announces completion and stops listening.
 */
using UnityEngine;

[System.Serializable]
public class AchivSelectGems : AchivementBase
{
	public enum CheckLogicType {equals, equals_more, equals_less, more, less, more_less}
	public CheckLogicType checkLogic;

	public AchivSelectGems() : base()
	{

	}


	public override void StartListening ()
	{
		// value holds the size of the latest qualifying selection, not a sum, and starts from zero
		// each time listening begins.
		value = 0;
		base.StartListening();
		EventManager.OnGameplayEvent_SelectionFinish += OnEventTrigger;
	}


	void OnEventTrigger (GameLogic gameLogic)
	{
		if (!isCompleted)
		{
			// Counts below threshold are skipped unless the comparison can pass below it. With
			// threshold 5 and equals_less, a 3-cell selection sets value to 3 and completes.
			if (gameLogic.GetSelectedCells().Count >= threshold || checkLogic == CheckLogicType.less || checkLogic == CheckLogicType.equals_less || checkLogic == CheckLogicType.more_less)
			{
				value = gameLogic.GetSelectedCells().Count;

				if(CheckLogic(checkLogic))
				{
					isCompleted = true;
					EventManager.Trigger_AchievementCompleteEvent( this );
					EventManager.OnGameplayEvent_SelectionFinish -= OnEventTrigger;
				}
			}
		}
		else
			EventManager.OnGameplayEvent_SelectionFinish -= OnEventTrigger;
	}


	bool CheckLogic(CheckLogicType logicType)
	{
		switch(logicType)
		{

		case CheckLogicType.equals:
			return value == threshold;

		case CheckLogicType.equals_more:			
			return value >= threshold;

		case CheckLogicType.equals_less:
			return value <= threshold;

		case CheckLogicType.more:
			return value > threshold;

		case CheckLogicType.less:
			return value < threshold;

		case CheckLogicType.more_less:
			// Passes for any value other than threshold.
			return value > threshold || value < threshold;

		default:
			break;
		}

		return false;
	}


	public override void Reset ()
	{
		base.Reset ();
		value = 0;
	}
}
