/*
 * Configures Zegarki levels, which use a time-left task instead of a moves task: GetTask_TimeLeft
 * returns it, GetTask_MovesLeft keeps the base null, and IsFailed reads it. Goals need the base
 * tasks plus every gem-collection task.
 */
using System.Collections.Generic;
using MelroRio.SimpleAnimation;
using UnityEngine;


[System.Serializable]
public class GameInfo_Zegarki : GameInfoBase
{
    // TASKS
    public Task_TimeLeft timeTask;
    public List<Task_CollectGems> collectGems = new List<Task_CollectGems>();

    protected override void OnEnable()
    {
        base.OnEnable();
        gameplayType = GamePlayType.Zegarki;
    }

    public override void ResetTasks()
    {
        base.ResetTasks();

        timeTask.Reset();
        for (int i = 0; i < collectGems.Count; i++)
            collectGems[i].Reset();
    }

    #region GetTasks
    public override Task_TimeLeft GetTask_TimeLeft()
    {
        return timeTask;
    }

    public override List<Task_CollectGems> GetTask_CollectGems()
    {
        return collectGems;
    }
    #endregion

    /// <summary>
    /// The flag is cleared at the first incomplete collection task.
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

        return isCompleted;
    }

    /// <summary>
    /// Failure is the time task's IsCompleted, not a moves count.
    /// </summary>
    public override bool IsFailed()
    {
        return timeTask.IsCompleted();
    }
}
