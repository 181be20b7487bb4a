using UnityEngine;

// Okno ukonczonego questu z tablicy: odbior nagrod (GameResources.AddTablicaAward)
public class UIRamkaEventFinish : MonoBehaviour
{
	public TweenAlpha tweenAlpha;
	public GameObject ramka;

	public UILabel labelAwards;

	QuestInfo questInfo;

	public void FillRamka(UITablicaItem item)
	{
		questInfo = item.questInfo;
		labelAwards.text = TablicaEvents.GetAwardsText(questInfo);
	}

	public void OpenWindow()
	{
		ramka.SetActive(true);
		tweenAlpha.enabled = true;
		tweenAlpha.PlayForward();
	}

	public void HideWindow()
	{
		ramka.SetActive(false);
		tweenAlpha.enabled = true;
		tweenAlpha.PlayReverse();
		MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
	}

	public bool IsOpen()
	{
		return ramka.activeSelf;
	}

	public void OnClickClaim()
	{
		if(questInfo.isClaimed || !questInfo.IsCompleted())
			return;

		ASimpleSingleton<MenuRoomHUD>.Instance.tablicaEvents.ClaimQuest(questInfo);
		HideWindow();
	}
}
