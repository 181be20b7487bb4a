/*
 * Holds one chapter's stories, derives its completion, star and score totals from them and steps
 * between stories by list position. Save data is applied position by position, with stories past
 * the saved count reset, and chapter order is looked up in the ChaptersSO reached through the
 * GameManager singleton.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ChapterElem
{
    public string chapterName = "ChapterName";
    public System.Collections.Generic.List<StoryElem> storyElems = new System.Collections.Generic.List<StoryElem>();
    public bool isComplete = false;

    /// <summary>
    /// An explicit isComplete wins; otherwise a chapter with no stories is incomplete and one with
    /// stories is complete only when each story is.
    /// </summary>
    public bool IsCompleted()
    {
        if(isComplete == true)
        {
            return true;
        }
        if(storyElems.Count <= 0)
        {
            return false;
        }
        for (int i = 0; i < storyElems.Count; i++)
        {
            if (storyElems[i].isComplete == false)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// A null save leaves the chapter untouched. Stories pair with saved entries by index, so
    /// reordering storyElems pairs them with different save data.
    /// </summary>
    public void FillFromSave(ChapterSaveData chapterSaveData)
    {
        if(chapterSaveData == null)
        {
            return;
        }
        this.isComplete = chapterSaveData.isComplete;
        for (int i = 0; i < storyElems.Count; i++)
        {
            if(i > chapterSaveData.storyElems.Count-1)
            {
                storyElems[i].Reset();
                continue;
            }
            storyElems[i].FillFromSave(chapterSaveData.storyElems[i]);
        }
    }

    [ContextMenu(nameof(Reset))]
    public void Reset()
    {
        isComplete = false;
        for (int i = 0; i <storyElems.Count; i++)
        {
            storyElems[i].Reset();
        }
    }

    public int GetStarsAll()
    {
        int res = 0;
        for (int i = 0; i < storyElems.Count; i++)
        {
            res += storyElems[i].GetStarsAll();
        }
        return res;
    }

    public int GetStarsPossibleAll()
    {
        int res = 0;
        for (int i = 0; i < storyElems.Count; i++)
        {
            res += storyElems[i].GetStarsAllPossible();
        }
        return res;
    }

    /// <summary>
    /// Three stars per story with at least one gameplay; example: 4 stories, 3 with gameplays,
    /// gives 9.
    /// </summary>
    public int GetStarsPossibleAllAvg()
    {
        return storyElems.FindAll(s => s.gameplays.Count > 0).Count * 3;
    }


    public int GetScoreAll()
    {
        int res = 0;
        for (int i = 0; i < storyElems.Count; i++)
        {
            res += storyElems[i].GetScoreAll();
        }
        return res;
    }

    /// <summary>
    /// Integer average of the stories' own averages over all stories, played or not, truncated: 3,
    /// 2 and 0 give 5 / 3 = 1. The res &gt; 0 check also skips the division for an empty list.
    /// </summary>
    public int GetStarsAvg()
    {
        int res = 0;
        for (int i = 0; i < storyElems.Count; i++)
        {
            res += storyElems[i].GetStarsAvg();
        }
        if (res > 0)
        {
            res = res / storyElems.Count;
        }
        return res;
    }

    /// <summary>
    /// Same average but rounded: 8 over 3 stories is 2.67, giving 3.
    /// </summary>
    public int GetScoreAvg()
    {
        int res = 0;
        for (int i = 0; i < storyElems.Count; i++)
        {
            res += storyElems[i].GetScoreAvg();
        }
        if (res > 0)
        {
            res = Mathf.RoundToInt((float)res / (float)storyElems.Count);
        }
        return res;
    }

    public bool IsLast()
    {
        return ASingleton<GameManager>.Instance.chaptersSO.IsLastChapter(this);
    }

    public bool IsFirst()
    {
        return ASingleton<GameManager>.Instance.chaptersSO.IsFirstChapter(this);
    }

    public bool IsLastStory(StoryElem storyElem)
    {
        return storyElems[storyElems.Count - 1] == storyElem;
    }

    public bool IsFirstStory(StoryElem storyElem)
    {
        return storyElems[0] == storyElem;
    }


    /// <summary>
    /// IndexOf yields -1 for a story not in this chapter, so this then returns the first story,
    /// while GetPreviousStoryElem returns null.
    /// </summary>
    public StoryElem GetNextStoryElem(StoryElem curStoryElem)
    {
        int curIndex = storyElems.IndexOf(curStoryElem);
        int nextIndex = ++curIndex;
        if (nextIndex >= storyElems.Count)
        {
            return null;
        }
        return storyElems[nextIndex];
    }

    public StoryElem GetPreviousStoryElem(StoryElem curStoryElem)
    {
        int curIndex = storyElems.IndexOf(curStoryElem);
        int prevIndex = --curIndex;
        if (prevIndex < 0)
        {
            return null;
        }
        return storyElems[prevIndex];
    }
}
