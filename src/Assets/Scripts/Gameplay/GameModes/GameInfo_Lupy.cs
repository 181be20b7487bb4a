/*
 * Configures Lupy levels, which pair a moves-left task with an image-uncovering task on top of the
 * base goals. On enable it sets gameplayType to Lupy and forces lupyLogic active, creating it
 * first if the asset has none.
 */
using MelroRio.SimpleAnimation;
using UnityEngine;

[System.Serializable]
public class GameInfo_Lupy : GameInfoBase
{
    // TASKS
    public Task_MovesLeft movesLeftTask;
    public Task_UncoverImages uncoverImages;

    protected override void OnEnable()
    {
        base.OnEnable();
        gameplayType = GamePlayType.Lupy;

        // Creating the settings when they are missing keeps the next line from throwing; isActive
        // is then set to true whatever value was serialized.
        if (lupyLogic == null)
            lupyLogic = new LupyLogic();

        lupyLogic.isActive = true;
    }

    public override void ResetTasks()
    {
        base.ResetTasks();

        movesLeftTask.Reset();
        uncoverImages.Reset();
    }

    #region GetTasks
    public override Task_UncoverImages GetTask_UncoverImages()
    {
        return uncoverImages;
    }

    public override Task_MovesLeft GetTask_MovesLeft()
    {
        return movesLeftTask;
    }
    #endregion

    /// <summary>
    /// Needs both the base goals and the uncover task.
    /// </summary>
    public override bool AreGoalsCompleted()
    {
        return base.AreGoalsCompleted() && uncoverImages.IsCompleted();
    }

    /// <summary>
    /// Failure follows the moves task alone.
    /// </summary>
    public override bool IsFailed()
    {
        return movesLeftTask.IsCompleted();
    }
}
