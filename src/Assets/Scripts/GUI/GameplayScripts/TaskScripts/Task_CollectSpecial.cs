/*
 * Goal to collect special gems of a given kind. Unlike the other counting goals, a reqValue of -1
 * or a type of None counts as already completed, whatever curValue holds.
 */
using UnityEngine;
using System;

// Clasa reprezentujaca jedno zadanie
[Serializable]
public class Task_CollectSpecial : ATask {
	
	public enum SpecialTaskType : int {
		None = 0,
		Horizontal_Pow = 1,
		Vertical_Pow = 2,
		Cross_Pow = 3,
		Cross_Blow_1_Pow = 4,
		Cross_Blow_2_Pow = 5,
		Cross_Blow_3_Pow = 6,
	}
	public SpecialTaskType type;
	
	[HideInInspector]
	public int curValue = 0;
	
	public int reqValue = 10;
	
	public override void Reset ()
	{
		curValue = 0; 
		state = TaskStates.InProgress;
	}
	
	public override bool IsCompleted() 
	{
		return curValue >= reqValue || reqValue == -1 || type == SpecialTaskType.None;
	}
}
