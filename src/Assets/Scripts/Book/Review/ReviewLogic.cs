/*
 * Builds the four text keys of a book review from the player's six stat points, the book's genre
 * and the star average. GetSentencesLogic gives each stat a genre priority, takes the top-scoring
 * stat (ties broken by priority) and then the highest-priority remaining stat.
 * GetPriorityRangeCheck rates each pick as too little (-1), in range (0) or too much (+1) against
 * a band of its share of maxPoints. GetSentencePool turns stat and rating into a key pool,
 * GetLinkSummaryKey chooses a connecting phrase from both ratings and the star tier, and
 * GetSummaryKey picks the closing key, each draw going through Random.Range.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ReviewLogic 
{
    /// <summary>
    /// Opening-line keys, one drawn by GetBeginningKey; as public fields of a serializable class
    /// these defaults can be replaced by serialized data.
    /// </summary>
    public string[] review_pool_beggining = new string[6]
    {
        "ReviewBeg_0",
        "ReviewBeg_1",
        "ReviewBeg_2",
        "ReviewBeg_3",
        "ReviewBeg_4",
        "ReviewBeg_5"

    };

    /// <summary>
    /// Feature pools are numbered by stat in the order GetSentencePool uses: 1 Atmosphere, 2
    /// Characters, 3 Logic, 4 Emotions, 5 Action, 6 Setting; TooLittle, TooMuch and Good match
    /// ratings -1, +1 and 0.
    /// </summary>
    public string[] review_pool_feature_TooLittle_1 = new string[1]
    { "ReviewAtmos_TooLittle_0" };
    public string[] review_pool_feature_TooMuch_1 = new string[1]
    { "ReviewAtmos_TooMuch_0" };
    public string[] review_pool_feature_Good_1 = new string[1]
    { "ReviewAtmos_Good_0" };
    public string[] review_pool_feature_TooLittle_2 = new string[1]
    { "ReviewChars_TooLittle_0" };
    public string[] review_pool_feature_TooMuch_2 = new string[1]
    { "ReviewChars_TooMuch_0" };
    public string[] review_pool_feature_Good_2 = new string[1]
    { "ReviewChars_Good_0" };
    public string[] review_pool_feature_TooLittle_3 = new string[1]
    { "ReviewLogic_TooLittle_0" };
    public string[] review_pool_feature_TooMuch_3 = new string[1]
    { "ReviewLogic_TooMuch_0" };
    public string[] review_pool_feature_Good_3 = new string[1]
    { "ReviewLogic_Good_0" };
    public string[] review_pool_feature_TooLittle_4 = new string[1]
    { "ReviewEmot_TooLittle_0" };
    public string[] review_pool_feature_TooMuch_4 = new string[1]
    { "ReviewEmot_TooMuch_0" };
    public string[] review_pool_feature_Good_4 = new string[1]
    { "ReviewEmot_Good_0" };
    public string[] review_pool_feature_TooLittle_5 = new string[1]
    { "ReviewAction_TooLittle_0" };
    public string[] review_pool_feature_TooMuch_5 = new string[1]
    { "ReviewAction_TooMuch_0" };
    public string[] review_pool_feature_Good_5 = new string[1]
    { "ReviewAction_Good_0" };
    public string[] review_pool_feature_TooLittle_6 = new string[1]
    { "ReviewSett_TooLittle_0" };
    public string[] review_pool_feature_TooMuch_6 = new string[1]
    { "ReviewSett_TooMuch_0" };
    public string[] review_pool_feature_Good_6 = new string[1]
    { "ReviewSett_Good_0" };

    /// <summary>
    /// Connecting-phrase pools chosen by GetLinkSummaryKey: 0 when both stats are in range at star
    /// tier 2 or 3, 1 when just one is in range at tier 3, 2 and 3 for both or one in range at tier
    /// 1 or lower.
    /// </summary>
    public string[] review_pool_summarylink_0 = new string[1]
    { "linkSumm_0_0" };
    public string[] review_pool_summarylink_1 = new string[1]
    { "linkSumm_1_0" };
    public string[] review_pool_summarylink_2 = new string[1]
    { "linkSumm_2_0" };
    public string[] review_pool_summarylink_3 = new string[1]
    { "linkSumm_3_0" };

    /// <summary>
    /// Closing-line pools picked by GetSummaryKey from the average stars per gameplay: above 2
    /// good, above 1 average, otherwise bad.
    /// </summary>
    public string[] review_pool_summary_bad = new string[3]
    {
        "ReviewSumm_Bad_0",
        "ReviewSumm_Bad_1",
        "ReviewSumm_Bad_2"
    };

    public string[] review_pool_summary_average = new string[3]
    {
        "ReviewSumm_Average_0",
        "ReviewSumm_Average_1",
        "ReviewSumm_Average_2",
    };

    public string[] review_pool_summary_good = new string[3]
    {
        "ReviewSumm_Good_0",
        "ReviewSumm_Good_1",
        "ReviewSumm_Good_2",
    };

    /// <summary>
    /// One stat's entry in the ranking: its type, genre priority (higher sorts first below) and the
    /// player's points. As a struct its Equals compares all three fields, which is how the second
    /// pick drops the first.
    /// </summary>
    [System.Serializable]
    public struct RevElem
    {
        public BookStatsType statType;
        public int priority;
        public int points;

        public RevElem(BookStatsType statType, int priority, int points)
        {
            this.statType = statType;
            this.priority = priority;
            this.points = points;
        }

        public override string ToString()
        {
            return statType.ToString() + " | priority:" + priority + " | points:" + points;
        }
    }

    /// <summary>
    /// Per-genre priorities indexed like playerStats: [Atmosphere, Characters, Logic, Emotions,
    /// Action, Setting]. Each array is a permutation of 1 to 6, so no two stats of one genre share
    /// a priority, and a higher number also gets a higher band in GetPriorityRangeCheck.
    /// </summary>
    private int[] dramaPriorities = { 3, 6, 1, 5, 4, 2 };
    private int[] romancePriorities = { 4, 5, 1, 6, 2, 3 };
    private int[] horrorPriorities = { 6, 2, 1, 4, 3, 5 };
    private int[] mysteryPriorities = { 5, 3, 6, 1, 4, 2 };
    private int[] adventurePriorities = { 3, 2, 4, 1, 6, 5 };
    private int[] sfPriorities = { 3, 2, 4, 1, 5, 6 };

    /// <summary>
    /// Rates valueCheck as a share of maxPoints against a band that rises with priority. Example:
    /// 10 of 20 points is 0.5; at priority 3 the band is 0.1 to 0.4, giving +1, while at priority 6
    /// (0.3 to 0.7) it gives 0. A priority outside 1 to 6 logs an error and returns -100, which
    /// matches no case in GetSentencePool.
    /// </summary>
    public int GetPriorityRangeCheck(int valueCheck, int priority, int maxPoints)
    {
        if (priority == 6)
        {
            return CheckRange((float)valueCheck / (float)maxPoints, .3f, .7f);
        }
        else if (priority == 5)
        {
            return CheckRange((float)valueCheck / (float)maxPoints, .2f, .6f);
        }
        else if (priority == 4)
        {
            return CheckRange((float)valueCheck / (float)maxPoints, .1f, .5f);
        }
        else if (priority == 3)
        {
            return CheckRange((float)valueCheck / (float)maxPoints, .1f, .4f);
        }
        else if (priority == 2)
        {
            return CheckRange((float)valueCheck / (float)maxPoints, .0f, .3f);
        }
        else if (priority == 1)
        {
            return CheckRange((float)valueCheck / (float)maxPoints, .0f, .2f);
        }
        Debug.LogError("-100");
        return -100;
    }

    /// <summary>
    /// Bounds are inclusive: a value equal to min or max counts as in range and returns 0.
    /// </summary>
    private int CheckRange(float val, float min, float max)
    { 
        if(val < min)
        {
            return -1;
        }
        else if(val > max)
        {
            return +1;
        }
        return 0;
    }

    /// <summary>
    /// Random.Range with int arguments excludes its upper bound, so any index of the pool can be
    /// drawn.
    /// </summary>
    public string GetBeginningKey()
    {
        return review_pool_beggining[Random.Range(0, review_pool_beggining.Length)];
    }

    /// <summary>
    /// Example: 3 stars over 2 gameplays is 1.5, giving an average key. These thresholds match
    /// GetSummaryValue's tiers 3 and 2, with its tiers 1 and 0 both mapped to bad here.
    /// </summary>
    public string GetSummaryKey(float starAvgCount)
    {
        if (starAvgCount > 2)
        {
            return review_pool_summary_good[Random.Range(0, review_pool_summary_good.Length)];
        }
        else if (starAvgCount > 1)
        {
            return review_pool_summary_average[Random.Range(0, review_pool_summary_average.Length)];
        }
        return review_pool_summary_bad[Random.Range(0, review_pool_summary_bad.Length)];
    }

    /// <summary>
    /// Turns the star average into the tier GetLinkSummaryKey reads as summ. Example: 5 stars over
    /// 2 gameplays is 2.5, tier 3.
    /// </summary>
    public int GetSummaryValue(float starAvgCount)
    {
        if (starAvgCount > 2)
        {
            return 3;
        }
        else if (starAvgCount > 1)
        {
            return 2;
        }
        else if (starAvgCount > 0)
        {
            return 1;
        }
        return 0;
    }

    //f1 - good if == 0, f2 - good if == 0, summ: 3-3 - g, 2-2 - next_g, 1-1 - next_bad 0-0 - bad
    public string GetLinkSummaryKey(int f1, int f2, int summ)
    {
        string linkStr = string.Empty;
        // Flip ratings into flags: an in-range rating of 0 becomes 1 and any other rating becomes
        // 0, so below a nonzero flag means that stat was in range.
        f1 = f1 == 0 ? 1 : 0;
        f2 = f2 == 0 ? 1 : 0;
        // Example: ratings 0 and -1 at tier 3 give flags 1 and 0, exactly one in range, so a key
        // from pool 1 is returned.
        if (summ > 2) //g
        {
            if (f1 != 0 && f2 != 0)
            {
                linkStr = review_pool_summarylink_0[Random.Range(0, review_pool_summarylink_0.Length)];
            }
            else if ((f1 != 0 && f2 == 0) || (f1 == 0 && f2 != 0))
            {
                linkStr = review_pool_summarylink_1[Random.Range(0, review_pool_summarylink_1.Length)];
            }
            else if (f1 == 0 && f2 == 0)
            {
                linkStr = string.Empty;
            }
        }
        else if (summ > 1) //next_g
        {
            // Tier 2 returns a link only when both stats are in range.
            if (f1 != 0 && f2 != 0)
            {
                linkStr = review_pool_summarylink_0[Random.Range(0, review_pool_summarylink_0.Length)];
            }
            else if ((f1 != 0 && f2 == 0) || (f1 == 0 && f2 != 0))
            {
                linkStr = string.Empty;
            }
            else if (f1 == 0 && f2 == 0)
            {
                linkStr = string.Empty;
            }
        }
        else
        {
            // Tiers 1, 0 and anything lower use pool 2 for both stats in range and pool 3 for
            // exactly one.
            if (f1 != 0 && f2 != 0)
            {
                linkStr = review_pool_summarylink_2[Random.Range(0, review_pool_summarylink_2.Length)];
            }
            else if ((f1 != 0 && f2 == 0) || (f1 == 0 && f2 != 0))
            {
                linkStr = review_pool_summarylink_3[Random.Range(0, review_pool_summarylink_3.Length)];
            }
            else if (f1 == 0 && f2 == 0)
            {
                linkStr = string.Empty;
            }
        }
        return linkStr;
    }

    /// <summary>
    /// Returns the field array itself, not a copy. A rating other than -1, 0 or +1, or a stat
    /// outside the six cases, leaves pool null.
    /// </summary>
    private string[] GetSentencePool(BookStatsType stat, int howGood)
    {
        string[] pool = null;
        if (stat == BookStatsType.Atmosphere)
        {
            if (howGood == -1)
            {
                pool = review_pool_feature_TooLittle_1;
            }
            else if (howGood == 1)
            {
                pool = review_pool_feature_TooMuch_1;
            }
            else if (howGood == 0)
            {
                pool = review_pool_feature_Good_1;
            }
        }
        else if (stat == BookStatsType.Characters)
        {
            if (howGood == -1)
            {
                pool = review_pool_feature_TooLittle_2;
            }
            else if (howGood == 1)
            {
                pool = review_pool_feature_TooMuch_2;
            }
            else if (howGood == 0)
            {
                pool = review_pool_feature_Good_2;
            }
        }
        else if (stat == BookStatsType.Logic)
        {
            if (howGood == -1)
            {
                pool = review_pool_feature_TooLittle_3;
            }
            else if (howGood == 1)
            {
                pool = review_pool_feature_TooMuch_3;
            }
            else if (howGood == 0)
            {
                pool = review_pool_feature_Good_3;
            }
        }
        else if (stat == BookStatsType.Emotions)
        {
            if (howGood == -1)
            {
                pool = review_pool_feature_TooLittle_4;
            }
            else if (howGood == 1)
            {
                pool = review_pool_feature_TooMuch_4;
            }
            else if (howGood == 0)
            {
                pool = review_pool_feature_Good_4;
            }
        }
        else if (stat == BookStatsType.Action)
        {
            if (howGood == -1)
            {
                pool = review_pool_feature_TooLittle_5;
            }
            else if (howGood == 1)
            {
                pool = review_pool_feature_TooMuch_5;
            }
            else if (howGood == 0)
            {
                pool = review_pool_feature_Good_5;
            }
        }
        else if (stat == BookStatsType.Setting)
        {
            if (howGood == -1)
            {
                pool = review_pool_feature_TooLittle_6;
            }
            else if (howGood == 1)
            {
                pool = review_pool_feature_TooMuch_6;
            }
            else if (howGood == 0)
            {
                pool = review_pool_feature_Good_6;
            }
        }
        return pool;
    }

    //genre 
    //playerStats -arr [atm, chars, log, emot, act,set]
    public string[] GetSentencesLogic(BookGenre genre, int[] playerStats, int stars, int gameplayCount, int maxPoints)
    {
        // The genre's array is taken by reference; a genre without a case keeps this new array of
        // zeros.
        int[] priorotyList = new int[6];
        switch (genre)
        {
            case BookGenre.Drama:
                priorotyList = dramaPriorities;
                break;
            case BookGenre.Adventure:
                priorotyList = adventurePriorities;
                break;
            case BookGenre.Mystery:
                priorotyList = mysteryPriorities;
                break;
            case BookGenre.Horror:
                priorotyList = horrorPriorities;
                break;
            case BookGenre.Romantic:
                priorotyList = romancePriorities;
                break;
            case BookGenre.ScienceFiction:
                priorotyList = sfPriorities;
                break;

        }

        string statSent1 = "empty", statSent2 = "empty";
        // playerStats must hold at least six values in the order [Atmosphere, Characters, Logic,
        // Emotions, Action, Setting].
        List<RevElem> statPriorotyPoints = new List<RevElem>()
        {
            new RevElem(
                BookStatsType.Atmosphere, 
                priorotyList[0], 
                playerStats[0]),
            new RevElem(
                BookStatsType.Characters,
                priorotyList[1],
                playerStats[1]),
            new RevElem(
                BookStatsType.Logic,
                priorotyList[2],
                playerStats[2]),
            new RevElem(
                BookStatsType.Emotions,
                priorotyList[3],
                playerStats[3]),
            new RevElem(
                BookStatsType.Action,
                priorotyList[4],
                playerStats[4]),
            new RevElem(
                BookStatsType.Setting,
                priorotyList[5],
                playerStats[5])
        };


        //sort points desc
        statPriorotyPoints.Sort(delegate (RevElem elem1, RevElem elem2)
        {
            // Reversed comparison sorts points descending, so index 0 holds the highest score.
            return elem2.points.CompareTo(elem1.points);
        });
        for (int i = 0; i < statPriorotyPoints.Count; i++)
        {
            Debug.Log(statPriorotyPoints[i].points);
        }
        //get repetitions
        List<RevElem> repetitions = statPriorotyPoints.FindAll(elem => elem.points == statPriorotyPoints[0].points);

        //sort repetitions by priority for aspect pick
        repetitions.Sort(delegate (RevElem elem1, RevElem elem2)
        {
            return elem2.priority.CompareTo(elem1.priority);
        });

        // Keeps only the top-priority entries; index 0 is itself kept, so the compared value stays
        // fixed. Example for drama: Atmosphere and Characters tie at 5 points with priorities 3
        // and 6, so Characters remains.
        repetitions.RemoveAll(elem => !(elem.priority == repetitions[0].priority));

        RevElem pickedElem = repetitions[Random.Range(0, repetitions.Count)];

        //calculate range metric for the best value
        int statRes = GetPriorityRangeCheck(pickedElem.points, pickedElem.priority, maxPoints);

        // The rating selects the TooLittle, Good or TooMuch pool for the picked stat.
        string[] sentencePool = GetSentencePool(pickedElem.statType, statRes);
        statSent1 = sentencePool[Random.Range(0, sentencePool.Length)];

        //2ndStat
        List<RevElem> elemsS2 = statPriorotyPoints.FindAll(elem => !elem.Equals(pickedElem));

        Debug.Log("Get not yet picked ");
        for (int i = 0; i < elemsS2.Count; i++)
        {
            Debug.Log(elemsS2[i]);
        }

        //sort prioroty desc
        elemsS2.Sort(delegate (RevElem elem1, RevElem elem2)
        {
            // The second stat is chosen by priority alone, ignoring points: in drama it is
            // Characters (6) unless Characters was the first pick, then Emotions (5).
            return elem2.priority.CompareTo(elem1.priority);
        });
        //remove all other than with max priority
        elemsS2.RemoveAll(elem => !(elem.priority == elemsS2[0].priority));

        //pick randomly one of max priority
        RevElem picked2Elem = elemsS2[Random.Range(0, elemsS2.Count)];

        //calculate range metric for the picked value
        int statRes2 = GetPriorityRangeCheck(picked2Elem.points, picked2Elem.priority, maxPoints);

        string[] sentencePool2 = GetSentencePool(picked2Elem.statType, statRes2);
        statSent2 = sentencePool2[Random.Range(0, sentencePool2.Length)];

        //get both of the stats metrics to pick a linking phrase
        string statValue = GetLinkSummaryKey(statRes, statRes2, GetSummaryValue((float)stars / (float)gameplayCount));

        //get summary based on avg stars
        string summaryVal = GetSummaryKey((float)stars / (float)gameplayCount);

        // Order the caller reads: first feature key, second feature key, link key (empty when no
        // link applies), summary key.
        return new string[4] 
        {
            statSent1,
            statSent2,
            statValue,
            summaryVal
        };

    }
   
}
