/*
 * Story-mode base holding the scene names, the win and fail dialogs and the oval text ID; on
 * enable it sets Story mode and logs a deprecation error.
 */
using UnityEngine;

[System.Serializable]
public class GameInfoBase_Story : GameInfoBase {
    public string SceneOnSuccess;
    public string Scene;
    public DialogInfo dialogOnWin;
    public DialogInfo dialogOnFail;
    public string OvalTextID = "OvalOpen";

    protected virtual void OnEnable()
	{
		this.mode = GameMode.Story;
		Debug.LogError("Depreciated:: Dont use clases extending GameInfoBase_Story:: " + name);
	}
}
