/*
 * Configures key-collecting levels, where the moves-left task decides failure and winning needs
 * the base goals plus every gem-collection task. On enable it sets gameplayType to Keys and makes
 * sure a key collection task is in the list.
 */
using System.Collections.Generic;
using MelroRio.SimpleAnimation;
using UnityEngine;


[System.Serializable]
public class GameInfo_Keys : GameInfoBase
{
    // TASKS
    public Task_MovesLeft movesLeftTask;
    public List<Task_CollectGems> collectGems = new List<Task_CollectGems>();

    protected override void OnEnable()
    {
        base.OnEnable();
        gameplayType = GamePlayType.Keys;

        // When no key task exists, one requiring 5 keys is created, reset and added; an existing
        // key task keeps its configured target, so this runs safely on every enable.
        var tmp = collectGems.Find(t => t.type == Gem.TYPE.T_KEY);
        if (tmp == null)
        {
            tmp = new Task_CollectGems();
            tmp.type = Gem.TYPE.T_KEY;
            tmp.reqValue = 5;
            tmp.Reset();
            collectGems.Add(tmp);
        }
    }

    public override void ResetTasks()
    {
        base.ResetTasks();

        movesLeftTask.Reset();
        for (int i = 0; i < collectGems.Count; i++)
            collectGems[i].Reset();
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
    #endregion

    /// <summary>
    /// Starts from the base result and clears it at the first incomplete collection task.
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
    /// Failure depends only on the moves task's IsCompleted; collection progress is not considered.
    /// </summary>
    public override bool IsFailed()
    {
        return movesLeftTask.IsCompleted();
    }
}
