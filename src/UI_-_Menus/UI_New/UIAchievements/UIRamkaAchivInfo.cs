using UnityEngine;

// Okno informacji o osiagnieciu i odbioru nagrody (money)
public class UIRamkaAchivInfo : MonoBehaviour
{
	public TweenAlpha tweenAlpha;
	public GameObject ramka;

	public UILabel labelInfo;
	public UILabel labelProgress;
	public UILabel labelMoney;
	public UIButton btnClaim;

	UIAchivItem achivItem;
	bool wasInit = false;

	void Start()
	{
		if(!wasInit)
			Initialize();
	}

	void Initialize()
	{
		wasInit = true;

		tweenAlpha.ResetToBeginning();
		tweenAlpha.tweenFactor = 0;
		tweenAlpha.PlayReverse();
		tweenAlpha.enabled = true;
	}

	public void FillRamka(UIAchivItem item)
	{
		achivItem = item;
		AchivementBase achiv = item.achiv;

		labelInfo.text = Localization.Get(achiv.textInfo);
		labelProgress.gameObject.SetActive(achiv.showProgress);
		labelProgress.text = Mathf.Min(achiv.value, achiv.threshold) + "/" + achiv.threshold;
		labelMoney.text = "$" + achiv.money;
		btnClaim.gameObject.SetActive(achiv.isCompleted && !achiv.isClaimed);
	}

	public void OpenWindow()
	{
		if(!wasInit)
			Initialize();

		ramka.SetActive(true);
		tweenAlpha.PlayForward();
		tweenAlpha.enabled = true;
	}

	public void HideWindow()
	{
		ramka.SetActive(false);
		tweenAlpha.enabled = true;
		tweenAlpha.PlayReverse();

		MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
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
