/*
 * Serializable Lupy spawn settings with no behaviour; GameInfo_Lupy sets isActive on enable.
 */
using UnityEngine;


[System.Serializable]
public class LupyLogic
{
    public bool isActive;
    public int spawnStep = 1;
    public float spwanProbability = 1f;
    public int MAX_LUPY = -1;
    public int SpawnPerStep = 1;
}
