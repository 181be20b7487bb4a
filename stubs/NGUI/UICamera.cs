// Stands in for NGUI's UICamera: the UI camera that handles events, its receiver mask and the selected object.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> list = new List<UICamera>();

	public LayerMask eventReceiverMask = -1;

	// The object last clicked (set by the buttons and toggles that receive OnClick).
	public static GameObject selectedObject { get; set; }

	public Camera cachedCamera => GetComponent<Camera>();

	// The first active UICamera.
	public static UICamera eventHandler
	{
		get
		{
			foreach (UICamera cam in list) if (cam && cam.enabled && cam.gameObject.activeInHierarchy) return cam;
			return null;
		}
	}

	// The event handler's camera; Camera.main when the scene has no UICamera.
	public static Camera mainCamera
	{
		get
		{
			UICamera handler = eventHandler;
			return handler != null ? handler.cachedCamera : Camera.main;
		}
	}

	// The camera that renders the given layer: a UICamera's camera whose culling mask holds it, else mainCamera.
	internal static Camera FindCameraForLayer(int layer)
	{
		foreach (UICamera cam in list)
		{
			Camera c = cam ? cam.cachedCamera : null;
			if (c != null && cam.isActiveAndEnabled && (c.cullingMask & (1 << layer)) != 0) return c;
		}
		return mainCamera;
	}

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
}
