/*
 * Endless setup for the Lupy gameplay type: a move limit alongside an uncover-images task.
 * OnEnable also switches on the inherited lupyLogic. Goals need both the base goals and the image
 * task complete, and the level fails when the moves task completes.
 */
using System;
using Object = UnityEngine.Object;
[System.Serializable]
public class GameInfo_Endless_Lupy : GameInfoBase_Endless
{
	public Task_MovesLeft movesLeftTask;
    public Task_UncoverImages uncoverImages;

    protected override void OnEnable()
    {
        base.OnEnable();
        gameplayType = GamePlayType.Lupy;
        lupyLogic.isActive = true;
    }

	public override void ResetTasks ()
	{
        base.ResetTasks();
        movesLeftTask.Reset();
        uncoverImages.Reset();
	}

    public override Task_UncoverImages GetTask_UncoverImages()
    {
        return uncoverImages;
    }

	public override Task_MovesLeft GetTask_MovesLeft()
	{
		return movesLeftTask;
	}

    public override bool AreGoalsCompleted()
	{
        return base.AreGoalsCompleted() && uncoverImages.IsCompleted();
	}
	public override bool IsFailed()
	{
		return movesLeftTask.IsCompleted ();
	}
}
