/*
 * ScriptableObject asset holding the ordered chapter list that the game navigates, queries and
 * fills from save data. A chapter's position in the list is its identity: IDs, first and last
 * checks, next and previous lookups and save matching all go by index. Editor context-menu
 * commands reset or complete every chapter or the one at completeChapterID_HAX, trim gameplays and
 * rewrite oval text keys in place on the asset.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu()]
public class ChaptersSO : ScriptableObject
{
    /// <summary>
    /// Index read by the Complete Chapter and UnComplete Chapter commands; a value outside the list
    /// makes them do nothing.
    /// </summary>
    public int completeChapterID_HAX = 0;
    public List<ChapterElem> chapters = new List<ChapterElem>();

    [ContextMenu("ResetAll")]
    public void ResetAll()
    {
        for (int i = 0; i < chapters.Count; i++)
        {
            chapters[i].Reset();
        }
    }

    [ContextMenu("Complete All")]
    public void CompleteAll()
    {
        // Sets chapter, story and gameplay flags directly, completing and unlocking every
        // gameplay, rather than going through ChapterElem methods.
        for (int i = 0; i < chapters.Count; i++)
        {
            chapters[i].isComplete = true;
            for (int j = 0; j < chapters[i].storyElems.Count; j++)
            {
                chapters[i].storyElems[j].isComplete = true;
                for (int k = 0; k < chapters[i].storyElems[j].gameplays.Count; k++)
                {
                    chapters[i].storyElems[j].gameplays[k].isComplete = true;
                    chapters[i].storyElems[j].gameplays[k].isLocked = false;

                }
            }
        }
    }

    [ContextMenu("Complete Chapter")]
    public void CompleteChapter()
    {
        if(completeChapterID_HAX < 0 || completeChapterID_HAX > chapters.Count - 1)
        {
            return;
        }
        var chapter = chapters[completeChapterID_HAX];
        chapter.isComplete = true;
        for (int j = 0; j < chapter.storyElems.Count; j++)
        {
            chapter.storyElems[j].isComplete = true;
            for (int k = 0; k < chapter.storyElems[j].gameplays.Count; k++)
            {
                chapter.storyElems[j].gameplays[k].isComplete = true;
                chapter.storyElems[j].gameplays[k].isLocked = false;

            }
        }
    }

    [ContextMenu("UnComplete Chapter")]
    public void UnCompleteChapter()
    {
        if (completeChapterID_HAX < 0 || completeChapterID_HAX > chapters.Count - 1)
        {
            return;
        }
        var chapter = chapters[completeChapterID_HAX];
        // Reverting goes through ChapterElem.Reset, which clears the chapter flag and resets each
        // story.
        chapter.Reset();
    }

    /// <summary>
    /// Reference comparison with the final entry, since ChapterElem does not override ==.
    /// </summary>
    public bool IsLastChapter(ChapterElem chapter)
    {
        return chapters[chapters.Count-1] == chapter;
    }

    public bool IsFirstChapter(ChapterElem chapter)
    {
        return chapters[0] == chapter;
    }



    /// <summary>
    /// Null gives -1 without searching; a chapter not in the list also gives -1 through IndexOf.
    /// </summary>
    public int GetChapterID(ChapterElem chapter)
    { 
        if(chapter == null)
        {
            return -1;
        }
        return chapters.IndexOf(chapter);
    }

    /// <summary>
    /// A chapter not in the list gives index -1, so this returns the first chapter, while
    /// GetPreviousChapterElem returns null.
    /// </summary>
    public ChapterElem GetNextChapterElem(ChapterElem curChapterElem)
    {
        int curIndex = chapters.IndexOf(curChapterElem);
        int nextIndex = ++curIndex;
        if(nextIndex >= chapters.Count)
        {
            return null;
        }
        return chapters[nextIndex];
    }

    public ChapterElem GetPreviousChapterElem(ChapterElem curChapterElem)
    {
        int curIndex = chapters.IndexOf(curChapterElem);
        int prevIndex = --curIndex;
        if (prevIndex < 0)
        {
            return null;
        }
        return chapters[prevIndex];
    }




    /// <summary>
    /// A null save resets all chapters; otherwise chapters pair with saved entries by index and any
    /// chapter past the saved count is reset.
    /// </summary>
    public void FillFromSave(ChaptersSaveData chaptersSaveData)
    {
        if(chaptersSaveData == null)
        {
            ResetAll();
            return;
        }
        for (int i = 0; i < chapters.Count; i++)
        {
            if(i > chaptersSaveData.chapters.Count - 1)
            {
                chapters[i].Reset();
                continue;
            }
            chapters[i].FillFromSave(chaptersSaveData.chapters[i]);
        }
    }

    [ContextMenu("Remove >1 gameplays")]
    void RemoveMultipleGameplays()
    {
        //leave 1 gameplay
        for (int i = 0; i < chapters.Count; i++)
        {
            for (int j = 0; j < chapters[i].storyElems.Count; j++)
            {
                var story = chapters[i].storyElems[j];
                // Walks backward down to index 1 so each RemoveAt leaves unvisited indices
                // unchanged, keeping only the first gameplay of each story.
                for (int k = story.gameplays.Count - 1; k >= 1; k--)
                {
                    story.gameplays.RemoveAt(k);
                }
            }
        }
    }

    /// <summary>
    /// Flattens the chapter's gameplays in story order, then gameplay order; chapID must be a valid
    /// index into chapters.
    /// </summary>
    public List<StoryGameplay> GetAllGameplayStoryInfosInChapter(int chapID)
    {
        List<StoryGameplay> res = new List<StoryGameplay>();
        for (int i = 0; i < chapters[chapID].storyElems.Count; i++)
        {
            for (int j = 0; j < chapters[chapID].storyElems[i].gameplays.Count; j++)
            {
                res.Add(chapters[chapID].storyElems[i].gameplays[j]);
            }
        }
        return res;
    }

    [ContextMenu("Fix Deciphers")]
    void FixDeciphers()
    {
        for (int i = 0; i < chapters.Count; i++)
        {
            var chap = chapters[i];
            for (int j = 0; j < chap.storyElems.Count; j++)
            {
                var story = chap.storyElems[j];
                // The match is case-insensitive, so "Code" or "CODE" are replaced too, in both
                // story and gameplay keys.
                if (story.ovalTextKey.ToLower().Equals("code"))
                {
                    story.ovalTextKey = "Decipher";
                }

                for (int k = 0; k < story.gameplays.Count; k++)
                {
                    var gamep = story.gameplays[k];
                    if (gamep.ovalTextKey.ToLower().Equals("code"))
                    {
                        gamep.ovalTextKey = "Decipher";
                    }
                }
            }
        }
    }

    [ContextMenu("Fix RunHurry")]
    void FixRunHurry()
    {
        for (int i = 0; i < chapters.Count; i++)
        {
            var chap = chapters[i];
            for (int j = 0; j < chap.storyElems.Count; j++)
            {
                var story = chap.storyElems[j];
                // Same case-insensitive rewrite as FixDeciphers, for "hurry!" to "Run".
                if (story.ovalTextKey.ToLower().Equals("hurry!"))
                {
                    story.ovalTextKey = "Run";
                }

                for (int k = 0; k < story.gameplays.Count; k++)
                {
                    var gamep = story.gameplays[k];
                    if (gamep.ovalTextKey.ToLower().Equals("hurry!"))
                    {
                        gamep.ovalTextKey = "Run";
                    }
                }
            }
        }
    }

    [ContextMenu("Fix TextKeys2")]
    void FixTextKey()
    {
      Debug.Log("FixTextKey2");
      string whatKeyToReplace = "Search";
      string whatKeyToReplaceWith = "Magnifiers";

      string whatGamKeyToReplace = string.Empty;
      string whatGamKeyReplaceWith = string.Empty;
      for (int i = 0; i < chapters.Count; i++)
      {
          var chap = chapters[i];
          for (int j = 0; j < chap.storyElems.Count; j++)
          {
              var story = chap.storyElems[j];
              if (!string.IsNullOrEmpty(whatKeyToReplace))
              {
                  // Story keys must match whatKeyToReplace exactly, including case.
                  if (story.ovalTextKey.Equals(whatKeyToReplace))
                  {
                      Debug.Log("Changed: " + story.ovalTextKey + " to " + whatKeyToReplaceWith);
                      story.ovalTextKey = whatKeyToReplaceWith;
                  }
              }

              for (int k = 0; k < story.gameplays.Count; k++)
              {
                  var gamep = story.gameplays[k];
                  if (!string.IsNullOrEmpty(whatGamKeyToReplace))
                  {
                      // Gameplay keys are lowercased before comparison, so whatGamKeyToReplace
                      // only matches when written in lowercase.
                      if (gamep.ovalTextKey.ToLower().Equals(whatGamKeyToReplace))
                      {
                          Debug.Log("Changed: " + gamep.ovalTextKey + " to " + whatGamKeyReplaceWith);
                          gamep.ovalTextKey = whatGamKeyReplaceWith;
                      }
                  }
              }
          }
      }
    }
}
