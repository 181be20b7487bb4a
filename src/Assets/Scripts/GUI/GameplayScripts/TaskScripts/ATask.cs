using System;

// Klasa bazowa zadan poziomu (Task_*)
[Serializable]
public abstract class ATask
{
	public TaskStates state = TaskStates.InProgress;

	public abstract void Reset();

	public abstract bool IsCompleted();
}
