/*
 * Drives one map marker: four child objects show the Inactive, Active, Complete or Lock state, and
 * the Enable methods switch between them and record curState. UIMap links markers through
 * prevMapElem and nextMapElem, passes in the marker's MapElemInfo through Initialize and picks the
 * state. The OnClick handlers then open confirm boxes that start the story level, offer a replay,
 * or send the player to the quest board item tied to unlocking the level.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMapElem : MonoBehaviour {

    public GameObject inactiveGo;
    public GameObject activeGo;
    public GameObject completeGo;
    public GameObject lockedGo;

    public UIMapElem prevMapElem;
    public UIMapElem nextMapElem;

    /// <summary>
    /// map and mapElemInfo are not serialized, so they stay null until Initialize runs; the click
    /// handlers read mapElemInfo and need it set first.
    /// </summary>
    [System.NonSerialized]
    public UIMap map;
    [System.NonSerialized]
    public MapElemInfo mapElemInfo;
    public MapElemState curState;
    /// <summary>
    /// Stays -1 until the editor fill in UIMap numbers the marker by its position.
    /// </summary>
    public int id = -1;

    private bool wasInit;

    public void Initialize(UIMap map, MapElemInfo mapElemInfo)
    {
        this.mapElemInfo = mapElemInfo;
        
        wasInit = true;
        this.map = map;
    } 

    public void EnableInactive()
    {
        inactiveGo.SetActive(true);
        // inactiveGo stays visible under Active and Complete as a base, but its collider is on
        // only in the Inactive state.
        inactiveGo.GetComponent<Collider2D>().enabled = true;
        activeGo.SetActive(false);
        lockedGo.SetActive(false);
        completeGo.SetActive(false);
        curState = MapElemState.Inactive;
    }

    public void EnableActive()
    {
        inactiveGo.SetActive(true);
        inactiveGo.GetComponent<Collider2D>().enabled = false;
        activeGo.SetActive(true);
        lockedGo.SetActive(false);
        completeGo.SetActive(false);
        curState = MapElemState.Active;
    }

    public void EnableComplete()
    {
        inactiveGo.SetActive(true);
        inactiveGo.GetComponent<Collider2D>().enabled = false;
        activeGo.SetActive(false);
        lockedGo.SetActive(false);
        completeGo.SetActive(true);
        curState = MapElemState.Complete;
    }

    public void EnableLocked()
    {
        // Lock hides inactiveGo and leaves its collider as it was.
        inactiveGo.SetActive(false);
        activeGo.SetActive(false);
        lockedGo.SetActive(true);
        completeGo.SetActive(false);
        curState = MapElemState.Lock;
    }

    public void OnClickActive()
    {
        // curMapInfo is set only when the player confirms; declining changes nothing.
        UIRamkaConfirm uIRamkaConfirm = GameManager.CreateConfirmBoxBig("Continue story?", ASimpleSingleton<MenuRoomHUD>.Instance.overlayPanel_1.gameObject, delegate ()
        {
            ASingleton<GameManager>.Instance.mapManager.curMapInfo = mapElemInfo;

            // Only Story gameplays load a scene; for other modes confirming just records
            // curMapInfo.
            if (mapElemInfo.gameplay != null && mapElemInfo.gameplay.mode == GameMode.Story)
            {
                ASingleton<GameManager>.Instance.currentGameplay = mapElemInfo.gameplay;

                ASingleton<GameManager>.Instance.LoadLevel(mapElemInfo.storyInfo.Scene, true, -1f);

            }
        }, delegate ()
        {
        }, null, 101, 60, "YesNo", 0.1f);
        uIRamkaConfirm.SetRamka(-1, 400, -1, -1, true);
    }
    public void OnClickComplete()
    {
        // Unlike OnClickActive, curMapInfo is updated on click, before and regardless of
        // confirmation.
        ASingleton<GameManager>.Instance.mapManager.curMapInfo = mapElemInfo;
        if (mapElemInfo.gameplay != null && mapElemInfo.gameplay.mode == GameMode.Story)
        {
            UIRamkaConfirm uIRamkaConfirm = GameManager.CreateConfirmBoxBig("Play again?.", ASimpleSingleton<MenuRoomHUD>.Instance.overlayPanel_1.gameObject, delegate ()
            {
                ASingleton<GameManager>.Instance.currentGameplay = mapElemInfo.gameplay;

                ASingleton<GameManager>.Instance.LoadLevel(mapElemInfo.storyInfo.Scene, true, -1f);
            }, delegate ()
            {
            }, null, 101, 60, "YesNo", 0.1f);
            uIRamkaConfirm.SetRamka(-1, 400, -1, -1, true);
        }
    }
    public void OnClickLock()
    {
        // Example: questsToUnlock {5, 7} with quest 5 claimed and quest 7 unclaimed with two book
        // tasks gives "Quests: " plus a line for id 7 naming both genres, and lastQuest is quest
        // 7.
        if (mapElemInfo.gameplay != null)
        {
            string msg = "Quests: ";
            List<QuestInfo> questInfos = new List<QuestInfo>();
            // Holds the first unclaimed quest found, which decides which board item the dialog
            // opens.
            QuestInfo lastQuest = null;
            for (int i = 0; i < mapElemInfo.questsToUnlock.Length; i++)
            {
                QuestInfo qI = ASingleton<GameManager>.Instance.questmanager.QuestPool.Find(q => q.id == mapElemInfo.questsToUnlock[i] && !q.isClaimed);

                if (qI != null)
                {
                    if (lastQuest == null)
                    {
                        lastQuest = qI;
                    }
                    msg += "\nid: "+ qI.id.ToString()+" ";
                    for (int j = 0; j < qI.bookTasks.Count; j++)
                    {
                        msg += "genre: "+ qI.bookTasks[j].name+" ";
                    }
                }
            }

            // Matches the board item showing that quest; with no quest found this yields null.
            UITablicaItem uiFind = ASimpleSingleton<MenuRoomHUD>.Instance.tablicaEvents.tablicaItems.Find(e => (lastQuest != null && e.questInfo != null && e.questInfo.id == lastQuest.id));

            if (uiFind != null)
            {
                UIRamkaConfirm uIRamkaConfirm = GameManager.CreateConfirmBoxBig("To unlock: " + msg, ASimpleSingleton<MenuRoomHUD>.Instance.overlayPanel_1.gameObject, delegate ()
                {
                    map.HideMap();

                    if (lastQuest != null)
                    {
                        ASimpleSingleton<MenuRoomHUD>.Instance.tablicaEvents.ShowTablica();

                        // A finished but unclaimed quest goes straight to reward claiming;
                        // otherwise its info is shown.
                        if (lastQuest.IsCompleted() && !lastQuest.isClaimed)
                        {
                            uiFind.OnClaimReward();
                        }
                        else
                        {
                            uiFind.OnShowInfo();
                        }
                    }
                }, delegate ()
                {
                }, null, 101, 60, "YesNo", 0.1f);
                uIRamkaConfirm.SetRamka(-1, 400, -1, -1, true);
            }
            else
            {

                // Reached when no unclaimed quest was found or the board has no item for it; shows
                // a one-button notice.
                UIRamkaConfirm uIRamkaConfirm = GameManager.CreateConfirmBoxBig("No quests available to unlock this level.", ASimpleSingleton<MenuRoomHUD>.Instance.overlayPanel_1.gameObject, delegate ()
                {
                }, delegate ()
                {
                }, null, 101, 60, "Yes", 0.1f);
                uIRamkaConfirm.SetRamka(-1, 400, -1, -1, true);
            }
        }
    }

    public void OnClickInactive()
    {
        // Ignores the click in any state other than Inactive.
        if (curState != MapElemState.Inactive)
            return;

        UIRamkaConfirm uIRamkaConfirm = GameManager.CreateConfirmBoxBig("Complete previous map to continue.", ASimpleSingleton<MenuRoomHUD>.Instance.overlayPanel_1.gameObject, delegate ()
        {
        }, delegate ()
        {
        }, null, 101, 60, "Yes", 0.1f);
        uIRamkaConfirm.SetRamka(-1, 400, -1, -1, true);
    }

    /// <summary>
    /// Editor helper that reapplies child visibility for a curState picked in the inspector; None
    /// leaves the objects as they are.
    /// </summary>
    [ContextMenu("SetState Editor")]
    private void SetStateEditor()
    {
        switch (curState)
        {
            case MapElemState.Inactive:
                EnableInactive();
                break;
            case MapElemState.Active:
                EnableActive();
                break;
            case MapElemState.Complete:
                EnableComplete();
                break;
            case MapElemState.Lock:
                EnableLocked();
                break;
        }
    }

    public enum MapElemState
    {
        None,
        Inactive,
        Active,
        Lock,
        Complete,
    }
}
