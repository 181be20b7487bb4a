/*
 * Runs a tutorial as a chain of named states held in tutorialsMap, each with a validity check and
 * optional Enter, Update and Exit coroutines. Subclasses register states with AddState.
 * StartTutorial or StartFromFirstValid then picks a state and starts Do_Update, which plays that
 * state's steps in order and follows transitionTo names to the next valid state. ChangeState
 * interrupts whatever is running, plays the current state's Exit and switches directly. Initialize
 * runs lazily on the first public call and fills the shared game references.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialState
{
    /// <summary>
    /// Priority for GetFirstValid: among valid states the lowest index wins.
    /// </summary>
    public int index;
    public string name;
    public string transitionTo;
    /// <summary>
    /// Called without a null check by AddState, GetFirstValid and Do_Update, so it must be set;
    /// false skips this state's steps, but its transitionTo is still followed.
    /// </summary>
    public System.Func<bool> IsValid;
    /// <summary>
    /// Each step factory may be null, and Do_Update then skips it; otherwise the returned
    /// enumerator runs as a nested coroutine and is waited for.
    /// </summary>
    public System.Func<IEnumerator> Enter;
    public System.Func<IEnumerator> Update;
    public System.Func<IEnumerator> Exit;

    public TutorialState(int index, 
        string name,  string transitionTo,
        System.Func<bool> IsValid, 
        System.Func<IEnumerator> Enter, 
        System.Func<IEnumerator> Update, 
        System.Func<IEnumerator> Exit)
    {
        this.index = index;
        this.name = name;
        this.transitionTo = transitionTo;
        this.IsValid = IsValid;
        this.Enter = Enter;
        this.Update = Update;
        this.Exit = Exit;
    }
}

public abstract class TutorialBase : MonoBehaviour
{
	#region PROTECTED

    protected GameManager		    gameManager;
	protected GameResources		    gameRes;
	protected PlayerResources	    playerRes;

    protected TutorialState            currTutorialState;
    protected Dictionary<string, TutorialState>  tutorialsMap   =new Dictionary<string, TutorialState>();

	protected bool						wasInit					=false;

	#endregion

	#region STATIC

	public	static int					fontSize_1				=50;
	public	static int					textAlignment			=0;

	#endregion

	#region PUBLIC



    /// <summary>
    /// An unknown name leaves currTutorialState null, and Do_Update waits frame by frame until it
    /// is set. Do_Update is started by name, so StopAllCoroutines in ChangeState ends it.
    /// </summary>
    public virtual void StartTutorial(string tutorialStateName)
    {
        if (!wasInit)
        {
            Initialize();
        }
        currTutorialState = GetTutorialState(tutorialStateName);
        StartCoroutine("Do_Update");
    }

	protected virtual void Initialize()
	{
        
        
        wasInit			= true;
		
		gameManager		= ASingleton<GameManager>.Instance;
		gameRes			= gameManager.gameResources;
		playerRes		= gameRes.playerResources;

        // StartCoroutine fails on an inactive GameObject, and StartTutorial starts one right after
        // Initialize.
        if (gameObject.activeSelf == false)
            gameObject.SetActive(true);
	}

    public TutorialState GetFirstValid()
    {
        if (!wasInit)
        {
            Initialize();
        }

        if (tutorialsMap == null || tutorialsMap.Count <= 0)
            return null;

        TutorialState probeTutState = null;
	
		foreach(var pair in tutorialsMap)
        {
            if (pair.Value.IsValid())
            {

                // The strict comparison keeps the first state met when indexes are equal. Example:
                // valid states with index 3 and 1 give the one with 1.
                if (probeTutState == null || pair.Value.index < probeTutState.index)
                {
                    probeTutState = pair.Value;
                }
            }
        }
        return probeTutState;
    }

    //---------------------------------------
    /// <returns>czy uda³o siê rozpocz¹æ tutorial?</returns>
    public virtual bool StartFromFirstValid()
    {
        if (!wasInit)
        {
            Initialize();
        }

        TutorialState probeTutState = GetFirstValid();
        if (probeTutState == null)
            return false;

        StartTutorial(probeTutState.name);
        return true;
    }
	
	#endregion

	#region DICTIONARY

	/// <summary>
	/// Returns false for a null state, an empty name or a name already present, so the first
	/// registration under a name wins.
	/// </summary>
	protected bool AddState(TutorialState tutorialState)
	{
        if (tutorialState == null)
        {
            Debug.LogError("AddState: tutorialState == null");
            return false;
        }
        
        if (!tutorialState.IsValid())
        {

        }

        if (string.IsNullOrEmpty(tutorialState.name))
        {
            Debug.LogError("tutorialState name == null or empty");
            return false;
        }

        if (tutorialsMap.ContainsKey(tutorialState.name))
        {
            return false;
        }

        tutorialsMap[tutorialState.name] = tutorialState;
	    return true; 
	}
	
	#endregion

	#region OPERATIONS

    public TutorialState GetTutorialState(string tutorialName)
    {
        if (tutorialsMap.ContainsKey(tutorialName))
        {
            return tutorialsMap[tutorialName];
        }
        return null;
    }

    IEnumerator Do_Update()
    {
        while (currTutorialState == null)
        {
            yield return null;
        }

        if (currTutorialState.IsValid())
        {
            if(currTutorialState.Enter != null)
            {
                yield return StartCoroutine(currTutorialState.Enter());
            }
            if (currTutorialState.Update != null)
            {
                yield return StartCoroutine(currTutorialState.Update());
            }
            if (currTutorialState.Exit != null)
            {
                yield return StartCoroutine(currTutorialState.Exit());
            }
        }

        // Skips invalid states along the chain. Example: A→B→C with B invalid and C valid
        // continues with C; reaching an unknown name sets currTutorialState to null and ends the
        // tutorial.
        TutorialState transitionTo = GetTutorialState(currTutorialState.transitionTo);
        while (transitionTo != null)
        {
            if (transitionTo.IsValid())
            {
                break;
            }

            transitionTo = GetTutorialState(transitionTo.transitionTo);
        }
        currTutorialState = transitionTo;
        if (currTutorialState != null)
        {
            StartCoroutine("Do_Update");
        }

        yield return null;
    }

    #endregion

    #region SERVER OPERATIONS

    public void ChangeState(string newStateName)
    {
        // Compares references: asking for the running state does nothing, and so does an unknown
        // name while no state runs.
        if (currTutorialState == GetTutorialState(newStateName))
            return;
        // Stops Do_Update and any Enter, Update or Exit coroutine it waits on, so the old state is
        // cut off wherever it was.
        StopAllCoroutines();
        StartCoroutine("Do_ChangeState", newStateName);
    }

    IEnumerator Do_ChangeState(string newStateName)
    {
        TutorialState newState = GetTutorialState(newStateName);

        if (currTutorialState != null)
        {
            if (currTutorialState.Exit != null)
            {
                // The old state's Exit runs even if its Enter or Update was cut short; if newState
                // is null, the tutorial ends after Exit.
                yield return StartCoroutine(currTutorialState.Exit());
            }
        }
        
        currTutorialState = newState;

        if (currTutorialState != null)
        {
            StartCoroutine("Do_Update");
        }
    }
    #endregion
}
