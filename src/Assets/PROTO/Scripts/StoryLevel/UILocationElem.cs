/*
 * Map tile for a location that shows either a cover or its image, depending on the lock flag
 * passed to Initialize. Unlock shows the image and enables the cover's alpha tween instead of
 * hiding the cover directly.
 */
using UnityEngine;

public class UILocationElem : MonoBehaviour
{
	public GameObject SP_Cover;
	public GameObject SP_Img;
	public int id;

	bool wasInit;
	[System.NonSerialized]
	public bool isLocked = true;

	public void Initialize(bool locked)
	{
		wasInit = true;
		isLocked = locked;
		if (locked)
		{
			SP_Cover.SetActive(true);
			SP_Img.SetActive(false);
		}
		else
		{
			SP_Cover.SetActive(false);
			SP_Img.SetActive(true);
		}
	}

	public void Unlock()
	{
		SP_Img.SetActive(true);
		SP_Cover.GetComponent<TweenAlpha>().enabled = true;
		Debug.Log(name);
		isLocked = false;
	}
}
