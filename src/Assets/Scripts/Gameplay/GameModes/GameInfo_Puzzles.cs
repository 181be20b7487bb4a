/*
 * Configures puzzle levels: winning needs the base goals, every gem-collection task and every
 * puzzle task, while the moves-left task decides failure. On enable it sets gameplayType to
 * Puzzles and seeds one default puzzle task when the list is empty. ResetTasks resets the base
 * tasks, the moves task, the collection tasks and the puzzle tasks, in that order.
 */
using System.Collections.Generic;
using MelroRio.SimpleAnimation;
using UnityEngine;
using System;

[System.Serializable]
public class GameInfo_Puzzles : GameInfoBase
{
    // TASKS
    public Task_MovesLeft movesLeftTask;
    public List<Task_Puzzle> puzzles = new List<Task_Puzzle>();
    public List<Task_CollectGems> collectGems = new List<Task_CollectGems>();

    protected override void OnEnable()
    {
        base.OnEnable();
        gameplayType = GamePlayType.Puzzles;

        // The seeded puzzle gets reqValue 2 and checkSide 3 and is not reset here; ResetTasks
        // resets it along with the others.
        if (puzzles.Count <= 0)
        {
            var puzzle = new Task_Puzzle();
            puzzle.reqValue = 2;
            puzzle.checkSide = 3;
            puzzles.Add(puzzle);
        }
    }

    public override void ResetTasks()
    {
        base.ResetTasks();

        movesLeftTask.Reset();
        for (int i = 0; i < collectGems.Count; i++)
            collectGems[i].Reset();

        for (int i = 0; i < puzzles.Count; i++)
            puzzles[i].Reset();
    }

    #region GetTasks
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
    #endregion

    /// <summary>
    /// Both loops only ever clear the flag, so the result is true only when the base goals, all
    /// collection tasks and all puzzles are complete; an empty collection list adds no condition.
    /// </summary>
    public override bool AreGoalsCompleted()
    {
        bool isCompleted = base.AreGoalsCompleted();
        for (int i = 0; i < collectGems.Count; i++)
        {
            if (!collectGems[i].IsCompleted())
            {
                isCompleted = false;
                break;
            }
        }

        // Runs even after a failed collection check; it can only keep the flag false, never set it
        // back to true.
        for (int i = 0; i < puzzles.Count; i++)
        {
            if (!puzzles[i].IsCompleted())
            {
                isCompleted = false;
                break;
            }
        }

        return isCompleted;
    }

    public override bool IsFailed()
    {
        return movesLeftTask.IsCompleted();
    }
}
