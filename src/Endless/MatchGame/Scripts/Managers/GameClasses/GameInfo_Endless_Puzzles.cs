/*
 * Endless setup for the Puzzles gameplay type: a move limit with puzzle tasks and gem collection
 * tasks. OnEnable adds a default puzzle task with reqValue 2 and checkSide 3, but only when the
 * puzzle list is empty. ResetTasks resets the base, the moves task and every collect and puzzle
 * task. Goals need the base goals and every collect and puzzle task complete, and the level fails
 * when the moves task completes.
 */
using System;
using System.Collections.Generic;
[System.Serializable]
public class GameInfo_Endless_Puzzles : GameInfoBase_Endless
{
	public Task_MovesLeft movesLeftTask;
    public List<Task_Puzzle> puzzles = new List<Task_Puzzle>();
    public List<Task_CollectGems> collectGems = new List<Task_CollectGems>();

    protected override void OnEnable()
    {
        base.OnEnable();
        gameplayType = GamePlayType.Puzzles;
        if (puzzles.Count <= 0)
        {
            Task_Puzzle task = new Task_Puzzle();
            task.reqValue = 2;
            task.checkSide = 3;
            puzzles.Add(task);
        }
    }

	public override void ResetTasks ()
	{
        base.ResetTasks();
        movesLeftTask.Reset();
        for (int i = 0; i < collectGems.Count; i++)
        {
            collectGems[i].Reset();
        }
        for (int i = 0; i < puzzles.Count; i++)
        {
            puzzles[i].Reset();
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
	public override List<Task_Puzzle> GetTask_Puzzles()
	{
        return puzzles;
	}
	

	
	public override bool AreGoalsCompleted()
	{
		bool result = base.AreGoalsCompleted();
		for(int i=0 ; i<collectGems.Count ; i++)
		{
			if (!collectGems[i].IsCompleted())
			{
				result = false;
				break;
			}
		}
		// The earlier break only leaves the collect loop. This loop still runs but can only set
		// result to false, so the outcome is true only when every task is complete.
		for(int i=0 ; i<puzzles.Count; i++)
		{
			if(!puzzles[i].IsCompleted())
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
