/*
 * Scene-wide HUD singleton holding inspector references to the gameplay frames, overlays, powerups
 * and HUD elements, plus helpers for the mask panel and a click-blocking overlay. The two SetMask
 * methods convert a position into NGUI pixels relative to panelMask, assign the clip texture, and
 * hand off to PanelMaskSet, which fades the mask in or out and can resize it. BlockClickSet
 * toggles the overlayBlockClick object and can attach a callback to its OnClickNGUI list, dropping
 * earlier callbacks by default.
 */
using System;
using UnityEngine;
using GearsProtocol;

public class HUDGameplay : ASimpleSingleton<HUDGameplay> {
	
	// -------------
	// RAMKI
	// -------------
	[Header("Ramki")]
	public UIRamkaGoals uiRamkaGoals;
	public UIRamkaWinFail winFailRamka;
	public UIScore inGameUIScore;

	public UIStars inGameUIStars;
	public UIRamka inGameRamka;

	public UIRamkaDialogbox uiDialogRamka;
	public UIRamkaPause uiPauseRamka;
	public UIRamkaStatsBtns uiRamkaStats;
	// -------------
	// OVERLAY
	// -------------
	[Header("Overlay")]
	public GameObject overlayPanel;
	public GameObject overlayBlackBg;
	public GameObject overlayBlackBgMask;
	public GameObject overlayBlockClick;
	
	// -------------
	// POWERUPS
	// -------------
	[Header("Powerups")]
	public PowerupBase powerRemoveOne;
	public PowerupBase powerShuffle;
	public PowerupBase powerSwap;
	public PowerupBase powerChangeColor;
	public PowerupBase powerUnicolor;

	// -------------
	// HUD ELEMENTS
	// -------------
	[Header("HUD elems")]
	public GameObject pauseToggle;
	public UIPanel panelMask;

	protected override void Awake() {
		base.Awake();
	}

	// mask - gdyby trzeb bylo zmienic przy danym wywolaniu
	public void SetMaskOverWorldObject(bool status, Vector3 worldPos, float width = -1, float height = -1, Texture2D mask = null) {
		// Przeliczenie pozycji z kordynatow kamery na pozycje NGUI
		Camera cam = Camera.main;
		// World objects are projected through the main game camera, while SetMaskOverHUDObject
		// uses the NGUI camera; the rest of the two methods is the same.
		Vector2 pos = cam.WorldToScreenPoint(worldPos);
		pos = NGUIMath.ScreenToParentPixels( pos, panelMask.cachedTransform);
		panelMask.clipTexture = mask;

		// A negative width (the default) keeps the panel's current rect. A width of 0 still
		// reaches PanelMaskSet with a rect, but the size stays unchanged because PanelMaskSet only
		// resizes when width is above 0.
		if(width >= 0) {
			Rect rect = new Rect(pos.x, pos.y, width, height);
			PanelMaskSet(true, rect);
		} else
			PanelMaskSet(true);
	}

	public void SetMaskOverHUDObject(bool show, Vector3 worldPos, float width = -1, float height = -1, Texture2D mask = null) {
		// Przeliczenie pozycji z kordynatow kamery na pozycje NGUI
		Camera cam = UICamera.mainCamera;
		Vector2 pos = cam.WorldToScreenPoint(worldPos);
		pos = NGUIMath.ScreenToParentPixels( pos, panelMask.cachedTransform);
		panelMask.clipTexture = mask;

		if(width >= 0) {
			Rect rect = new Rect(pos.x, pos.y, width, height);
			PanelMaskSet(true, rect);
		} else
			PanelMaskSet(true);
	}

	public void PanelMaskSet(bool status, Rect rect = new Rect ()) {
		// Takes the first TweenAlpha under the mask panel, inactive children included, and throws
		// if there is none.
		TweenAlpha tween = panelMask.GetComponentsInChildren<TweenAlpha>(true)[0];

		if(status) {
			// Rewinding to factor 0 before PlayForward makes each show start from fully
			// transparent, even if an earlier fade stopped part-way.
			tween.tweenFactor = 0f;
			tween.ResetToBeginning();
			tween.PlayForward();
		} else {
			tween.PlayReverse();
		}

		if(rect.width > 0) {
			panelMask.SetRect(rect.x, rect.y, rect.width, rect.height);
		}
		panelMask.cachedGameObject.SetActive(true);
		tween.gameObject.SetActive(true);
	}

	/// <summary>
	/// With clearEvent true, earlier callbacks are removed first. With oneShot true, NGUI removes
	/// the delegate after it fires once.
	/// </summary>
	public void BlockClickSet(bool isBlock, bool clearEvent = true, System.Action onClick = null, bool oneShot = true) {
		if(clearEvent) BlockClickClearEvents();
		if(onClick != null) {
			OnClickNGUI click = overlayBlockClick.GetComponent<OnClickNGUI>();
			EventDelegate ev = new EventDelegate(()=> {
				onClick.Invoke();
			});
			ev.oneShot = oneShot;
			click.onClick.Add(ev);
		}
			
		overlayBlockClick.gameObject.SetActive(isBlock);
	}

	public void BlockClickClearEvents() {
		OnClickNGUI click = overlayBlockClick.GetComponent<OnClickNGUI>();
		if(click) click.onClick.Clear();
	}
}
