// Stands in for NGUI's UIButton: OnClick runs the onClick list while enabled; the state picks the sprite its UI2DSprite shows.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] Sprite mNormalSprite2D;
	public Sprite hoverSprite2D;
	public Sprite pressedSprite2D;
	public Sprite disabledSprite2D;

	[System.NonSerialized] UI2DSprite mSprite2D;

	public Sprite normalSprite2D
	{
		get { if (!mInitDone) OnInit(); return mNormalSprite2D; }
		set
		{
			if (!mInitDone) OnInit();
			mNormalSprite2D = value;
			if (mState == State.Normal) SetSprite(value);
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		mSprite2D = mWidget as UI2DSprite;
		if (mSprite2D != null && mNormalSprite2D == null) mNormalSprite2D = mSprite2D.sprite2D;
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		switch (state)
		{
			case State.Hover: SetSprite(hoverSprite2D ?? mNormalSprite2D); break;
			case State.Pressed: SetSprite(pressedSprite2D ?? mNormalSprite2D); break;
			case State.Disabled: SetSprite(disabledSprite2D ?? mNormalSprite2D); break;
			default: SetSprite(mNormalSprite2D); break;
		}
	}

	void SetSprite(Sprite sp)
	{
		if (sp != null && mSprite2D != null) mSprite2D.sprite2D = sp;
	}

	// Sent on a tap (by the Player, or through SendMessage): the button becomes the selected object and runs onClick.
	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		UICamera.selectedObject = gameObject;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}
