/*
 * Widgets for single award entries on the check window, one subclass per kind of award. UICheck
 * matches each widget to an award by the widget's type field, then calls Fill and Show, or Hide
 * when no award of that type is present. Fill stores the award, and each subclass writes its value
 * to a label: Diamond and Power show the plain number, IP shows "+N IP", and PP shows "+N%PP", so
 * a value of 5 reads "+5%PP". The Show and Hide overrides only toggle the game object through the
 * base class.
 */
using System;
using UnityEngine;

public abstract class UIBookAward : MonoBehaviour {
    public BookAwardType type;
    [NonSerialized]
    public BookAward bookAward;

    public virtual void Fill(BookAward bookAward) {
        this.bookAward = bookAward;
    }

    public virtual void Show() {
        gameObject.SetActive(true);
    }

    public virtual void Hide() {
        gameObject.SetActive(false);
    }
}

public class UIBookAwardDiamond : UIBookAward {
    public UILabel valueLabel;

    public override void Fill(BookAward bookAward) {
        base.Fill(bookAward);

        valueLabel.text = bookAward.value.ToString();
    }

    public override void Show() {
        base.Show();
    }

    public override void Hide() {
        base.Hide();
    }
}

public class UIBookAwardIP : UIBookAward {
    public UILabel valueLabel;

    public override void Fill(BookAward bookAward) {
        base.Fill(bookAward);

        valueLabel.text = "+" + bookAward.value.ToString() + " IP";

        Debug.Log(valueLabel.text);
    }

    public override void Show() {
        base.Show();
    }

    public override void Hide() {
        base.Hide();
    }
}

public class UIBookAwardPP : UIBookAward {
    public UILabel valueLabel;

    public override void Fill(BookAward bookAward) {
        base.Fill(bookAward);

        valueLabel.text = "+" + bookAward.value.ToString() + "%PP";

        Debug.Log(valueLabel.text);
    }

    public override void Show() {
        base.Show();
    }

    public override void Hide() {
        base.Hide();
    }
}

public class UIBookAwardPower : UIBookAward {
    public UILabel valueLabel;

    public override void Fill(BookAward bookAward) {
        base.Fill(bookAward);

        valueLabel.text = bookAward.value.ToString();
    }

    public override void Show() {
        base.Show();
    }

    public override void Hide() {
        base.Hide();
    }
}
