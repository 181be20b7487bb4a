// Stands in for NGUI's UILabel: the text a widget shows, with its font and size.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Font mTrueTypeFont;

	public string text { get => mText; set => mText = value ?? ""; }
	public int fontSize { get => mFontSize; set => mFontSize = value; }
	public Font trueTypeFont { get => mTrueTypeFont; set => mTrueTypeFont = value; }

	// NGUI prepares its text renderer here; nothing is drawn.
	public void UpdateNGUIText() { }
}
