/*
 * Goal counting cleared dark fields. It completes once curValue reaches reqValue, which Initialize
 * sets; a reqValue of -1 means it never completes.
 */
using UnityEngine;
using System;

// Clasa reprezentujaca jedno zadanie
[Serializable]
public class Task_ClearDarkFields : ATask {

	[HideInInspector]
	public int curValue = 0;

	[HideInInspector]
	public int reqValue = 10;

	public void Initialize(int toCollect) {
		reqValue = toCollect;
	}

	public override void Reset ()
	{
		curValue = 0; 
		state = TaskStates.InProgress;
	}
	
	public override bool IsCompleted() 
	{
		return curValue >= reqValue && reqValue != -1;
	}
}
