/*
 * Fills an achievement's info window and pays out its money reward. FillRamka shows the text, the
 * progress capped at the threshold and the reward, and shows Claim only for an achievement that is
 * completed and not yet claimed. OnClickClaim checks that again, marks the achievement claimed,
 * adds the money, saves, refreshes the item, effects and HUD, then hides the window.
 */
using UnityEngine;

// Okno informacji o osiagnieciu i odbioru nagrody (money)
public class UIRamkaAchivInfo : UIRamkaBookshelfBase
{
	public UILabel labelInfo;
	public UILabel labelProgress;
	public UILabel labelMoney;
	public UIButton btnClaim;

	UIAchivItem achivItem;

	public void FillRamka(UIAchivItem item)
	{
		achivItem = item;
		AchivementBase achiv = item.achiv;

		labelInfo.text = Localization.Get(achiv.textInfo);
		labelProgress.gameObject.SetActive(achiv.showProgress);
		// For example, value 7 with threshold 5 shows 5/5.
		labelProgress.text = Mathf.Min(achiv.value, achiv.threshold) + "/" + achiv.threshold;
		labelMoney.text = "$" + achiv.money;
		btnClaim.gameObject.SetActive(achiv.isCompleted && !achiv.isClaimed);
	}

	public override void HideWindow()
	{
		ramka.SetActive(false);
		base.HideWindow();
	}

	public void OnClickClaim()
	{
		AchivementBase achiv = achivItem.achiv;
		if(!achiv.isCompleted || achiv.isClaimed)
			return;

		GameManager gameManager = ASingleton<GameManager>.Instance;
		achiv.isClaimed = true;
		gameManager.gameResources.AddMinusMoney(achiv.money);
		gameManager.persistenceData.Save();

		achivItem.RefreshState();
		ASimpleSingleton<UIAchievements>.Instance.PlayAwardEffects();
		ASimpleSingleton<MenuRoomHUD>.Instance.RefreshResourcesState(false);
		HideWindow();
	}
}
