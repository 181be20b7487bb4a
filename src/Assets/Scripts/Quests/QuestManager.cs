/*
 * Holds the pool of quests, builds or updates it from a CSV text asset in the editor, restores
 * progress from save entries and tracks the current quest. CreateFromFile merges parsed quests
 * into QuestPool by id. Initialize then wires each quest and its tasks to the GameManager and
 * repairs quests without a usable first task. FillQuestsFromSave overlays saved flags on the
 * already-built pool. The current quest is the first started, unclaimed quest in pool order.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;
using UnityEngine;
using System.Linq;

public class QuestManager : MonoBehaviour {
    public TextAsset creatorCSV;

    /// <summary>
    /// Kept sorted by id when CreateFromFile adds quests; lookups by id take the first match, so
    /// ids are expected to be unique.
    /// </summary>
    public List<QuestInfo> QuestPool = new List<QuestInfo>();

    [NonSerialized]
    private QuestInfo _curQuest;
    /// <summary>
    /// Caches the first started, unclaimed quest. While none exists the getter searches again on
    /// each access, and an assigned value is kept until replaced.
    /// </summary>
    public QuestInfo curQuest {
        get {
            if(_curQuest == null) {
                _curQuest = QuestPool.Find(q => { return q.isStarted && !q.isClaimed; });
            }
            return _curQuest;
        } set {
            _curQuest = value;
        }
    }

    public List<QuestInfo> GetStartedNotClaimedQuests() {
        return QuestPool.FindAll(q => { return q.isStarted && !q.isClaimed; });
    }

    [ContextMenu("Create from CSV")]
    public void CreateFromFile() {
        if(creatorCSV == null) {
            Debug.LogError("creatorCSV == null");
            return;
        }

        // Splitting on both line-break characters with empty entries removed means CRLF text gives
        // no blank rows. The first remaining row is a header and is skipped. Each row holds
        // '@'-separated cells: id, location id, book tasks, awards.
        string[] lines = creatorCSV.text.Split(new string[] {"\n", "\r"}, StringSplitOptions.RemoveEmptyEntries);
        for(int v = 1; v < lines.Length; ++v) {
            string[] cells = lines[v].Split(new char[]{'@'}, StringSplitOptions.RemoveEmptyEntries);

	    	QuestInfo questInfoEntry = new QuestInfo();

            int id = int.Parse(cells[0]);
            int locationId = int.Parse(cells[1]);
            questInfoEntry.id = id;
            questInfoEntry.locationId = locationId;
            questInfoEntry.name = id + "_Quest";

            // AddingAwards
            string[] cellArray_Awards = cells[3].Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
            // The awards cell is a comma list of Type=amount pairs, with the type matched
            // case-insensitively against TablicaAwardType.
            List<TablicaAwardInfo> awards = new List<TablicaAwardInfo>();
            for(int a = 0; a < cellArray_Awards.Length; a++) {
                string[] cellArray_Awards_val = cellArray_Awards[a].Split(new char[]{'='}, StringSplitOptions.RemoveEmptyEntries);
                TablicaAwardType awardType = (TablicaAwardType)Enum.Parse(typeof(TablicaAwardType), cellArray_Awards_val[0], true);
                int amount = int.Parse(cellArray_Awards_val[1]);
                awards.Add(new TablicaAwardInfo(awardType, amount));
            }
            questInfoEntry.awardsStar_1 = awards.ToArray();

		
        	// Book tasks are separated by '#', each written as <G1,G2>T,n: the angle-bracket part
        	// lists genres, T is the book type and n its volume goal. So <G1>T,2 yields goalGenres
        	// [G1], goalBook T and goalVolume 2.
        	string[] cellArray_BookTasks = cells[2].Split(new char[]{'#'}, StringSplitOptions.RemoveEmptyEntries);
            for(int v1 = 0; v1 < cellArray_BookTasks.Length; v1++) {
                QuestTask_Book task = new QuestTask_Book();
                
                GroupCollection cellArray_BookTask_type = (Regex.Match (cellArray_BookTasks[v1], @"\<([^>]*)\>")).Groups;

                string[] cellArray_BookTask_Genre = cellArray_BookTask_type[1].Value.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
                List<BookGenre> cellArray_BookTask_Genre_list = new List<BookGenre>();
                for(int g = 0; g < cellArray_BookTask_Genre.Length; g++) {
                    BookGenre taskType = (BookGenre)Enum.Parse(typeof(BookGenre), cellArray_BookTask_Genre[g], true);
                    cellArray_BookTask_Genre_list.Add(taskType);
                }

                // Removes the whole <...> match so only type and volume remain. Every task needs
                // an angle-bracket part, even an empty <>, because Replace throws on an empty
                // match value.
                cellArray_BookTasks[v1] = cellArray_BookTasks[v1].Replace (cellArray_BookTask_type[0].Value, string.Empty);

                string[] cellArray_BookTask = cellArray_BookTasks[v1].Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
                BookType taskType_type = (BookType)Enum.Parse(typeof(BookType), cellArray_BookTask[0], true);
                int amount_type = int.Parse(cellArray_BookTask[1]);

                task.name = taskType_type.ToString();
                task.goalGenres = cellArray_BookTask_Genre_list;
                task.goalBook = taskType_type;
                task.goalVolume = amount_type;

                questInfoEntry.bookTasks.Add(task);
            }




            // A quest already in the pool keeps its object and its gameplay assignments: gameplays
            // and their flags are carried over by task index into the new task list before it
            // replaces the old one.
            QuestInfo questExist = QuestPool.Find(q => { return q.id == questInfoEntry.id; });
            if(questExist != null) {
                questExist.locationId = questInfoEntry.locationId;
                questExist.name = questInfoEntry.name;

                for(int i = 0; i < questInfoEntry.bookTasks.Count; i++) {
                    if(i < questExist.bookTasks.Count) {
                        questInfoEntry.bookTasks[i].gameplays = questExist.bookTasks[i].gameplays;
                        questInfoEntry.bookTasks[i].gameplaysCompleted = questExist.bookTasks[i].gameplaysCompleted;
                    }
                }

                questExist.awardsStar_1 = questInfoEntry.awardsStar_1;
                questExist.bookTasks = questInfoEntry.bookTasks;

            } else {
                // Re-sorting after each addition keeps pool order equal to id order, which decides
                // which quest curQuest finds first.
                QuestPool.Add(questInfoEntry);
                QuestPool.Sort(delegate(QuestInfo lhs, QuestInfo rhs) { 
                    return lhs.id.CompareTo(rhs.id);
                });
            }
        }

        // Every task left without gameplays gets one random endless gameplay from GameManager and
        // a matching false flag, keeping both lists the same length.
        for(int i = 0; i < QuestPool.Count; i++) {
            for(int i1 = 0; i1 < QuestPool[i].bookTasks.Count; i1++) {
                if(QuestPool[i].bookTasks[i1].gameplays.Count <= 0) {
                    QuestPool[i].bookTasks[i1].gameplays.Add(GameManager.Instance.gameplaysContainer.GetRandomEndless());
                    QuestPool[i].bookTasks[i1].gameplaysCompleted.Add(false);
                }
            }
        }
    }

    void Start () {
	}
	
	void Update () {
		
	}

    [ContextMenu("Initialize")]
    public void Initialize() {
        GameManager gameManager = GameManager.Instance;

        foreach(var q in QuestPool) {
            q.Initialize(gameManager, this);

            // A quest whose first task has no goal book, or no flags after Initialize sized them
            // to its gameplays, gets a ShortStory task appended and is initialized again so the
            // new task also receives its references.
            if(q.bookTasks.Count <= 0 || q.bookTasks[0].gameplaysCompleted.Count <= 0 || q.bookTasks[0].goalBook == BookType.None) {
                var t = new QuestTask_Book();
                t.goalBook = BookType.ShortStory;
                q.bookTasks.Add(t);
                q.Initialize(gameManager, this);
            }
        }

        if(curQuest == null) {
            curQuest = QuestPool.Find(q => { return q.isStarted && !q.isClaimed; });

            Debug.Log(curQuest);
        }
    }

    [ContextMenu("StartCurrQuest")]
    public void StartCurrQuest() {
        if(curQuest != null) {
            curQuest.StartQuest();
        }
    }

    /// <summary>
    /// Matches save entries to pool quests by id and ignores ids the pool lacks. Tasks are paired
    /// by index up to the shorter list, and each task's flags are replaced by the saved list, so
    /// their count follows the save rather than the gameplays.
    /// </summary>
    public void FillQuestsFromSave(List<QuestSaveData> questSaveData) {
        for(int i = 0; i < questSaveData.Count; i++) {
            QuestSaveData saveEntry = questSaveData[i];
            QuestInfo questPoolEntry = QuestPool.Find(q => { return q.id == saveEntry.id; });
            
            if(questPoolEntry != null) {
                questPoolEntry.idSlot = saveEntry.idSlot;
                questPoolEntry.isClaimed = saveEntry.isClaimed;
                questPoolEntry.isStarted = saveEntry.isStarted;

                for(int ii = 0; ii < saveEntry.bookTasks.Count && ii < questPoolEntry.bookTasks.Count; ii++) {
                    QuestTask_Book questPoolBookTask = questPoolEntry.bookTasks[ii];
                    BookTaskSaveData questSaveBookTask = saveEntry.bookTasks[ii];
                    
                    questPoolBookTask.gameplaysCompleted.Clear();
                    questPoolBookTask.gameplaysCompleted.AddRange(questSaveBookTask.gameplaysCompleted); 
                    // isCompleted is not serialized on the task, so it is restored from the save
                    // here.
                    questPoolBookTask.isCompleted = questSaveBookTask.isCompleted;
                }
            }
        }
    }
    [ContextMenu("ResetAllQuests")]
    public void ResetAllQuests() {
        GameManager gameManager = GameManager.Instance;

        foreach(var q in QuestPool) {
            q.idSlot = -1;
            q.isClaimed = false;
            q.isStarted = false;

            foreach(var qt in q.bookTasks) {
                qt.ResetTask();
            }
        }

        // After the reset, only quest 0 holds a slot, slot 1.
        QuestInfo q0 = QuestPool.Find(q => q.id == 0);
        q0.idSlot = 1;
    }
    
}
