/*
 * Holds bomb-spawning settings as plain serializable fields with no behaviour of its own;
 * GameInfoBase keeps one instance per level asset.
 */
using UnityEngine;


[System.Serializable]
public class BombLogic
{
    [Tooltip("Czy w ogole maja sie pojawiac")]
    public bool isActive;

    /// <summary>
    /// Excluded from serialization, so it starts at zero on each load instead of being saved with
    /// the asset.
    /// </summary>
    [System.NonSerialized]
    public int curSpawnCount;

    [Tooltip("co ile ruchow moga sie pojawic")]
    public int spawnStep = 2;

    [Tooltip("od 0 do 1")]
    public float spwanProbability = 0.5f;

    [Tooltip("Nie beda sie pojawiac jesli na mapie jest juz MAX ilosc")]
    public int MAX_BOMBS = 2;

    [Tooltip("Ile moze sie max pojawic za jednym razem")]
    public int MAX_SpawnPerStep = 2;

    [Tooltip("Licznik tur do wybuchu od 1 do ...")]
    public int bombLevel = 3;

    [Tooltip("Level blota po wybuchu od 1 do 3")]
    public int mudLevel = 3;
}
