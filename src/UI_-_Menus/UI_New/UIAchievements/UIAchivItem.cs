/*
 * Represents one achievement on a shelf and keeps its look in step with the achievement's state.
 * RefreshState either replaces a ghost item with the completed preset, or shows or removes the
 * claim marker.
 */
using UnityEngine;

public class UIAchivItem : MonoBehaviour {

	public AchivMedal medal;
	public AchivType type;
	public bool isGhost;
	public GameObject shelf;
	[System.NonSerialized]
	public AchivementBase achiv;
	public int id = -1;
	bool wasInit;

	UIAchievements uiAchievements;
	GameObject claimIndicator;

	public void Initialize( AchivementBase achiv,  UIAchievements uiAchievements, GameObject shelf )
	{
		wasInit = true;

		this.achiv = achiv;
		this.uiAchievements = uiAchievements;
		this.shelf = shelf;

		id = achiv.id;
	}


	public void OnClickAchiv()
	{
		uiAchievements.ramkaAchivInfo.FillRamka( this );
		uiAchievements.ramkaAchivInfo.OpenWindow();
	}


	public void OnClickClaim()
	{
	}


	public void RefreshState()
	{
		// A ghost whose achievement is now complete swaps itself for the matching non-ghost preset
		// at the same position and list slot, refreshes the new item, and destroys itself.
		if(isGhost)
		{
			if(achiv.isCompleted)
			{
				UIAchivItem preset = uiAchievements.achivPresets.Find((UIAchivItem ach) => {return ach.medal == achiv.medal && ach.isGhost == !achiv.isCompleted;});
				UIAchivItem newItem =  NGUITools.AddChild(shelf, preset.gameObject).GetComponent<UIAchivItem>();
				newItem.transform.localPosition = transform.localPosition;

				int ind = uiAchievements.uiAchivItems.IndexOf(this);
				uiAchievements.uiAchivItems[ind] = newItem;

				newItem.Initialize( achiv, uiAchievements, shelf );
				newItem.RefreshState();
				Destroy(gameObject);
			}
		}
		else
		{
			if(achiv.isClaimed)
			{
				if(claimIndicator)
				{
					Destroy(claimIndicator);
				}
			}
			else
			{
				// The claim marker is created once, 100 units above the item, and stays until the
				// achievement is claimed.
				if(claimIndicator == null)
				{
					claimIndicator = NGUITools.AddChild(gameObject, uiAchievements.wykrzyknikAchivPrefab);
					claimIndicator.transform.localPosition = new Vector3(0, 100, 0);
				}
			}
		}
	}
}
