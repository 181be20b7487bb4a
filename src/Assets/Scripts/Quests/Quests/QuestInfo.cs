/*
 * Describes one quest (its book tasks, awards and start, claim and slot state) and derives
 * progress and completion from the tasks. Initialize wires each task to the managers.
 * UpdateCurrentBookTasks feeds a written book to the tasks. The lookup helpers pick the task that
 * still needs gameplays or the one a book can complete next.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class QuestInfo {
    public string name = "Quest";
    public string infoText = "Do something and maybe you win something!";
    public int id = -1;
    public int locationId = -1;
    public int idSlot = -1;
    public bool isStarted = false;
    public bool isClaimed = false;
    public List<QuestTask_Book> bookTasks = new List<QuestTask_Book>();
    public TablicaAwardInfo[] awardsStar_1 = new TablicaAwardInfo[0];
    public List<int> requiredQuestsToUnlock = new List<int>();
    
    /// <summary>
    /// Requires every pool quest whose id is listed to be completed; listed ids missing from the
    /// pool are skipped, and an empty list returns true.
    /// </summary>
    public bool CanBeAddedOnTablica() {
        List<QuestInfo> requiredQuestsToUnlock_ = GameManager.Instance.questmanager.QuestPool.FindAll(q => requiredQuestsToUnlock.Contains(q.id));
        for(int i = 0; i < requiredQuestsToUnlock_.Count; i++) {
            if(!requiredQuestsToUnlock_[i].IsCompleted())
                return false;
        }

        return true;
    }

    public override string ToString() {
        string s = string.Empty;
        for(int i = 0; i < bookTasks.Count; i++) {
            QuestTask_Book t = bookTasks[i];
            s += "\n  type:" + t.goalBook.ToString() + " (" + t.isCompleted + ")";
        }
        return "Quest id:" + id + " idSlot:" + idSlot + " isStarted:" + isStarted + " isClaimed:" + isClaimed +  s;
    }

    /// <summary>
    /// Counts true gameplay flags over all tasks; for example flags [true,false] and
    /// [true,true,false] give 3/5 = 0.6. A quest not yet started reports 0.
    /// </summary>
    public float GetProgress() {
        if(!isStarted)
            return 0;

        float full = 0;
        float val = 0;
        for(int i = 0; i < bookTasks.Count; i++) {
            QuestTask_Book t = bookTasks[i];
            val += t.gameplaysCompleted.FindAll (q => { bool b = true; return q == b;}).Count;
            full  += t.gameplaysCompleted.Count;
        }

        return val/full;
    }

    /// <summary>
    /// Only the last task decides; a quest without tasks counts as completed.
    /// </summary>
    public virtual bool IsCompleted() {
        bool completed = true;
        if(bookTasks.Count > 0)
            completed = bookTasks[bookTasks.Count-1].IsCompleted();
        return completed;
    }

    public virtual void StartQuest() {
        if(!isStarted) {
            for(int i = 0; i < bookTasks.Count; i++) {
                bookTasks[i].StartTask();
            }

            isStarted = true;
        }
    }

    public QuestTask_Book GetFirstBookTaskNotCompletedGameplays() {
        for(int i = 0; i < bookTasks.Count; i++) {
            if(!bookTasks[i].AreAllGameplaysCompleted()) {
                return bookTasks[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first task whose gameplays are all done but whose book goal is still open, the
    /// task a newly written book can complete.
    /// </summary>
    public QuestTask_Book GetBookTaskCanBeComlpeted() {
        for(int i = 0; i < bookTasks.Count; i++) {
            if( bookTasks[i].AreAllGameplaysCompleted() 
                && !bookTasks[i].isCompleted) {
                return bookTasks[i];
            }
        }
        return null;
    }

    public virtual void Initialize(GameManager gameManager, QuestManager questManager) {
        foreach(var t in bookTasks) {
            t.Initialize(gameManager, questManager, this);
        }
        name = id + "_Quest";

        // A quest without awards gets one random award. Random.Range with integers excludes the
        // upper bound, so the type is cast from 3 to 8 and the amount is 1 to 3.
        if(awardsStar_1.Length < 1) {
            awardsStar_1 = new TablicaAwardInfo[1] {
                new TablicaAwardInfo((TablicaAwardType)UnityEngine.Random.Range(3, 9), UnityEngine.Random.Range(1,4)),
            };
        }
    }

    /// <summary>
    /// Tasks are tried in order and the loop stops at the first one the book completes, so a single
    /// book finishes at most one task.
    /// </summary>
    public void UpdateCurrentBookTasks(BookInfo bookWritten) {
        for(int i = 0; i < bookTasks.Count; i++) {
            if(!bookTasks[i].isCompleted &&
                bookTasks[i].UpdateTask(bookWritten)) {
                break;
            }
        }
    }

    /// <summary>
    /// idSlot is left unchanged here.
    /// </summary>
    public void ResetProgress() {
        isStarted = false;
        isClaimed = false;

        for(int i = 0; i < bookTasks.Count; i++) {
            bookTasks[i].ResetTask();
        }
    }
}
