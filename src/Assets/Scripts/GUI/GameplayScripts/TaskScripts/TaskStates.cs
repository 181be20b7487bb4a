/// <summary>
/// Task state; UIRamka.RefreshState sets Completed whenever IsCompleted holds, else InProgress.
/// </summary>
public enum TaskStates
{
	InProgress,
	Completed
}
