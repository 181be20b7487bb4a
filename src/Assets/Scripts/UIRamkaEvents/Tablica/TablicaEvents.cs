/*
 * Runs the quest board: each slot item in tablicaItems is bound by index to an unclaimed quest
 * from QuestManager's pool, or to the first free available quest. RefreshTablica then sets each
 * item's look from its quest's state. AcceptQuest and ClaimQuest change that state, save the game
 * and refresh the board. The info and finish windows call back into them.
 */
using UnityEngine;
using System.Collections.Generic;

// Tablica zlecen (questow) w biurze: sloty z questami z QuestManager i okna info / odbioru nagrody
public class TablicaEvents : MonoBehaviour
{
	public GameObject panelContainer;
	public List<UITablicaItem> tablicaItems = new List<UITablicaItem>();
	public UIRamkaEventInfo ramkaEventInfo;
	public UIRamkaEventFinish ramkaEventFinish;

	void Start()
	{
		RefreshTablica();
	}

	public bool IsOpen()
	{
		return panelContainer.activeSelf;
	}

	public void ShowTablica()
	{
		panelContainer.SetActive(true);
		RefreshTablica();
		MonoBehaviourSingleton<SndManager>.Instance.PlayPaperTab();
	}

	public void HideTablica()
	{
		if(ramkaEventInfo.IsOpen())
			ramkaEventInfo.HideWindow();
		if(ramkaEventFinish.IsOpen())
			ramkaEventFinish.HideWindow();
		panelContainer.SetActive(false);
	}

	// kazdy slot tablicy pokazuje quest o tym idSlot; wolne sloty dostaja kolejne dostepne questy
	public void RefreshTablica()
	{
		QuestManager questManager = ASingleton<GameManager>.Instance.questmanager;

		for(int i = 0; i < tablicaItems.Count; i++)
		{
			UITablicaItem item = tablicaItems[i];
			item.idSlot = i;

			// A quest keeps its slot until it is claimed, so a started or finished quest stays in
			// the same place across refreshes.
			QuestInfo quest = questManager.QuestPool.Find(q => q.idSlot == item.idSlot && !q.isClaimed);
			if(quest == null)
			{
				quest = questManager.QuestPool.Find(q => q.idSlot < 0 && !q.isStarted && !q.isClaimed && q.CanBeAddedOnTablica());
				if(quest != null)
					quest.idSlot = item.idSlot;
			}

			item.Initialize(this, quest);
			// Order matters: an unstarted quest shows as new before completion is tested, and only
			// a started one can show as finished or active.
			if(quest == null)
				item.EnableBasicInactive();
			else if(!quest.isStarted)
				item.EnableNewEvent();
			else if(quest.IsCompleted())
				item.EnableFinished();
			else
				item.EnableBasicActive();
		}
	}

	public void AcceptQuest(QuestInfo quest)
	{
		QuestManager questManager = ASingleton<GameManager>.Instance.questmanager;
		quest.StartQuest();
		questManager.curQuest = quest;
		ASingleton<GameManager>.Instance.persistenceData.Save();
		RefreshTablica();
	}

	public void ClaimQuest(QuestInfo quest)
	{
		GameManager gameManager = ASingleton<GameManager>.Instance;
		for(int i = 0; i < quest.awardsStar_1.Length; i++)
		{
			gameManager.gameResources.AddTablicaAward(quest.awardsStar_1[i]);
		}
		quest.isClaimed = true;
		// Freeing the slot lets the next refresh give it another available quest.
		quest.idSlot = -1;
		if(gameManager.questmanager.curQuest == quest)
			gameManager.questmanager.curQuest = null;
		gameManager.persistenceData.Save();

		ASimpleSingleton<MenuRoomHUD>.Instance.RefreshResourcesState(false);
		RefreshTablica();
	}

	public static string GetAwardsText(QuestInfo quest)
	{
		string text = string.Empty;
		for(int i = 0; i < quest.awardsStar_1.Length; i++)
		{
			TablicaAwardInfo award = quest.awardsStar_1[i];
			if(i > 0)
				text += "\n";
			text += Localization.Get(award.awardType.ToString()) + " +" + award.value;
			// A PP_Percentage award of 10 reads as its localized name, then " +10%"; other awards
			// show no sign.
			if(award.awardType == TablicaAwardType.PP_Percentage)
				text += "%";
		}
		return text;
	}
}
