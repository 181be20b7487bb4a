/*
 * Info window of a board quest: FillRamka lists each book task's goal, genres and progress, shows
 * the awards and decides whether accepting works. OnClickAccept passes the quest to
 * TablicaEvents.AcceptQuest and closes.
 */
using UnityEngine;

// Okno informacji o queście z tablicy: zadania, nagrody i przyjecie zlecenia
public class UIRamkaEventInfo : UIRamkaBookshelfBase
{
	public UILabel labelTasks;
	public UILabel labelAwards;
	public UIButton btnAccept;

	QuestInfo questInfo;
	bool canAccept;

	public void FillRamka(UITablicaItem item, bool canAccept)
	{
		questInfo = item.questInfo;

		string text = string.Empty;
		for(int i = 0; i < questInfo.bookTasks.Count; i++)
		{
			QuestTask_Book task = questInfo.bookTasks[i];
			if(i > 0)
				text += "\n";
			text += Localization.Get(task.goalBook.ToString());
			if(task.goalGenres.Count > 0)
				text += " (" + string.Join(", ", task.goalGenres.ConvertAll(g => Localization.Get(g.ToString())).ToArray()) + ")";
			// A task with one of three gameplays done ends in " 1/3": completed count over
			// gameplaysCompleted.Count.
			text += " " + task.GetCompletedCount() + "/" + task.gameplaysCompleted.Count;
		}
		labelTasks.text = text;
		labelAwards.text = TablicaEvents.GetAwardsText(questInfo);

		// naraz prowadzi sie jeden quest
		QuestInfo curQuest = ASingleton<GameManager>.Instance.questmanager.curQuest;
		this.canAccept = canAccept && (curQuest == null || curQuest == questInfo);
		// The button is shown from the caller's flag alone but is enabled only when no other quest
		// is current.
		btnAccept.gameObject.SetActive(canAccept);
		if(this.canAccept)
			Helpers.EnableButton(btnAccept);
		else
			Helpers.DisableButton(btnAccept, true, true);
	}

	public override void HideWindow()
	{
		ramka.SetActive(false);
		base.HideWindow();
	}

	public bool IsOpen()
	{
		return ramka.activeSelf;
	}

	public void OnClickAccept()
	{
		if(!canAccept)
			return;
		// Cleared first so a second tap cannot accept twice.
		canAccept = false;

		ASimpleSingleton<MenuRoomHUD>.Instance.tablicaEvents.AcceptQuest(questInfo);
		HideWindow();
	}
}
