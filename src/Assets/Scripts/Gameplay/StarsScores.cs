/*
 * Score thresholds for one to three stars, defaulting to 1000, 5000 and 10000.
 */
using System;
using UnityEngine;


[System.Serializable]
public class StarsScores
{
    public int star_1 = 1000;
    public int star_2 = 5000;
    public int star_3 = 10000;

    public StarsScores()
    {
    }

    public StarsScores(int value1, int value2, int value3)
    {
        this.star_1 = value1;
        this.star_2 = value2;
        this.star_3 = value3;
    }
}
