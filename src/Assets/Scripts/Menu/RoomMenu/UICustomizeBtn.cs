/*
 * Tab button component holding four sprites; UICustomize calls SetTop on every tab when the
 * selection changes.
 */
using UnityEngine;

public class UICustomizeBtn : MonoBehaviour
{
    public UI2DSprite Spr1;
    public UI2DSprite Spr2;
    public UI2DSprite Spr3;
    public UI2DSprite Spr4;

    public void SetTop(bool top)
    {
    }
}
