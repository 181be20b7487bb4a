// Stands in for NGUI's TypewriterEffect: reveals its label's text charsPerSecond at a time, then runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public static TypewriterEffect current;

	public int charsPerSecond = 20;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	[System.NonSerialized] UILabel mLabel;
	[System.NonSerialized] string mFullText = "";
	[System.NonSerialized] int mCurrentOffset;
	[System.NonSerialized] float mBudget;
	[System.NonSerialized] bool mReset = true;
	[System.NonSerialized] bool mActive;

	public bool isActive => mActive;

	void OnEnable() { mReset = true; mActive = true; }

	// Starts over with the label's current text (finishing a run in progress first).
	public void ResetToBeginning()
	{
		Finish();
		mReset = true;
		mActive = true;
		Update();
	}

	// Shows the whole text at once and runs onFinished.
	public void Finish()
	{
		if (!mActive) return;
		mActive = false;
		if (!mReset && mLabel != null)
		{
			mCurrentOffset = mFullText.Length;
			mLabel.text = mFullText;
		}
		NotifyFinished();
	}

	// Each frame reveals charsPerSecond * time passed characters, at least one.
	void Update()
	{
		if (!mActive) return;
		if (mReset)
		{
			mReset = false;
			mCurrentOffset = 0;
			mBudget = 0f;
			mLabel = GetComponent<UILabel>();
			mFullText = mLabel != null ? mLabel.text : "";
		}
		if (mCurrentOffset < mFullText.Length)
		{
			mBudget += RealTime.deltaTime * Mathf.Max(charsPerSecond, 1);
			int n = Mathf.Max(1, (int)mBudget);
			mBudget = Mathf.Max(0f, mBudget - n);
			mCurrentOffset = Mathf.Min(mFullText.Length, mCurrentOffset + n);
		}
		if (mLabel != null) mLabel.text = mFullText.Substring(0, mCurrentOffset);
		if (mCurrentOffset >= mFullText.Length)
		{
			mActive = false;
			NotifyFinished();
		}
	}

	void NotifyFinished()
	{
		current = this;
		try { EventDelegate.Execute(onFinished); }
		finally { current = null; }
	}
}
