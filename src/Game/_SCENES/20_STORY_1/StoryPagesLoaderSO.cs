using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class StoryPagesLoaderSO : ScriptableObject
{
	// the page prefabs are loaded from Resources/<pagesPath><page name> only when they are shown
	public string pagesPath = "Pages/";
	public List<string> pagesNames = new List<string>();

	public BasePage GetPrefab(string pageName)
	{
		BasePage prefab = Resources.Load<BasePage>(pagesPath + pageName);
		if (prefab == null)
		{
			Debug.LogError("No page prefab " + pagesPath + pageName);
		}
		return prefab;
	}
}
