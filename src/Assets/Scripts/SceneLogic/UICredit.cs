/*
 * One credits entry; sets its title and name labels.
 */
using UnityEngine;

public class UICredit : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel nameLabel;

    public void SetCredit(string title, string name)
    {
        titleLabel.text = title;
        nameLabel.text = name;
    }
}
