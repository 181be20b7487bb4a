/*
 * Endless setup for the Zegarki gameplay type, limited by a time task instead of moves, plus gem
 * collection tasks. ResetTasks resets the base, the time task and every collect task. Goals are
 * met when the base goals and all collect tasks are complete, and the level fails as soon as the
 * time task reports completion.
 */
using System;
using System.Collections.Generic;
[System.Serializable]
public class GameInfo_Endless_Zegarki : GameInfoBase_Endless
{
	public Task_TimeLeft timeTask;
	public List<Task_CollectGems> collectGems = new List<Task_CollectGems>();

	protected override void OnEnable()
	{
		base.OnEnable();
		gameplayType = GamePlayType.Zegarki;
	}
	
	public override void ResetTasks ()
	{
        base.ResetTasks();
        timeTask.Reset();
        for (int i = 0; i < collectGems.Count; i++)
        {
            collectGems[i].Reset();
        }
	}
	public override Task_TimeLeft GetTask_TimeLeft()
	{
		return timeTask;
	}
	public override List<Task_CollectGems> GetTask_CollectGems()
	{
		return collectGems;
	}

    /// <summary>
    /// Returns false at the first unfinished collect task; an empty list leaves the base result
    /// unchanged.
    /// </summary>
    public override bool AreGoalsCompleted()
	{
        bool result = base.AreGoalsCompleted();
		for(int i=0 ; i<collectGems.Count; i++)
		{
			if(!collectGems[i].IsCompleted())
			{
				result = false;
				break;
			}
		}
		return result;
	}
    public override bool IsFailed()
    {
        return timeTask.IsCompleted();
    }
}
