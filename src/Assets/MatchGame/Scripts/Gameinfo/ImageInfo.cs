/*
 * Pairs a hidden-image asset with a list of positions, by default a single one at (0, 0).
 */
using System;
using UnityEngine;
[System.Serializable]
public class ImageInfo
{
    public HiddenImageSO imageParams;
	public Vector2[] positions = new Vector2[] { Vector2.zero };
}
