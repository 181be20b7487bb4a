/*
 * On start, loads one sprite from Resources into the target renderer. It picks a random path when
 * loadRandom is set and there is more than one, otherwise the first path. The sprite is unloaded
 * again when the object is destroyed.
 */
using UnityEngine;

public class LoadTextureResource : MonoBehaviour
{

	public string[] resourcePaths = new string[0];

	public SpriteRenderer loadTo;

	public bool loadRandom = true;

	private Sprite sprite;

	void Start()
	{
		if (loadTo == null)
		{
			return;
		}

		if (resourcePaths.Length <= 0)
		{
			return;
		}

		string path = string.Empty;
		if (loadRandom && resourcePaths.Length > 1)
		{
			path = resourcePaths[Random.Range(0, resourcePaths.Length)];
		}
		else
		{
			path = resourcePaths[0];
		}

		if (string.IsNullOrEmpty(path))
		{
			return;
		}

		sprite = Resources.Load<Sprite>(path);
		Debug.Log(sprite);
		loadTo.sprite = sprite;
	}

	void OnDestroy()
	{
		if (sprite != null)
		{
			Resources.UnloadAsset(sprite);
		}
	}
}
