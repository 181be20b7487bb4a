/*
 * Endless-mode base: on enable it sets mode to Endless and logs an error marking the class
 * deprecated.
 */
using System;
using UnityEngine;
[System.Serializable]
public class GameInfoBase_Endless : GameInfoBase
{
	
	protected virtual void OnEnable()
	{
		this.mode = GameMode.Endless;
		Debug.LogError("Depreciated:: Dont use clases extending GameInfoBase_Endless:: " + name);
	}
}
