/*
 * Finish window of a board quest: FillRamka keeps the slot's quest and shows its awards, and the
 * claim button passes it to TablicaEvents.ClaimQuest, then closes.
 */
using UnityEngine;

// Okno ukonczonego questu z tablicy: odbior nagrod (GameResources.AddTablicaAward)
public class UIRamkaEventFinish : UIRamkaBookshelfBase
{
	public UILabel labelAwards;

	QuestInfo questInfo;

	public void FillRamka(UITablicaItem item)
	{
		questInfo = item.questInfo;
		labelAwards.text = TablicaEvents.GetAwardsText(questInfo);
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

	public void OnClickClaim()
	{
		// Stops a second claim.
		if(questInfo.isClaimed || !questInfo.IsCompleted())
			return;

		ASimpleSingleton<MenuRoomHUD>.Instance.tablicaEvents.ClaimQuest(questInfo);
		HideWindow();
	}
}
