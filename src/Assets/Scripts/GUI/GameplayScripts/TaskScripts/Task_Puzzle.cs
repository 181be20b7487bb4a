/*
 * Puzzle goal. checkSide holds the number of pieces per line, and the goal completes when curValue
 * reaches reqValue, set by Initialize, unless reqValue is -1.
 */
using UnityEngine;
using System;

// Clasa reprezentujaca jedno zadanie
[Serializable]
public class Task_Puzzle : ATask {
	
	[HideInInspector]
	public int curValue = 0;

	public int checkSide = 3; // ile jest kawalkow w linii
	public int reqValue = 2;
	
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
