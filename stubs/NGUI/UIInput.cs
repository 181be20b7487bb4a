// Stands in for NGUI's UIInput: a text field; its label shows the value, or the default text while the value is empty.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected string mValue = "";
	[SerializeField] protected string mDefaultText = "";
	[System.NonSerialized] bool mInitDone;

	// The label's first text is the default text, as in NGUI.
	void Init()
	{
		if (mInitDone || label == null) return;
		mInitDone = true;
		if (string.IsNullOrEmpty(mDefaultText)) mDefaultText = label.text;
	}

	void Start() { Init(); UpdateLabel(); }

	public string defaultText
	{
		get { Init(); return mDefaultText; }
		set { Init(); mDefaultText = value; UpdateLabel(); }
	}

	// Typing sets the value: the label shows it and onChange runs.
	public string value
	{
		get => mValue;
		set
		{
			Init();
			value = value ?? "";
			if (mValue == value) return;
			mValue = value;
			UpdateLabel();
			Notify(onChange);
		}
	}

	// Enter: runs onSubmit.
	public void Submit() { Notify(onSubmit); }

	void Notify(List<EventDelegate> list)
	{
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = null; }
	}

	public void UpdateLabel()
	{
		Init();
		if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
	}
}
