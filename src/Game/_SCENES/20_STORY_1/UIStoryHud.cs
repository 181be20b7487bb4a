using UnityEngine;

// The story scene's HUD: the dialog box the pages write into and the areas whose tap skips the dialog.
public class UIStoryHud : ASimpleSingleton<UIStoryHud>
{
	/// <summary>
	/// Unset fields stay null; nothing here checks them.
	/// </summary>
	public DialogBox dialogBox;
	public OnClickNGUI onClickSkipArea;
	public OnClickNGUI onClickSkipAreaBig;
}
