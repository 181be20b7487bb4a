/*
 * Base for quest tasks. Initialize stores the non-serialized back-references, and the defaults
 * report completed, reject every update and do nothing on start until a subclass overrides them.
 */
using System;
using UnityEngine;

[Serializable]
public class QuestTask {
    [NonSerialized]
    protected GameManager gameManager;

    [NonSerialized]
    protected QuestManager questManager;

    [NonSerialized]
    protected QuestInfo questInfo;

    public string name = "Task";

    protected bool wasInit;

    public virtual void Initialize(GameManager gameManager, QuestManager questManager, QuestInfo questInfo) {
        this.gameManager = gameManager;
        this.questManager = questManager;
        this.questInfo = questInfo;
    }

    public virtual bool IsCompleted() {
        return true;
    }

    public virtual bool UpdateTask(object addValue) {
        return false;
    }

    public virtual void StartTask() {

    }
}
