// The chapter map scene Map: UIMapStory with its story-element windows.
using UnityEngine;

namespace Player
{
	static partial class Scenes
	{
		[Scene("Map")]
		static void Map()
		{
			Fader();
			Obj<Camera>("UICamera").gameObject.AddComponent<UICamera>();
			// UIMapStory: a chapter per ChaptersSO chapter (a cover while locked, its name when open, its stars), the story-elements window
			// and the story-element window with its play button; Back hides the map (from the Map scene: to Menu).
			UIMapStory map = Obj<UIMapStory>("MapStory");
			map.openOnStart = true;
			map.gameObject.AddComponent<UIPanel>();
			map.chaptersSO = GameData.chapters;
			map.panelContainer = Obj("MapStoryPanel", map.gameObject);
			map.scrollView = Obj<UIScrollView>("ScrollView", map.panelContainer);
			map.scrollView.gameObject.AddComponent<UIPanel>().baseClipRegion = new Vector4(0f, 0f, 1280f, 720f);
			for (int i = 0; i < map.chaptersSO.chapters.Count; i++)
			{
				UIChapterElem chapter = Obj<UI2DSprite>("Chapter_" + (i + 1), map.scrollView.gameObject).gameObject.AddComponent<UIChapterElem>();
				chapter.transform.localPosition = new Vector3(400f * i, 0f, 0f);
				chapter.id = i;
				chapter.SP_Cover = Obj<UI2DSprite>("Cover", chapter.gameObject).gameObject;
				chapter.SP_Cover.AddComponent<NGUIBurnFadeControl>();
				Localized("Locked", chapter.SP_Cover, "locked");
				chapter.SP_Img = Obj<UI2DSprite>("Img", chapter.gameObject).gameObject;
				Label("Name", chapter.SP_Img, i == 0 ? Localization.Get(map.chaptersSO.chapters[i].chapterName.ToLower()) : Localization.Get("chapter") + " " + i);
				chapter.scoreLabel = Label("Score", chapter.gameObject, "");
				map.uiChapterElems.Add(chapter);
			}
			Button("BtnBack", map.gameObject, map, "HideMap");
			map.uiRamkaStoryElems = StoryElemsWindow(map);
			map.uiRamkaStoryElemInfo = StoryElemInfoWindow();
		}

		// A window that fades in from nothing when opened; hidden (inactive) until then.
		static TweenAlpha FadeWindow(GameObject go)
		{
			go.AddComponent<UIPanel>();
			TweenAlpha tween = go.AddComponent<TweenAlpha>();
			tween.from = 0f;
			tween.duration = 0.3f;
			tween.enabled = false;
			go.SetActive(false);
			return tween;
		}

		// Three star objects under stars.
		static GameObject[] StarObjects(GameObject stars)
		{
			GameObject[] all = new GameObject[3];
			for (int i = 0; i < 3; i++) all[i] = Label("Star" + (i + 1), stars, "*").gameObject;
			return all;
		}

		// UIRamkaStoryElems: a chapter's story elements in a grid (their button, number and stars; a layout of sprites per chapter).
		static UIRamkaStoryElems StoryElemsWindow(UIMapStory map)
		{
			UIRamkaStoryElems window = Obj<UIRamkaStoryElems>("StoryElems");
			window.uiMapStory = map;
			window.tweenAlpha = FadeWindow(window.gameObject);
			window.labelOvalName = Label("OvalName", window.gameObject, "");
			window.labelOvalValue = Label("OvalValue", window.gameObject, "");
			window.scrollView = Obj<UIScrollView>("ScrollView", window.gameObject);
			window.scrollView.gameObject.AddComponent<UIPanel>().baseClipRegion = new Vector4(0f, 0f, 1000f, 500f);
			window.grid = Obj<UIGrid>("Grid", window.scrollView.gameObject);
			window.grid.maxPerLine = 6;
			window.uiStoryElemPrefab = Prefab("StoryElem", go =>
			{
				UIStoryElem elem = go.AddComponent<UIStoryElem>();
				elem.uiSprite = go.AddComponent<UI2DSprite>();
				EventDelegate.Add(go.AddComponent<UIButton>().onClick, new EventDelegate(elem, "OnClickElem"));
				elem.numLabel = Label("Num", go, "");
				elem.stars = Obj("Stars", go);
				GameObject[] stars = StarObjects(elem.stars);
				elem.star1 = stars[0];
				elem.star2 = stars[1];
				elem.star3 = stars[2];
			}).GetComponent<UIStoryElem>();
			for (int c = 0; c < map.chaptersSO.chapters.Count; c++)
				for (int e = 0; e < map.chaptersSO.chapters[c].storyElems.Count; e++)
					window.GetLayout(c).Add(new uiStoryElemLayout
					{
						active = Resources.Load<Sprite>("StoryElems/" + c + "_" + e + "_Active"),
						inactive = Resources.Load<Sprite>("StoryElems/" + c + "_" + e + "_Inactive"),
					});
			Button("BtnClose", window.gameObject, window, "HideWindow");
			return window;
		}

		// UIRamkaStoryElemInfo: a story element's picture, title and stars, and the play button of its level.
		static UIRamkaStoryElemInfo StoryElemInfoWindow()
		{
			UIRamkaStoryElemInfo window = Obj<UIRamkaStoryElemInfo>("StoryElemInfo");
			window.tweenAlpha = FadeWindow(window.gameObject);
			window.img = Obj<UI2DSprite>("Img", window.gameObject);
			window.labelTitle = Label("Title", window.gameObject, "");
			window.stars = Obj("Stars", window.gameObject);
			GameObject[] stars = StarObjects(window.stars);
			window.star1 = stars[0];
			window.star2 = stars[1];
			window.star3 = stars[2];
			window.grid = Obj<UIGrid>("Grid", window.gameObject);
			window.btnPrefab = Prefab("BtnPlay", go =>
			{
				UIBtnStoryGameplay btn = go.AddComponent<UIBtnStoryGameplay>();
				btn.uiSprite = go.AddComponent<UI2DSprite>();
				btn.button = go.AddComponent<UIButton>();
				btn.labelValue = Label("Value", go, "");
				btn.complete = Localized("Complete", go, "complete").gameObject;
			}).GetComponent<UIBtnStoryGameplay>();
			Button("BtnClose", window.gameObject, window, "HideWindow");
			return window;
		}
	}
}
