/*
 * Shows the player's level and progress toward the next level from prestige points and the level
 * threshold list in GameResources. RefreshState either sets the bar at once from saved data or
 * starts Do_PlayProgress, which animates points upward from the shown value to the target. Both
 * paths feed SetValue, which maps points between the previous and next thresholds onto the bar's 0
 * to 1 range. Levels are 1-based, so level n uses thresholds[n - 1] as its base.
 */
using System;
using System.Collections;
using UnityEngine;

public class UIItemProgressLvl : MonoBehaviour
{
    public UIProgressBar progressBar;
    public UILabel labelValue;
    /// <summary>
    /// Level and points currently displayed; the animation starts from curPrestigePoints.
    /// </summary>
    public int curLevel = 1;
    /// <summary>
    /// Target points for the animation, set by RefreshState(false).
    /// </summary>
    public int destPrestigePoints;
    public int curPrestigePoints;

    /// <summary>
    /// Keeps OnEnable from refreshing before Start has run once.
    /// </summary>
    bool wasInit;

    /// <summary>
    /// Bar fill is (exp - prevExp) / toNext, clamped to 0 to 1 by Mathf.Lerp; with thresholds 0,
    /// 100, 250, level 2 and 180 points it gives (180 - 100) / 150, about 0.53.
    /// </summary>
    public void SetValue(int exp, int prevExp, int toNext, int level)
    {
        curLevel = level;
        curPrestigePoints = exp;
        progressBar.value = Mathf.Lerp(0, 1, (float)(curPrestigePoints - prevExp) / toNext);
        labelValue.text = level.ToString();
    }

    /// <summary>
    /// Start and OnEnable both refresh instantly, so the bar shows current data every time the
    /// widget is shown after its first start.
    /// </summary>
    void Start()
    {
        if (!wasInit)
        {
            Initialize();
        }
    }

    void Initialize()
    {
        wasInit = true;
        RefreshState(true);
    }

    void OnEnable()
    {
        if (wasInit)
        {
            RefreshState(true);
        }
    }

    /// <summary>
    /// instant=true sets the bar at once from the saved level; false animates from the displayed
    /// points to the saved points.
    /// </summary>
    public void RefreshState(bool instant)
    {
        GameResources gameRes = ASingleton<GameManager>.Instance.gameResources;
        if (instant)
        {
            int curLvl = gameRes.playerResources.level;
            // The next level is capped at the number of thresholds, so the top level does not
            // index past the list.
            int nextLvl = Mathf.Min(curLvl + 1, gameRes.levelThresholds.levels.Count);
            // Width of the current band; with thresholds 0, 100, 250 and level 2 it is 250 - 100 =
            // 150.
            int toNextLvl = gameRes.levelThresholds.levels[nextLvl - 1] - gameRes.levelThresholds.levels[Mathf.Min(curLvl, gameRes.levelThresholds.levels.Count) - 1];
            // Base threshold of the current level; Max(0, ...) keeps the index at zero or above.
            int prevExp = gameRes.levelThresholds.levels[Mathf.Max(0, Mathf.Min(curLvl, gameRes.levelThresholds.levels.Count) - 1)];

            SetValue(gameRes.playerResources.prestigePoints, prevExp, toNextLvl, curLvl);
        }
        else
        {
            // Restarting by name stops any animation already running, so only one runs at a time
            // and it continues from the displayed points.
            destPrestigePoints = gameRes.playerResources.prestigePoints;
            StopCoroutine("Do_PlayProgress");
            StartCoroutine("Do_PlayProgress");
        }
    }

    /// <summary>
    /// Animates displayed points toward destPrestigePoints, recomputing the level every step so the
    /// bar wraps when a threshold is crossed.
    /// </summary>
    public IEnumerator Do_PlayProgress()
    {
        float speed = 1f;
        float curProg = (float)curPrestigePoints;
        float destProg = (float)destPrestigePoints;
        float diff = destProg - curProg;

        GameResources gameRes = ASingleton<GameManager>.Instance.gameResources;
        // Here the level comes from CheckLevel on the displayed points, not from the saved level
        // used by the instant path.
        int curLvl = gameRes.CheckLevel(curPrestigePoints);
        int nextLvl = Mathf.Min(curLvl + 1, gameRes.levelThresholds.levels.Count);
        int toNextLvl = gameRes.levelThresholds.levels[nextLvl - 1] - gameRes.levelThresholds.levels[curLvl - 1];
        int prevExp = gameRes.levelThresholds.levels[Mathf.Max(0, curLvl - 1)];
        SetValue(curPrestigePoints, prevExp, toNextLvl, curLvl);

        // Runs only when the target is above the shown value; a lower or equal target leaves the
        // bar unchanged.
        while (curPrestigePoints < destPrestigePoints)
        {
            // Each frame adds diff times deltaTime, so with speed 1 the whole gap takes about one
            // second regardless of its size.
            curProg += diff * speed * Time.deltaTime;
            curProg = Mathf.Min(curProg, destPrestigePoints);
            // Truncating to int and capping at the target guarantees the loop ends exactly on
            // destPrestigePoints.
            curPrestigePoints = Mathf.Min((int)curProg, destPrestigePoints);

            curLvl = gameRes.CheckLevel(curPrestigePoints);
            nextLvl = Mathf.Min(curLvl + 1, gameRes.levelThresholds.levels.Count);
            toNextLvl = gameRes.levelThresholds.levels[nextLvl - 1] - gameRes.levelThresholds.levels[curLvl - 1];
            prevExp = gameRes.levelThresholds.levels[Mathf.Max(0, curLvl - 1)];

            SetValue(curPrestigePoints, prevExp, toNextLvl, curLvl);
            // Waits one frame between steps.
            yield return null;
        }
    }
}
