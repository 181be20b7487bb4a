/*
 * Moves-left goal. It completes once curValue reaches reqValue, 20 by default, with no special
 * case for -1.
 */
using UnityEngine;
using System;

// Clasa reprezentujaca jedno zadanie
[Serializable]
public class Task_MovesLeft : ATask {

	[HideInInspector]
	public int curValue = 0 ;

	public int reqValue = 20;

	public override void Reset ()
	{
		curValue = 0; 
		state = TaskStates.InProgress;
	}

	public override bool IsCompleted() 
	{
		return curValue >= reqValue ;
	}
}
