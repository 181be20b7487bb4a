/*
 * Tints the chain sprite and shows it, or hides the chain object.
 */
using UnityEngine;

public class Chain : MonoBehaviour
{
    public SpriteRenderer Spr;

    public void Colorized(Color c)
    {
        Spr.color = c;
		this.gameObject.SetActive (true);
    }

    public void Disable()
    {
        this.gameObject.SetActive (false);
    }

}
