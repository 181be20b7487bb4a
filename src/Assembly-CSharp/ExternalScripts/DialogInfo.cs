/*
 * DialogInfo carries one serializable dialog line: speaker and side, text key and inline text,
 * delay, flow flags, action names and runtime state that DialogBox updates while it displays the
 * line. KeepRotation pins its object's world rotation to fixed Euler angles every frame, in edit
 * mode as well as play mode.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DialogInfo
{
    public string charName = "Jane";
    public bool isRightSide;
    public float scaleX = 1;

    public string textKey = string.Empty;
    [TextArea]
    public string dialog = string.Empty;
    /// <summary>
    /// Values of 0 or below mean the line is shown without waiting.
    /// </summary>
    public float waitBeforeDisplay = -1;
    public bool allowNextDialog = true;
    public bool allowDialog = true;

    public string ActionOnStart = string.Empty;
    public string ActionOnFinish = string.Empty;

    public EDialogState dialogState = EDialogState.None;
    [System.NonSerialized]
    public bool skipWaitBeforeDisplay = false;
    public bool isFinished = false;
    public bool forceNarratorFont = false;
    public BasePage owner;

    public enum EDialogState
    {
        None,
        Pending,
        Complete,
        Working,
        Hidden,
    }
}

[ExecuteInEditMode]
public class KeepRotation : MonoBehaviour
{
    public Vector3 rotation;
    Transform transf;

    private void Start()
    {
        transf = transform;
    }
    void Update()
    {
        if (transf == null) transf = transform;
        // World rotation is overwritten every frame, cancelling any rotation inherited from
        // parents.
        if (transf != null) transf.rotation = Quaternion.Euler(rotation);
    }
}
