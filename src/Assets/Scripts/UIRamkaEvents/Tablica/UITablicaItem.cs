/*
 * One slot on a quest board. Initialize binds a quest and its board. The four Enable methods
 * switch the slot's buttons, labels, glow, exclamation object and layout between new, active,
 * inactive and finished looks. The two button handlers fill and open the board's info or reward
 * window with this item.
 */
using UnityEngine;

public class UITablicaItem : MonoBehaviour
{
	#region INSPECTOR

    bool wasInit=false;
    public UI2DSprite layout;
	public UIButton btnInfo;
    public UIButton btnClaim;
	public UIStars stars;
    public GameObject wykrzyknik;
    public UILabel label1;
    public UILabel label2;
    public GameObject glow;
	public GameObject activeGo;
	
    [SerializeField] TablicaEvents tablicaEvents    =null;
    /// <summary>
    /// Set by Initialize; both click handlers read it, so Initialize must run before the buttons
    /// are used.
    /// </summary>
    [System.NonSerialized][HideInInspector] public QuestInfo questInfo;
    /// <summary>
    /// True only after EnableNewEvent; each other Enable method clears it.
    /// </summary>
    bool isNew;
	public	bool isCompetition=false;

	[HideInInspector] public int idSlot;


    #endregion
    public void Initialize(TablicaEvents tablicaEvents, QuestInfo questInfo)
    {
        wasInit				    = true;
        this.questInfo		    = questInfo;
        this.tablicaEvents      = tablicaEvents;
    }

    void OnEnable()
    {
    }

	void OnDisable()
	{
	}

	/// <summary>
	/// Editor context-menu helper that assigns activeGo from the child named Active.
	/// </summary>
	[ContextMenu("Find Refs")]
	void FindRefs()
	{
		Transform activeTr	= transform.FindChild("Active");
		activeGo			= activeTr.gameObject;
	}

    public void EnableNewEvent()
    {
        btnInfo.gameObject.SetActive(true);
        label1.gameObject.SetActive(true);
        label2.gameObject.SetActive(false);
        btnClaim.gameObject.SetActive(false);
        wykrzyknik.SetActive(false);
        glow.SetActive(true);
        activeGo.SetActive(false);
        isNew = true;
        layout.enabled = true;
    }

    public void EnableBasicActive()
    {
        btnInfo.gameObject.SetActive(true);
        label1.gameObject.SetActive(false);
        label2.gameObject.SetActive(true);
        btnClaim.gameObject.SetActive(false);
        wykrzyknik.SetActive(false);
        glow.SetActive(false);
        activeGo.SetActive(true);
        isNew = false;
        layout.enabled = true;
    }

    /// <summary>
    /// Leaves label1 and label2 as they were, unlike the other Enable methods.
    /// </summary>
    public void EnableBasicInactive()
    {
        btnInfo.gameObject.SetActive(false);
        btnClaim.gameObject.SetActive(false);
        wykrzyknik.SetActive(false);
        glow.SetActive(false);
        activeGo.SetActive(false);
        isNew = false;
        layout.enabled = false;
    }

    public void EnableFinished()
    {
        btnInfo.gameObject.SetActive(false);
        btnClaim.gameObject.SetActive(true);
        wykrzyknik.SetActive(true);
        glow.SetActive(false);
        activeGo.SetActive(false);
        isNew = false;
        layout.enabled = true;
    }

    public void OnClaimReward()
    {
        // Opens the reward window only for a completed quest not yet claimed; otherwise the click
        // does nothing.
        if (!questInfo.isClaimed && questInfo.IsCompleted())
        {
            tablicaEvents.ramkaEventFinish.FillRamka(this);
            tablicaEvents.ramkaEventFinish.OpenWindow();
       }
    }

  


    public void OnShowInfo()
    {
        // The second argument is true when the quest has not started yet.
        tablicaEvents.ramkaEventInfo.FillRamka(this, !questInfo.isStarted);
        tablicaEvents.ramkaEventInfo.OpenWindow();
    }

}
