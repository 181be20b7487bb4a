/*
 * Runs the story scene's page sequence in one of two modes: a list of pages already in the scene,
 * or one page at a time instantiated from a prefab looked up by name in pagesLoaderSO. Start wires
 * both HUD skip areas to OnClickSkipDialog and prunes stray character dialogs. It then picks the
 * starting page, with forceIndex overriding the stored index, and puts that page into the Loading
 * state. GoToNextPage advances with wrap-around. In prefab mode it destroys the previous page and
 * schedules an unload of unused assets followed by a garbage collection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using DialogSystem;
using System;

public class PageManager : ASimpleSingleton<PageManager>
{

	public List<BasePage> pages = new List<BasePage>();
	public StoryPagesLoaderSO pagesLoaderSO;
	public bool usePrefabs;

	/// <summary>
	/// -1 means no override; any other value pins both the starting page and every GoToNextPage
	/// call to that index.
	/// </summary>
	public int forceIndex = -1;

	public BasePage currentPage;
	public int currentPageIndex;

	protected override void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	void Start()
	{
		// make sure we inicalize HUD
		var hud = ASimpleSingleton<UIStoryHud>.Instance;

		//get characters and disable them
		hud.dialogBox.gameObject.SetActive(true);
		var characters = hud.GetComponentsInChildren<CharacterDialog>(true);

		//make sure theres one EventDelegate only
		hud.onClickSkipArea.onClick.RemoveAll(c => c == null || c.target == null);
		// With null and target-less entries already dropped, a delegate is added only when none
		// targets this manager's OnClickSkipDialog, so repeated starts never subscribe twice; the
		// big skip area below gets the same treatment.
		var call = hud.onClickSkipArea.onClick.Count <= 0 ? null : hud.onClickSkipArea.onClick.Find(c => c.target == this && c.methodName.Equals("OnClickSkipDialog"));
		if (call == null)
		{
			hud.onClickSkipArea.onClick.Add(new EventDelegate(this, "OnClickSkipDialog"));
		}

		hud.onClickSkipAreaBig.onClick.RemoveAll(c => c == null || c.target == null);
		call = hud.onClickSkipAreaBig.onClick.Count <= 0 ? null : hud.onClickSkipAreaBig.onClick.Find(c => c.target == this && c.methodName.Equals("OnClickSkipDialog"));
		if (call == null)
		{
			hud.onClickSkipAreaBig.onClick.Add(new EventDelegate(this, "OnClickSkipDialog"));
		}

		// Character dialogs under the HUD, inactive ones included, that are not registered in
		// dialogBox.characters are destroyed at once, and the list is then purged of destroyed
		// entries.
		for (int i = 0; i < characters.Length; i++)
		{
			if (!hud.dialogBox.characters.Contains(characters[i]))
			{
				DestroyImmediate(characters[i].gameObject);
			}
		}

		hud.dialogBox.characters.RemoveAll(c => c == null);

		pages.RemoveAll(p => p == null);
		InitializeAllPages();

		if (this.forceIndex != -1)
        {
			this.currentPageIndex = this.forceIndex;
        }

		if (pages.Count > 0 && !this.usePrefabs)
		{
			// Clamped to the last page: a stored index of 7 with 5 pages selects index 4.
			this.currentPageIndex = Mathf.Min(this.currentPageIndex, pages.Count - 1);
			this.currentPage = pages[this.currentPageIndex];
		}

		HideAllPages();

		if (pages.Count > 0 && this.usePrefabs)
		{
			Debug.LogError("Cant use prefabs and pages list at the same time");
		}

		if (this.usePrefabs)
		{
			if (this.pagesLoaderSO != null && this.pagesLoaderSO.pagesNames.Count > 0)
			{
				this.currentPageIndex = Mathf.Min(this.currentPageIndex, this.pagesLoaderSO.pagesNames.Count - 1);
				BasePage pagePrefab = this.pagesLoaderSO.GetPrefab(this.pagesLoaderSO.pagesNames[this.currentPageIndex]);
				if (pagePrefab != null)
				{
					this.currentPage = Instantiate(pagePrefab);

					if (this.currentPage != null)
					{
						// The instance is parented at the manager's local origin and fully hidden
						// before InitializePage runs.
						this.currentPage.transform.parent = this.transform;
						this.currentPage.transform.localPosition = Vector3.zero;

						this.currentPage.HideAllElements(true);
					}
				}
			}
		}

		// when we have current page initialize it
		if (this.currentPage != null)
		{
			this.currentPage.InitializePage();

			if (this.currentPage.fsm.currentState != BasePage.EPageStates.Loading)
			{
				this.currentPage.fsm.SetState(BasePage.EPageStates.Loading, false);
			}
		}
	}

	public void InitializeAllPages()
	{
		for (int i = 0; i < this.pages.Count; i++)
		{
			this.pages[i].InitializePage();
		}
	}

	public void HideAllPages()
	{
		for (int i = 0; i < this.pages.Count; i++)
		{
			this.pages[i].HideAllElements(true);
			this.pages[i].gameObject.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update()
	{

	}

	[ContextMenu("GoToNextPage")]
	public void GoToNextPage()
	{
		Debug.Log("GoToNextPage");
		if (this.currentPageIndex < 0)
		{
			this.currentPageIndex = 0;
		}

		if (!this.usePrefabs)
		{
			// The next index comes from the current page's position in the list, not from
			// currentPageIndex. A page missing from the list gives -1, so the sequence advances to
			// 0. With 5 pages, index 4 becomes 5 % 5 = 0 and wraps to the first page.
			int index = this.pages.IndexOf(this.currentPage);
			index++;
			if (this.forceIndex != -1)
            {
				index = this.forceIndex;
            }
			index %= this.pages.Count;
			this.currentPageIndex = index;

			this.currentPage = this.pages[index];
		}
		else
		{
			// The old page is destroyed before the next one loads, so only one prefab page exists
			// at a time.
			if (this.currentPage != null)
			{
				Destroy(currentPage.gameObject);
				CleanMemory();
			}

			if (this.pagesLoaderSO == null || this.pagesLoaderSO.pagesNames.Count <= 0)
			{
				Debug.LogError("pagePrefabsSO == null || pagePrefabsSO.pagesPrefabs.Count <= 0");
				return;
			}

			if (this.forceIndex != -1)
			{
				this.currentPageIndex = this.forceIndex;
			}
			else
            {
				this.currentPageIndex++;
			}

			this.currentPageIndex = this.currentPageIndex % this.pagesLoaderSO.pagesNames.Count;
			BasePage pagePrefab = this.pagesLoaderSO.GetPrefab(this.pagesLoaderSO.pagesNames[this.currentPageIndex]);
			if (pagePrefab != null)
			{
				this.currentPage = Instantiate(pagePrefab);

				if (this.currentPage != null)
				{
					this.currentPage.transform.parent = this.transform;
					this.currentPage.transform.localPosition = Vector3.zero;

					this.currentPage.HideAllElements(true);
				}
			}
		}

		if (this.currentPage != null)
		{
			this.currentPage.gameObject.SetActive(true);
			this.currentPage.InitializePage();
		}
	}

	public void OnClickSkipDialog()
	{
		// Skips are forwarded only while the page is Open, so clicks during loading or closing are
		// ignored.
		if (this.currentPage != null && this.currentPage.fsm.currentState == BasePage.EPageStates.Open)
		{
			this.currentPage.OnClickSkipDialog();
		}
	}

	private void OnDestroy()
	{
		CleanMemory();
	}

	public void CleanMemory()
	{
		// Stopping by name first keeps at most one cleanup running; coroutines cannot start on an
		// inactive object, hence the activeSelf check.
		StopCoroutine("Do_CleaningMemory");
		if (this.gameObject.activeSelf)
		{
			StartCoroutine("Do_CleaningMemory");
		}
	}

	IEnumerator Do_CleaningMemory()
	{
		// Waiting for the end of frame lets a pending Destroy complete, so the destroyed page's
		// assets count as unused when UnloadUnusedAssets runs. The collection happens only after
		// that operation finishes.
		yield return new WaitForEndOfFrame();
		var op = Resources.UnloadUnusedAssets();

		while (!op.isDone)
		{
			yield return null;
		}

		yield return null;
		System.GC.Collect();
		yield break;
	}
}
