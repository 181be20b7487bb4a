/*
 * Builds the credits list from inspector entries under a table and scrolls it upward on its own in
 * a loop. Start spawns one entry with a localized title per CreditInfo, remembering the first as
 * topChild and the last as bottomChild. Update keeps adding upward momentum while the user is not
 * dragging. Once the list has scrolled past either end, Update snaps the table back to its start.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CreditInfo
{
    public string title;
    [TextArea]
    public string name;
}

public class UICredits : MonoBehaviour {
    public GameObject creditPrefab;

    public UIScrollView scrollView;

    public UITable table;

    public List<CreditInfo> creditInfos = new List<CreditInfo>();

    public Transform startPos;
    public Transform endPos;

    public Transform bottomChild;
    public Transform topChild;

    public float speed = 0.5f;

    void Start () {
        MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp (SndManager.THEME_TYPE.T_MENU, 2f);

        // With no entries nothing is built, and Update also returns early.
        if (creditInfos.Count <= 0) {
            return;
		}

        for (int i = 0; i < creditInfos.Count; i++)
        {
			CreditInfo credit = creditInfos[i];
            UICredit uiCredit = NGUITools.AddChild(table.gameObject, creditPrefab).GetComponent<UICredit>();
            uiCredit.SetCredit(Localization.Get(credit.title), credit.name);
            uiCredit.gameObject.SetActive(true);
            if (i == 0)
            {
                topChild = uiCredit.transform;
            }
            else if (i == (creditInfos.Count - 1))
            {
               bottomChild = uiCredit.transform;
            }
        }
        // The table is laid out and the scroll view reset at startPos. The table is then nudged
        // 0.25 up, the same spot Update snaps back to.
        table.Reposition();
        table.transform.position = startPos.position;

        scrollView.ResetPosition();

        table.transform.position = startPos.position + (Vector3.up * 0.25f);
    }

    void Update () {
        if (creditInfos.Count <= 0) {
            return;
        }

        if (!scrollView.isDragging) {
            // Momentum grows by a fifth of speed per second until its Y component reaches speed.
            if (scrollView.currentMomentum.y < speed) {
                scrollView.currentMomentum += Vector3.up * speed * Time.deltaTime * 0.2f;
            }

            if (bottomChild.position.y > endPos.position.y)
            {
                table.transform.position = startPos.position + (Vector3.up * 0.25f);
            }
            else if (topChild.position.y < startPos.position.y)
            {
                 table.transform.position = startPos.position + (Vector3.up * 0.25f);
            }
        }
    }

	[ContextMenu("Hide Map")]
	public void ExitCredits ()
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn ();
		GameManager.Instance.LoadLevel ("Menu", true, -1);
        MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence (SndManager.THEME_TYPE.T_MENU, 2f);
	}
}
