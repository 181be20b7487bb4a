/*
 * Asset data for a hidden image: resource path and size in cells.
 */
using UnityEngine;

[System.Serializable]
public class HiddenImageSO : ScriptableObject
{
    public string imageSrc = "HiddenImages/HiddenImage_1x1";
    public int Width = 1;
    public int Height = 1;
}
