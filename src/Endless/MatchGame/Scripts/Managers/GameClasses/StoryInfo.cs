/*
 * Serializable story data for one gameplay: the story scene name, the dialogs shown after a win
 * and after a loss, and the localisation text ID for the in-game oval, which defaults to OvalOpen.
 */
using UnityEngine;
using System;

[System.Serializable]
public class StoryInfo {

	[Tooltip("Nazwa sceny story przypisanej do tego gameplaya")]
	public string Scene;

	[Tooltip("text z characterami po wygraniu")]
	public DialogInfo dialogOnWin;
	
	[Tooltip("text z characterami po przegraniu")]
	public DialogInfo dialogOnFail;

	[Tooltip("text id z lokalizacji do ovala w gameplayu")]
	public string OvalTextID = "OvalOpen";

	/// <summary>
	/// Takes OvalTextID first, which is not the field declaration order; Clone passes its arguments
	/// in this same order.
	/// </summary>
	public StoryInfo(
        string OvalTextID, string Scene,
        DialogInfo dialogOnWin, 
		DialogInfo dialogOnFail)
	{
		this.OvalTextID = OvalTextID;
		this.Scene = Scene;
		this.dialogOnWin = dialogOnWin;
		this.dialogOnFail = dialogOnFail;
	}

	/// <summary>
	/// Builds a new StoryInfo through the constructor with the same four field values.
	/// </summary>
	public StoryInfo Clone()
	{
		return new StoryInfo(this.OvalTextID, 
			this.Scene, 
			this.dialogOnWin, 
			this.dialogOnFail);
	}
}
