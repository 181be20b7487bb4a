/*
 * Goal to uncover the hidden images listed in hiddenImageInfos. It completes when curValue reaches
 * reqValue, set through Initialize, while a reqValue of -1 keeps it incomplete.
 */
using UnityEngine;
using System;

// Clasa reprezentujaca jedno zadanie
[Serializable]
public class Task_UncoverImages : ATask {

	[HideInInspector]
	public int curValue = 0;

	[HideInInspector]
	public int reqValue = 10;

	public ImageInfo[] hiddenImageInfos = new ImageInfo[0];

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
