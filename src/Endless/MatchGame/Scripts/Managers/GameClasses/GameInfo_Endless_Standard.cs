/*
 * Endless setup for the Standard gameplay type, with a move limit and gem collection tasks only.
 * It adds no default task, so an empty collectGems list leaves completion to the base goals alone.
 * ResetTasks resets the base, the moves task and every collect task, and the level fails when the
 * moves task completes.
 */
using System;
using System.Collections.Generic;
[System.Serializable]
public class GameInfo_Endless_Standard : GameInfoBase_Endless
{
	public Task_MovesLeft movesLeftTask;
    public List<Task_CollectGems> collectGems = new List<Task_CollectGems>();

    protected override void OnEnable()
    {
        base.OnEnable();
        gameplayType = GamePlayType.Standard;
    }

	public override void ResetTasks ()
	{
        base.ResetTasks();
        movesLeftTask.Reset();
        for (int i = 0; i < collectGems.Count; i++)
        {
            collectGems[i].Reset();
        }
	}
	
	public override List<Task_CollectGems> GetTask_CollectGems()
	{
        return collectGems;
	}
	public override Task_MovesLeft GetTask_MovesLeft()
	{
        return movesLeftTask;
	}
	public override bool AreGoalsCompleted()
	{
        bool result = base.AreGoalsCompleted();
        for (int i = 0; i < collectGems.Count; i++)
        {
            if (!collectGems[i].IsCompleted())
            {
                result = false;
                break;
            }
        }
        return result;
    }
	public override bool IsFailed()
    {
        return movesLeftTask.IsCompleted();
    }
}
