/*
 * Describes one spawnable gem type in GameInfoBase's spawn table: whether it spawns and its roll
 * probability.
 */
using UnityEngine;


[System.Serializable]
public class SpawnGemLogic
{
    public Gem.TYPE gemType;
    public bool isActive;

    public string name = "Gem";
    public float spwanProbability = 1;

    public SpawnGemLogic(Gem.TYPE gemType, bool isActive = true, float spwanProbability = 1, int MAX_SPAWN = -1)
    {
        this.gemType = gemType;
        this.isActive = isActive;
        this.spwanProbability = spwanProbability;
        // Each entry is named after its gem type.
        this.name = gemType.ToString();
    }
}
