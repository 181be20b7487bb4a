/*
 * Snapshots a quest's id, slot, start and claim state and each task's completion flags for saving;
 * QuestManager.FillQuestsFromSave applies them back by quest id and task index.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class QuestSaveData {
    public int id = -1;
    public int idSlot = -1;
    public bool isStarted = false;
    public bool isClaimed = false;
    public List<BookTaskSaveData> bookTasks = new List<BookTaskSaveData>();

    public QuestSaveData(QuestInfo questInfo) {
        id = questInfo.id;
        idSlot = questInfo.idSlot;
        Debug.Log(idSlot);
        isStarted = questInfo.isStarted;
        isClaimed = questInfo.isClaimed;
        bookTasks.Clear();
        for(int i = 0; i < questInfo.bookTasks.Count; i++) {
            bookTasks.Add(new BookTaskSaveData(questInfo.bookTasks[i]));
        }
    }
}

[Serializable]
public class BookTaskSaveData {
    public bool isCompleted = false;
    public List<bool> gameplaysCompleted = new List<bool>();

    public BookTaskSaveData() {
        isCompleted = false;
    }

    /// <summary>
    /// Copies the flags into this object's own list, so later changes to the task do not alter the
    /// snapshot.
    /// </summary>
    public BookTaskSaveData(QuestTask_Book questTaskBook) {
        isCompleted = questTaskBook.isCompleted;
        gameplaysCompleted.Clear();
        gameplaysCompleted.AddRange(questTaskBook.gameplaysCompleted);
    }
}
