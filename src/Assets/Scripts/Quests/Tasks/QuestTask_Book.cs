/*
 * A book-writing task: the player first completes each assigned gameplay, tracked by a flag list
 * parallel to gameplays by index. A written book matching the type, genre and volume goal then
 * completes the task.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class QuestTask_Book : QuestTask {
    /// <summary>
    /// Not serialized with the task; BookTaskSaveData carries it instead.
    /// </summary>
    [NonSerialized]
    public bool isCompleted = false;

    public BookType goalBook = BookType.None;
    public int goalVolume = -1;

    public List<BookGenre> goalGenres = new List<BookGenre>();

    public List<GameInfoBase> gameplays = new List<GameInfoBase>();
    public List<bool> gameplaysCompleted = new List<bool>();

    public override bool IsCompleted() {
        bool isCompletedTest = AreAllGameplaysCompleted() && isCompleted;
        return base.IsCompleted() && isCompletedTest;
    }

    public int GetCompletedCount() {
        return gameplaysCompleted.FindAll (g => {bool a = true; return g == a;}).Count;
    }

    /// <summary>
    /// An empty flag list counts as all done.
    /// </summary>
    public bool AreAllGameplaysCompleted() {
        bool val = true;
        for(int i = 0; i < gameplaysCompleted.Count; i++) {
            if(!gameplaysCompleted[i])
                val = false;
        }
        return val;
    }

    public override void Initialize(GameManager gameManager, QuestManager questManager, QuestInfo questInfo) {
        base.Initialize(gameManager, questManager, questInfo);

        // A count mismatch resets every flag to false, so initializing after the gameplay list
        // changes size discards progress.
        if(gameplaysCompleted.Count != gameplays.Count) {
            gameplaysCompleted.Clear();
            gameplaysCompleted.AddRange(new bool[gameplays.Count]);
        }

        if(goalBook == BookType.None) {
            Debug.LogError("id:" + questInfo.id + " not setup book");
        } else {
            wasInit = true;
            // For example, goalBook T with goalVolume 2 gives the name "Tvol.2".
            name = goalBook.ToString();
            if(goalVolume > 0)
                name += "vol." + goalVolume;
        }
    }

    public override void StartTask() {
        
    }

    /// <summary>
    /// Resizes the flags to the gameplay count by appending false or trimming from the end, then
    /// clears all of them and the book goal.
    /// </summary>
    public void ResetTask() {
        if(gameplays.Count != gameplaysCompleted.Count) {
            while(gameplays.Count > gameplaysCompleted.Count) {
                gameplaysCompleted.Add(false);
            }
            while(gameplays.Count < gameplaysCompleted.Count) {
                gameplaysCompleted.RemoveAt(gameplaysCompleted.Count-1);
            }
        }
            
        for (int i = 0; i < gameplaysCompleted.Count; i++) {
            gameplaysCompleted[i] = false;
        }
        isCompleted = false;
    }

    /// <summary>
    /// Books are ignored until all gameplays are done. An empty genre list accepts any genre. A
    /// volume goal of 2 or more needs at least that many volumes, so goal 3 rejects a 2-volume
    /// book. A goal below 2, including the default -1, accepts any volume.
    /// </summary>
    public override bool UpdateTask(object newBookWritten) {
        if(AreAllGameplaysCompleted() == false) {
            return false;
        }

        BookInfo book = (BookInfo)newBookWritten;
        if(goalGenres.Count <= 0 || goalGenres.Contains(book.genre)) {
            if(goalBook == book.type) {

                if(goalVolume >= 3) {
                    if(book.volumes >= goalVolume) {
                        isCompleted = true;
                        return true;
                    }
                } else if(goalVolume >= 2) {
                    if(book.volumes >= goalVolume) {
                        isCompleted = true;
                        return true;
                    }
                } else {
                    isCompleted = true;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true only when this call sets the gameplay's flag; unknown gameplays and repeats
    /// return false.
    /// </summary>
    public bool GameplayComplete(GameInfoBase gameplay) {
        int id = gameplays.IndexOf(gameplay);
        if(id < 0)
            return false;
        if(!gameplaysCompleted[id]) {
            gameplaysCompleted[id] = true;
            return true;
        } else {
            return false;
        }
    }

    public GameInfoBase GetFirstNotComplete() {
        for(int i = 0; i < gameplaysCompleted.Count; i++) {
            if(!gameplaysCompleted[i]) {
                return gameplays[i];
            }
        }

        return null;
    }
}
