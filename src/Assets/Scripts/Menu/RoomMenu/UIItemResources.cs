/*
 * Refreshes the currency display and level bar together, skipping either one when it is
 * unassigned.
 */
using UnityEngine;

public class UIItemResources : MonoBehaviour
{
    public GameObject go;
    public UIValutes valutes;
    public UIItemProgressLvl progressLvl;

    public void RefreshState(bool instant)
    {
        if (valutes)
        {
            valutes.RefreshState(instant);
        }
        if (progressLvl)
        {
            progressLvl.RefreshState(instant);
        }
    }
}
