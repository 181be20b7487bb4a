/*
 * Gem is a pooled board-cell component. InitRegular, or the Init method for the kind named by
 * TypeSolid, places the gem at grid cell (X, Y), copies its working Type and clears its per-use
 * flags. Clean returns it to a free state and deactivates most kinds. ChangePos and EndKeyFall
 * animate the gem toward a cell, while Select, EnableSaturate and EnableBasic set a scale target
 * that Update eases toward. Visuals and per-kind state such as mud, stone, ash, bomb, lightbulb,
 * puzzle and dark live on the GemRenderer cached in Awake, so most methods need that component
 * present.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Gem : MonoBehaviour 
{
	public enum TYPE
	{
		T_INVALID 		= 0,
		T_HOLE				,
		T_RED					,
		T_BLUE				,
		T_GREEN				,
		T_YELLOW			,
		Y_WHITE				,
		T_COLORFUL		,
		T_MUD					,
		T_CLOCK				,
		T_LUPA				,
		T_DARK				,
		T_ASH					,
		T_STONE				,
		T_UNICOLOR		,
		T_BOMB				,
		T_LIGHTBULB		,
		T_KEY				,
		T_PUZZLE			,
	};
	
	/// <summary>
	/// Filled lazily by the col getter on first read; the setter can replace it with any collider.
	/// </summary>
	private Collider _collider;
	public Collider col
	{
		get
		{
			if( _collider == null )
				_collider = GetComponent<Collider>();
			return _collider;
		}
		set{ _collider = value; }
	}
	
	public Transform	gemAnchor;
	
	/// <summary>
	/// Both selection and destroy marks are cleared by every Init method and by Clean.
	/// </summary>
	public bool isMarkedToDestroy 			= false;
	public bool isSelected 			= false;
	
	private GemRenderer gemRenderer;
	
	/// <summary>
	/// InUse is set true by each Init method and false by Clean. UpdateFall is set true only by
	/// EndMove. Move is the flag LateUpdate checks to advance a ChangePos animation.
	/// </summary>
	public bool InUse;
	public bool UpdateFall;
	public bool Move;
	
	/// <summary>
	/// Filled by ChangePos and EndKeyFall; distance is the straight-line length to the target and
	/// divides coveredDist to get the lerp fraction.
	/// </summary>
	private Vector3 dirMove = Vector3.zero;
	private float distance	= 0;
	
	/// <summary>
	/// Grid column and row; -1 marks a free pooled gem, as Clean sets them.
	/// </summary>
	[HideInInspector]public int X = -1;
	[HideInInspector]public int Y = -1;

	/// <summary>
	/// Fixed kind of this instance. It picks the Init path in InitRegular and the reset branch in
	/// Clean, while Type is the working kind, which can differ (AddMudOnGem sets a covered gem's
	/// Type to T_MUD).
	/// </summary>
	public TYPE TypeSolid;
	
	[HideInInspector]	
	public TYPE	Type;
	/// <summary>
	/// Target for Update's scale easing: 1.1 when selected or saturated, 1 otherwise.
	/// </summary>
	private	Vector3 toScale = new Vector3( 1, 1, 1 );

	/// <summary>
	/// Set to T_COLORFUL by InitColorful and to T_INVALID by the other Init methods;
	/// SetColorfulType changes it afterwards.
	/// </summary>
	[HideInInspector]public TYPE	ColorfulType;
	/// <summary>
	/// PowerType is the gem's own power, OverlayPower a temporary one laid on top, and activePower
	/// whichever of them the renderer is currently showing.
	/// </summary>
	[HideInInspector]public GemRenderer.POWER PowerType = GemRenderer.POWER.NONE;
	[HideInInspector]public GemRenderer.POWER OverlayPower = GemRenderer.POWER.NONE;
	[HideInInspector]public GemRenderer.POWER activePower = GemRenderer.POWER.NONE;
	/// <summary>
	/// True while Update is still easing localScale toward toScale.
	/// </summary>
	private bool scaleUpdate	= false;
	
		
	/// <summary>
	/// Overwritten by GetScoreValue; kinds and levels that switch does not handle leave the
	/// previous value in place.
	/// </summary>
	public int Score = 100;
	
	[HideInInspector]public bool Check = false;
	
	public bool isTeleport = false;

	public bool isSpawner = false;

	/// <summary>
	/// Reset to false by Clean.
	/// </summary>
	[System.NonSerialized]
	public bool canDestroyDark = false;

	/// <summary>
	/// Created on first ShowLupaEffect and kept across Clean, which only deactivates it.
	/// </summary>
	[System.NonSerialized]
	public GameObject lupaEffect;
	/// <summary>
	/// Destroyed immediately by Clean when set.
	/// </summary>
	[System.NonSerialized]
	public GameObject tempGo;

	/// <summary>
	/// -1 is the value restored by every Init method and by Clean.
	/// </summary>
	[System.NonSerialized]
	public float customBlowCnt = -1;

	/// <summary>
	/// Endpoints of the current move; the position is lerped from startPos to destPos.
	/// </summary>
	private Vector3 destPos = Vector3.zero;
	private Vector3 startPos = Vector3.zero;

	/// <summary>
	/// Checks the working Type, so a gem whose Type was switched to T_MUD by AddMudOnGem no longer
	/// counts as basic.
	/// </summary>
	public bool IsBasic()
	{
		return Type == TYPE.T_RED 
			|| Type == TYPE.T_GREEN 
			|| Type == TYPE.T_BLUE 
			|| Type == TYPE.Y_WHITE
			|| Type == TYPE.T_YELLOW;
	}
	
	public static bool IsBasic( TYPE gemType )
	{
		return gemType == TYPE.T_RED 
			|| gemType == TYPE.T_GREEN 
			|| gemType == TYPE.T_BLUE 
			|| gemType == TYPE.Y_WHITE
			|| gemType == TYPE.T_YELLOW;
	}
	
	/// <summary>
	/// IsSelectable, CanHavePower and IsDestroyable accept the same set: the five basic kinds plus
	/// clock, lupa, unicolor and colorful.
	/// </summary>
	public bool IsSelectable()
	{
		return IsBasic() || Type == TYPE.T_CLOCK || Type == TYPE.T_LUPA || Type == TYPE.T_UNICOLOR || Type == TYPE.T_COLORFUL;
	}
	public bool CanHavePower()
	{
		return IsBasic() || Type == TYPE.T_LUPA || Type == TYPE.T_CLOCK || Type == TYPE.T_COLORFUL || Type == TYPE.T_UNICOLOR;
	}
	
    /// <summary>
    /// Widens the destroyable set with bomb and key; mud, stone, ash, dark, hole, lightbulb, puzzle
    /// and invalid are not movable.
    /// </summary>
    public bool IsMoveAble()
	{
        return (
            IsBasic() || 
            Type == TYPE.T_LUPA || 
            Type == TYPE.T_CLOCK || 
            Type == TYPE.T_COLORFUL || 
            Type == TYPE.T_BOMB || 
            Type == TYPE.T_UNICOLOR || 
            Type == TYPE.T_KEY
        );
	}
	
	/// <summary>
	/// Only the five basic kinds are shuffled, so powered or special gems keep their cells.
	/// </summary>
	public bool CanBeShuffled()
	{
		return IsBasic();
	}
	
	public bool IsDestroyable()
	{
		return IsBasic() || Type == TYPE.T_CLOCK || Type == TYPE.T_LUPA || Type == TYPE.T_COLORFUL || Type == TYPE.T_UNICOLOR;
	}
	
	public static bool IsDestroyable( TYPE gemType)
	{
		return IsBasic( gemType ) || gemType == TYPE.T_CLOCK || gemType == TYPE.T_LUPA || gemType == TYPE.T_COLORFUL || gemType == TYPE.T_UNICOLOR;
	}
	
// Specials
	public GemRenderer.Mud mud		
	{
		// These accessors read through gemRenderer, so they throw NullReferenceException if it was
		// never assigned. The null checks in the Get*Level methods test the returned sub-object,
		// not gemRenderer.
		get
		{
			return gemRenderer.mud;
		}
	}

	public GemRenderer.Stone stone
	{
		get
		{
			return gemRenderer.stone;
		}
	}

	public GemRenderer.Ash ash
	{
		get
		{
			return gemRenderer.ash;
		}
	}

	public GemRenderer.DarkGem dark
	{
		get
		{
			return gemRenderer.dark;
		}
	}
	
	public GemRenderer.Bomb bomb
	{
		get
		{
			return gemRenderer.bomb;
		}
	}
	
	public GemRenderer.LightBulb lightBulb
	{
		get
		{
			return gemRenderer.lightBulb;
		}
	}
	
	public GemRenderer.Puzzle puzzle		
	{
		get
		{
			return gemRenderer.puzzle;
		}
	}

	/// <summary>
	/// Distance travelled so far in the current move, reset to 0 by ChangePos, EndKeyFall and
	/// Clean.
	/// </summary>
	private float coveredDist;

	/// <summary>
	/// Reset to false by Clean.
	/// </summary>
	[System.NonSerialized]
	public bool isDestroyedBySpecial = false;
	
	/// <summary>
	/// Caches the renderer early so the accessors work even before any Init method runs.
	/// </summary>
	void Awake()
	{
		if( gemRenderer == null )
		{
			gemRenderer = GetComponent<GemRenderer>();
		}
	}
	// Use this for initialization
	void Start () 
	{
	}
	
	/// <summary>
	/// Writes Score from the working Type and returns it. A red gem with HOR_VER power scores 300.
	/// A colorful gem scores 600 and a bomb 200. Mud scores 150, 100 or 50 at levels 0, 1 and 2,
	/// and ash scores 50 at levels 0 to 2. Types missing from the switch, such as T_PUZZLE, keep
	/// whatever Score already held.
	/// </summary>
	public int GetScoreValue()
	{
		switch (Type)
		{
		case TYPE.T_INVALID:
			Score = 0;
			break;
		case TYPE.T_HOLE:
			Score = 0;
			break;
		case TYPE.T_DARK:
			Score = 0;
			break;
		case TYPE.T_CLOCK:
			Score = 0;
			break;
		case TYPE.T_LUPA:
			Score = 0;
			break;
		case TYPE.T_BOMB:
			Score = 200;
			break;
		case TYPE.T_UNICOLOR:
			Score = 100;
			break;		
		case TYPE.T_LIGHTBULB:
			Score = 0;
			break;		
		case TYPE.T_KEY:
			Score = 0;
			break;
		case TYPE.T_RED:
		case TYPE.T_BLUE:
		case TYPE.T_GREEN: 
		case TYPE.T_YELLOW:
		case TYPE.Y_WHITE:
			Score = 100;
			// A basic gem with POWER.NONE, or any power not listed, stays at 100.
			switch (PowerType)
			{
				case GemRenderer.POWER.HORIZONTAL:
					Score = 150;
					break;
				case GemRenderer.POWER.VERTICAL:
					Score = 150;
					break;
				case GemRenderer.POWER.HOR_VER:
					Score = 300;
					break;
			}
			break;
		case TYPE.T_COLORFUL:
			Score = 600;
			break;
		case TYPE.T_MUD:
			// GetMudLevel returns -1 when there is no mud part, so no branch matches and Score
			// keeps its previous value; the same holds for stone and ash at -1 or at level 3 and
			// above.
			if (GetMudLevel() == 0) Score = 150;
			else if (GetMudLevel() == 1) Score = 100;
			else if (GetMudLevel() == 2) Score = 50;
			break;
		case TYPE.T_STONE:
			if (GetStoneLevel() == 0) Score = 0;
			else if (GetStoneLevel() == 1) Score = 0;
			else if (GetStoneLevel() == 2) Score = 0;
			break;
		case TYPE.T_ASH:
			if (GetAshLevel() == 0) Score = 50;
			else if (GetAshLevel() == 1) Score = 50;
			else if (GetAshLevel() == 2) Score = 50;
			break;
		}
		return Score;
	}	

	/// <summary>
	/// Each special TypeSolid is handed to its own Init method, which returns straight away. Only
	/// the remaining kinds run the shared setup below, for example basic colors, clock and lupa.
	/// </summary>
	public void InitRegular(int x, int y, bool fromTop = false)
	{
		if (TypeSolid == TYPE.T_COLORFUL)
		{
			InitColorful( x, y, fromTop );
			return;
		}
		if (TypeSolid == TYPE.T_MUD)
		{
			InitMud( x, y, fromTop );
			return;
		}
		if (TypeSolid == TYPE.T_STONE)
		{
			InitStone( x, y, fromTop );
			return;
		}
		if (TypeSolid == TYPE.T_DARK)
		{
			InitDark( x, y, fromTop );
			return;
		}
		if (TypeSolid == TYPE.T_ASH)
		{
			InitAsh( x, y, fromTop );
			return;
		}
		if (TypeSolid == TYPE.T_UNICOLOR)
		{
			InitUnicolor( x, y, fromTop );
			return;
		}
		if (TypeSolid == TYPE.T_BOMB)
		{
			InitBomb( x, y, fromTop );
			return;
		}
		if( TypeSolid == TYPE.T_LIGHTBULB )
		{
			InitLightBulb( x, y, fromTop );
			return;
		}
		if( TypeSolid == TYPE.T_KEY )
		{
			InitKey( x, y, fromTop );
			return;
		}
		if (TypeSolid == TYPE.T_PUZZLE)
		{
			InitPuzzle( x, y, fromTop, ASingleton<GameManager>.Instance.currentGameplay.GetTask_Puzzles() );
			return;
		}
		
		// The steps below mirror the kind-specific Init methods, and each must leave the gem in
		// the same fresh state that Clean expects to undo.
		customBlowCnt = -1;
		
		X = x;
		Y = y;
		Move = false;
		enabled = true;
		UpdateFall = false;
		InUse = true;
		// The second argument makes the background switch instant instead of animated.
		SetBackground( false, true );
		
		// X and Y are joined with no separator, so cell (3,4) is named Gem_34.
		name = "Gem_" + X + Y;
		
		// The anchor child is looked up once and cached. Its rotation is zeroed so a pooled gem
		// does not keep a tilt from earlier use.
		if( gemAnchor == null )
			gemAnchor = transform.FindChild( "GemAnchor" );
			
		if( gemAnchor != null )
		{
			gemAnchor.localRotation = Quaternion.Euler( 0, 0 ,0);
		}
		
		transform.localScale = new Vector3( 1, 1, 1 );
		// Columns go right and rows go down from FIELD_ANCHOR; X=2, Y=3 gives FIELD_ANCHOR + (2W,
		// -3W, 0) with W = WIDTH_CELL. With fromTop the gem starts one cell higher, at -2W.
		transform.position = GameLogic.FIELD_ANCHOR + new Vector3( X * GameLogic.WIDTH_CELL, -Y * GameLogic.WIDTH_CELL, 0 );
		if( fromTop ) transform.position += new Vector3( 0, GameLogic.WIDTH_CELL, 0 );
		
		Type = TypeSolid;
		
		// Unlike the kind-specific Init methods, this fetches the renderer again even when it is
		// already cached.
		gemRenderer = GetComponent<GemRenderer>();
		ColorfulType = TYPE.T_INVALID;
		isMarkedToDestroy = false;
		isSelected = false;
		OverlayPower = GemRenderer.POWER.NONE;
		// PowerType is not cleared here, so a power assigned before InitRegular survives and is
		// pushed to the renderer; Clean is what sets it to NONE.
		activePower = PowerType;
		EnablePower( PowerType );
	}
		
	/// <summary>
	/// Moves only the coordinates and transform; flags, Type and name are left as they are.
	/// </summary>
	public void SetPosition( int x, int y, bool fromTop  )
	{
		X = x;
		Y = y;
		
		transform.position = GameLogic.FIELD_ANCHOR + new Vector3( X * GameLogic.WIDTH_CELL, -Y * GameLogic.WIDTH_CELL, 0 );
		if( fromTop ) transform.position += new Vector3( 0, GameLogic.WIDTH_CELL, 0 );
	}

	/// <summary>
	/// Marks ColorfulType as T_COLORFUL, the same value that Clean and RemovePower restore for this
	/// kind.
	/// </summary>
	public void InitColorful(int x, int y, bool fromTop)
	{
		customBlowCnt = -1;
		
		X = x;
		Y = y;
		Move = false;
		enabled = true;
		UpdateFall = false;
		InUse = true;
		
		name = "GemColorful_" + X + Y;
		
		transform.localScale = new Vector3(1, 1, 1);
		transform.position = GameLogic.FIELD_ANCHOR + new Vector3(X * GameLogic.WIDTH_CELL, -Y * GameLogic.WIDTH_CELL, 0);
		if (fromTop) transform.position += new Vector3(0, GameLogic.WIDTH_CELL, 0);
		
		Type = TypeSolid;
		if (gemRenderer == null ) gemRenderer = GetComponent<GemRenderer>();
		ColorfulType = TYPE.T_COLORFUL;
		isMarkedToDestroy = false;
		isSelected = false;
		SetBackground( false, true );

		OverlayPower = GemRenderer.POWER.NONE;
		activePower = PowerType;
		EnablePower( PowerType );
	}
	
	/// <summary>
	/// Mud starts at level 2 here, while Clean resets a mud gem to level 3.
	/// </summary>
	public void InitMud(int x, int y, bool fromTop)
	{
		customBlowCnt = -1;
		
		X = x;
		Y = y;
		Move = false;
		enabled = true;
		UpdateFall = false;
		InUse = true;
		
		name = "GemMud_" + X + Y;

		transform.localScale = new Vector3(1, 1, 1);
		transform.position = GameLogic.FIELD_ANCHOR + new Vector3(X * GameLogic.WIDTH_CELL, -Y * GameLogic.WIDTH_CELL, 0);
		if (fromTop) transform.position += new Vector3(0, GameLogic.WIDTH_CELL, 0);
		
		Type = TYPE.T_MUD;
		if (gemRenderer == null ) gemRenderer = GetComponent<GemRenderer>();
		ColorfulType = TYPE.T_INVALID;
		isMarkedToDestroy = false;
		isSelected = false;
		SetMudLevel( 2 );

		OverlayPower = GemRenderer.POWER.NONE;
		activePower = PowerType;
		EnablePower( PowerType );
	}

	/// <summary>
	/// Stone starts at level 0, the same level Clean restores.
	/// </summary>
	public void InitStone(int x, int y, bool fromTop)
	{
		customBlowCnt = -1;
		
		X = x;
		Y = y;
		Move = false;
		enabled = true;
		UpdateFall = false;
		InUse = true;
		
		name = "GemStone_" + X + Y;
		
		transform.localScale = new Vector3(1, 1, 1);
		transform.position = GameLogic.FIELD_ANCHOR + new Vector3(X * GameLogic.WIDTH_CELL, -Y * GameLogic.WIDTH_CELL, 0);
		if (fromTop) transform.position += new Vector3(0, GameLogic.WIDTH_CELL, 0);
		
		Type = TYPE.T_STONE;
		if (gemRenderer == null ) gemRenderer = GetComponent<GemRenderer>();
		ColorfulType = TYPE.T_INVALID;
		isMarkedToDestroy = false;
		isSelected = false;
		SetStoneLevel( 0 );

		OverlayPower = GemRenderer.POWER.NONE;
		activePower = PowerType;
		EnablePower( PowerType );
	}

	/// <summary>
	/// Picks a puzzle side that avoids the sides the current tasks check where possible, and clears
	/// the hit flag for the new use.
	/// </summary>
	public void InitPuzzle(int x, int y, bool fromTop, List<Task_Puzzle> puzzlesTask)
	{
		customBlowCnt = -1;
		
		X = x;
		Y = y;
		Move = false;
		enabled = true;
		UpdateFall = false;
		InUse = true;
		
		name = "GemStone_" + X + Y;
		
		transform.localScale = new Vector3(1, 1, 1);
		transform.position = GameLogic.FIELD_ANCHOR + new Vector3(X * GameLogic.WIDTH_CELL, -Y * GameLogic.WIDTH_CELL, 0);
		if (fromTop) transform.position += new Vector3(0, GameLogic.WIDTH_CELL, 0);
		
		Type = TYPE.T_PUZZLE;
		if (gemRenderer == null ) gemRenderer = GetComponent<GemRenderer>();
		ColorfulType = TYPE.T_INVALID;
		isMarkedToDestroy = false;
		isSelected = false;
		
		InitPuzzleSide( puzzlesTask );
		
		puzzle.wasHit = false;

		OverlayPower = GemRenderer.POWER.NONE;
		activePower = PowerType;
		EnablePower( PowerType );
	}
		
	/// <summary>
	/// Lightbulb starts at level 0 with wasHit cleared, which is also what Clean restores.
	/// </summary>
	public void InitLightBulb( int x, int y, bool fromTop )
	{
		customBlowCnt = -1;
		
		X = x;
		Y = y;
		Move = false;
		enabled = true;
		UpdateFall = false;
		InUse = true;
		
		name = "GemLightBulb_" + X + Y;
		
		transform.localScale = new Vector3(1, 1, 1);
		transform.position = GameLogic.FIELD_ANCHOR + new Vector3(X * GameLogic.WIDTH_CELL, -Y * GameLogic.WIDTH_CELL, 0);
		if (fromTop) transform.position += new Vector3(0, GameLogic.WIDTH_CELL, 0);
		
		Type = TYPE.T_LIGHTBULB;
		if (gemRenderer == null ) gemRenderer = GetComponent<GemRenderer>();
		ColorfulType = TYPE.T_INVALID;
		isMarkedToDestroy = false;
		isSelected = false;
		
		SetLightBulbLevel( 0 );
		lightBulb.wasHit = false;

		OverlayPower = GemRenderer.POWER.NONE;
		activePower = PowerType;
		EnablePower( PowerType );		
	}
	
	/// <summary>
	/// Unicolor has no per-kind state beyond the shared setup.
	/// </summary>
	public void InitUnicolor(int x, int y, bool fromTop)
	{
		customBlowCnt = -1;
		
		X = x;
		Y = y;
		Move = false;
		enabled = true;
		UpdateFall = false;
		InUse = true;
		
		name = "GemUnicolor_" + X + Y;
		
		transform.localScale = new Vector3(1, 1, 1);
		transform.position = GameLogic.FIELD_ANCHOR + new Vector3(X * GameLogic.WIDTH_CELL, -Y * GameLogic.WIDTH_CELL, 0);
		if (fromTop) transform.position += new Vector3(0, GameLogic.WIDTH_CELL, 0);
		
		Type = TYPE.T_UNICOLOR;
		if (gemRenderer == null ) gemRenderer = GetComponent<GemRenderer>();
		ColorfulType = TYPE.T_INVALID;
		isMarkedToDestroy = false;
		isSelected = false;

		OverlayPower = GemRenderer.POWER.NONE;
		activePower = PowerType;
		EnablePower( PowerType );
	}

	/// <summary>
	/// Ash starts at level 3, the same level Clean restores.
	/// </summary>
	public void InitAsh(int x, int y, bool fromTop)
	{
		customBlowCnt = -1;
		
		X = x;
		Y = y;
		Move = false;
		enabled = true;
		UpdateFall = false;
		InUse = true;
		
		name = "GemAsh_" + X + Y;
		
		transform.localScale = new Vector3(1, 1, 1);
		transform.position = GameLogic.FIELD_ANCHOR + new Vector3(X * GameLogic.WIDTH_CELL, -Y * GameLogic.WIDTH_CELL, 0);
		if (fromTop) transform.position += new Vector3(0, GameLogic.WIDTH_CELL, 0);
		
		Type = TYPE.T_ASH;
		if (gemRenderer == null ) gemRenderer = GetComponent<GemRenderer>();
		ColorfulType = TYPE.T_INVALID;
		isMarkedToDestroy = false;
		isSelected = false;
		SetAshLevel( 3 );

		OverlayPower = GemRenderer.POWER.NONE;
		activePower = PowerType;
		EnablePower( PowerType );
	}
	
	/// <summary>
	/// Bomb starts at level 3, the same level Clean restores.
	/// </summary>
	public void InitBomb(int x, int y, bool fromTop)
	{
		customBlowCnt = -1;
		
		X = x;
		Y = y;
		Move = false;
		enabled = true;
		UpdateFall = false;
		InUse = true;
		
		name = "GemBomb_" + X + Y;
		
		transform.localScale = new Vector3(1, 1, 1);
		transform.position = GameLogic.FIELD_ANCHOR + new Vector3(X * GameLogic.WIDTH_CELL, -Y * GameLogic.WIDTH_CELL, 0);
		if (fromTop) transform.position += new Vector3(0, GameLogic.WIDTH_CELL, 0);
		
		Type = TYPE.T_BOMB;
		if (gemRenderer == null ) gemRenderer = GetComponent<GemRenderer>();
		ColorfulType = TYPE.T_INVALID;
		isMarkedToDestroy = false;
		isSelected = false;
		SetBombLevel( 3 );

		OverlayPower = GemRenderer.POWER.NONE;
		activePower = PowerType;
		EnablePower( PowerType );
	}

	public void InitDark(int x, int y, bool fromTop)
	{
		customBlowCnt = -1;
		
		X = x;
		Y = y;
		Move = false;
		enabled = true;
		UpdateFall = false;
		InUse = true;
		
		name = "GemDark_" + X + Y;

		transform.localScale = new Vector3(1, 1, 1);
		transform.position = GameLogic.FIELD_ANCHOR + new Vector3(X * GameLogic.WIDTH_CELL, -Y * GameLogic.WIDTH_CELL, 0);
		if (fromTop) transform.position += new Vector3(0, GameLogic.WIDTH_CELL, 0);
		
		Type = TYPE.T_DARK;
		if (gemRenderer == null ) gemRenderer = GetComponent<GemRenderer>();
		ColorfulType = TYPE.T_INVALID;
		isMarkedToDestroy = false;
		isSelected = false;
		// Rewinds and disables the dark fade tween so the cover stays fully visible until
		// RemoveDark plays it forward again.
		dark.tweenAlpha.tweenFactor = 0f;
		dark.tweenAlpha.ResetToBeginning();
		dark.tweenAlpha.enabled = false;
		// Color is a struct, so the copy must be changed and assigned back for the alpha of 1 to
		// take effect.
		Color col = dark.SP_dark.color;
		col.a = 1.0f;
		dark.SP_dark.color = col;

		OverlayPower = GemRenderer.POWER.NONE;
		activePower = PowerType;
	}
		
	/// <summary>
	/// Key has no per-kind state beyond the shared setup.
	/// </summary>
	public void InitKey(int x, int y, bool fromTop)
	{
		customBlowCnt = -1;
		
		X = x;
		Y = y;
		Move = false;
		enabled = true;
		UpdateFall = false;
		InUse = true;
		
		name = "GemKey_" + X + Y;
		
		transform.localScale = new Vector3(1, 1, 1);
		transform.position = GameLogic.FIELD_ANCHOR + new Vector3(X * GameLogic.WIDTH_CELL, -Y * GameLogic.WIDTH_CELL, 0);
		if (fromTop) transform.position += new Vector3(0, GameLogic.WIDTH_CELL, 0);
		
		Type = TYPE.T_KEY;
		if (gemRenderer == null ) gemRenderer = GetComponent<GemRenderer>();
		ColorfulType = TYPE.T_INVALID;
		isMarkedToDestroy = false;
		isSelected = false;
		
		
		OverlayPower = GemRenderer.POWER.NONE;
		activePower = PowerType;
		EnablePower( PowerType );
	}

	/// <summary>
	/// Hole cells get coordinates and a Type but never fall in from the top.
	/// </summary>
	public void InitHole(int x, int y)
	{
		customBlowCnt = -1;
		
		X = x;
		Y = y;
		Move = false;
		enabled = true;
		UpdateFall = false;
		InUse = true;
		
		name = "GemHole_" + X + Y;
		
		transform.localScale = new Vector3(1, 1, 1);
		transform.position = GameLogic.FIELD_ANCHOR + new Vector3(X * GameLogic.WIDTH_CELL, -Y * GameLogic.WIDTH_CELL, 0);
		
		Type = TYPE.T_HOLE;
		// The hole's GameObject is deactivated at once, so it takes part in neither rendering nor
		// Update.
		gameObject.SetActive(false);
		gemRenderer = GetComponent<GemRenderer>();
		ColorfulType = TYPE.T_INVALID;
		isMarkedToDestroy = false;
		isSelected = false;
		activePower = PowerType;
	}
				
	/// <summary>
	/// Starts a straight move to cell (x, y) from the current position; LateUpdate advances it each
	/// frame while Move is true.
	/// </summary>
	public void ChangePos(int x, int y)
	{
		X = x;
		Y = y;
		Move = true;
		
		Vector3 destPos = GameLogic.FIELD_ANCHOR + new Vector3(X * GameLogic.WIDTH_CELL, -Y * GameLogic.WIDTH_CELL, 0);
		// z is zeroed so only screen-plane distance sets the move length.
		dirMove = destPos - transform.position;
		dirMove.z = 0;
		distance = dirMove.magnitude;
		dirMove.Normalize();
		coveredDist = 0;
		
		name = "Gem_" + X + Y;
		
		this.destPos = destPos;
		this.startPos = transform.position;
	}
	
	/// <summary>
	/// Snaps exactly onto the cell centre, which CheckCorrectness compares against with
	/// float.Epsilon.
	/// </summary>
	public void EndMove()
	{
		Move = false;
		UpdateFall = true;
		
		transform.position = GameLogic.FIELD_ANCHOR + new Vector3(X * GameLogic.WIDTH_CELL, -Y * GameLogic.WIDTH_CELL, 0);
	}
	
	/// <summary>
	/// Sets up the same move as ChangePos but runs it in a coroutine, and the gem is handed to
	/// GemsManager.CleanGem when it arrives.
	/// </summary>
	public void EndKeyFall(int x, int y)
	{
		X = x;
		Y = y;		
		
		Vector3 destPos = GameLogic.FIELD_ANCHOR + new Vector3(X * GameLogic.WIDTH_CELL, -Y * GameLogic.WIDTH_CELL, 0);
		dirMove = destPos - transform.position;
		dirMove.z = 0;
		distance = dirMove.magnitude;
		dirMove.Normalize();
		coveredDist = 0;
		
		name = "Gem_" + X + Y;
		
		this.destPos = destPos;
		this.startPos = transform.position;
		
		// Stopping by name first keeps only one Do_EndKeyFall running, and the restart uses the
		// new start and end points.
		StopCoroutine( "Do_EndKeyFall" );
		StartCoroutine( "Do_EndKeyFall" );
	}
	
	IEnumerator Do_EndKeyFall()
	{
		while (true)
		{
			// With distance 1.0 and 0.25 covered per frame, lerp runs 0.25, 0.5, 0.75, 1.0 and the
			// fourth frame snaps to destPos. A zero distance yields an infinite lerp on the first
			// frame, provided CELL_SPEED is positive.
			coveredDist += Time.deltaTime * Declarations.CELL_SPEED;
			float lerp = (coveredDist / distance);
			transform.position = Vector3.Lerp( startPos, destPos, lerp );
			
			if (lerp >= 1)
			{
				transform.position = destPos;
				break;
			}				
			yield return null;
		}
		
		MonoBehaviourSingleton<GemsManager>.Instance.CleanGem( this );
	}
	
	public void Colorized( Color color )
	{
		gemRenderer.Colorized( color );
	}
	
	
	public void SetColor( Color newColor )
	{
		gemRenderer.SetColor( newColor );
	}

	/// <summary>
	/// Switches the renderer state and the scale target together; Update then eases toward 1.1 or 1
	/// over several frames.
	/// </summary>
	public void Select( bool enable )
	{
		if( enable == true )
		{
			gemRenderer.EnableSelected();
			toScale = new Vector3( 1.1f, 1.1f, 1.1f );
			isSelected = true;
		}
		else
		{
			gemRenderer.EnableBasic();
			toScale = new Vector3( 1, 1, 1 );
			isSelected = false;
		}
		scaleUpdate = true;
	}

	public void EnableSaturate()
	{
			gemRenderer.EnableSaturate();
			toScale = new Vector3( 1.1f, 1.1f, 1.1f );
			scaleUpdate = true;
	}
	
	public void EnableBasic()
	{
			gemRenderer.EnableBasic();
			toScale = new Vector3( 1, 1, 1 );
			scaleUpdate = true;
	}
	
	/// <summary>
	/// The effect is copied from the GemsManager template once and reused for later calls.
	/// </summary>
	public void ShowLupaEffect()
	{
		if( lupaEffect == null )
		{
			
			lupaEffect = GameObject.Instantiate( MonoBehaviourSingleton<GemsManager>.Instance.lupaEffect ) as GameObject;
			lupaEffect.SetActive( false );
		}
		
		// Re-parented on every call so the effect follows whichever gem shows it.
		lupaEffect.transform.parent = transform;
		lupaEffect.transform.localPosition = new Vector3( 0, 0.25f, 0 );
		
		
		// The orbit coroutine starts only when the effect turns on, so repeated calls do not stack
		// coroutines.
		if( lupaEffect.activeSelf == false )
		{
			lupaEffect.SetActive( true );
			StartCoroutine( "Do_LupaEffect" );
		}
	}
	
	public void HideLupaEffect()
	{
		if( lupaEffect != null )
			lupaEffect.SetActive( false );
	}
	
	/// <summary>
	/// Moves the effect on a circle of radius 0.2 around the gem's local origin, one turn per 2π
	/// seconds, and ends once the effect is deactivated.
	/// </summary>
	IEnumerator Do_LupaEffect()
	{
		Transform t = null;
		if( lupaEffect != null && lupaEffect.activeSelf )
			t = lupaEffect.transform;
		else
			yield break;
		
		while( lupaEffect.activeSelf )
		{
			float cnt = Time.time;			
			// This overwrites the 0.25 upward offset set in ShowLupaEffect from the first frame.
			t.localPosition = Vector3.zero + new Vector3( Mathf.Cos( Time.time * 1 ) * 0.2f, Mathf.Sin( Time.time * 1 ) * 0.2f, 0 );
			yield return null;
		}
	}


	/// <summary>
	/// Returns the gem to the pool: coordinates -1, Type T_INVALID, flags and powers cleared, and
	/// per-kind parts reset to their starting levels.
	/// </summary>
	public void Clean()
	{
		name = "Gem_Free";
		if( tempGo != null ) GameObject.DestroyImmediate( tempGo );
		canDestroyDark = false;
		if( lupaEffect ) lupaEffect.SetActive( false );
		isDestroyedBySpecial = false;
		customBlowCnt = -1;
		
		X = -1;
		Y = -1;
		InUse = false;
		Move = false;
		scaleUpdate = false;
		// Select(false) sets scaleUpdate again, but enabled is false right after, so Update does
		// not run and the next Init sets the scale to 1 directly.
		Select( false );
		Type = TYPE.T_INVALID;
		enabled = false;
		distance = 0;
		coveredDist = 0;
		ColorfulType = TYPE.T_INVALID;
		isMarkedToDestroy = false;
		isSelected = false;
		
		// Per-kind resets are chosen by TypeSolid, because Type has already been set to T_INVALID
		// above.
		if (TypeSolid == TYPE.T_MUD)
		{
			SetMudLevel( 3 );
		}
		else if (TypeSolid == TYPE.T_STONE)
		{
			SetStoneLevel( 0 );
		}
		else if (TypeSolid == TYPE.T_ASH)
		{
			SetAshLevel( 3 );
		}
		else if (TypeSolid == TYPE.T_BOMB)
		{
			SetBombLevel( 3 );
		}
		else if (TypeSolid == TYPE.T_LIGHTBULB)
		{
			gemRenderer.AnimFallDownEffect.Play( "Anim_Lightbulb_Reset" );
			gemRenderer.SprBackLight.sortingOrder = 11;
			gemRenderer.SprBackLight.sortingLayerName = "SL_Gems";
			
			// Takes the last element of lights; an empty array would throw
			// IndexOutOfRangeException here.
			SpriteRenderer backLight = lightBulb.lights[ lightBulb.lights.Length - 1 ].GetComponent<SpriteRenderer>();
			backLight.sortingOrder = 4;
			backLight.sortingLayerName = "SL_Gems";
			
			lightBulb.wasHit = false;
			SetLightBulbLevel( 0 );
		}
		else if (TypeSolid == TYPE.T_PUZZLE)
		{
			puzzle.wasHit = false;
		}
		else if (TypeSolid == TYPE.T_COLORFUL)
		{
			gemRenderer.AnimFallDownEffect.Play( "Anim_Colorful_Reset" );
			gemRenderer.SprBackLight.sortingOrder = 10;

			SetColorfulType( TYPE.T_COLORFUL );
		}
		else if( TypeSolid == TYPE.T_DARK )
		{		
			dark.coveredByDark = null;
		}
		
		// EnablePower(NONE) also refreshes the renderer, so no power icon remains on the pooled
		// gem.
		PowerType = GemRenderer.POWER.NONE;
		OverlayPower = GemRenderer.POWER.NONE;
		activePower = PowerType;
		EnablePower( GemRenderer.POWER.NONE );

		// Colorful and lightbulb gems stay active after Clean; every other kind is deactivated.
		if (TypeSolid != TYPE.T_COLORFUL && TypeSolid != TYPE.T_LIGHTBULB )
		{
			gameObject.SetActive( false );
		}
	}
	
	/// <summary>
	/// Runs the ChangePos move. Vector3.Lerp clamps its fraction, so overshooting frames still land
	/// on destPos before the final snap.
	/// </summary>
	void LateUpdate()
	{
		if( Move )
		{
			coveredDist += Time.deltaTime * Declarations.CELL_SPEED;
			float lerp = (coveredDist / distance);
			transform.position = Vector3.Lerp( startPos, destPos, lerp );
			
			if (lerp >= 1)
			{
				Move = false;
				transform.position = destPos;
			}
				
		}
	}
	
	/// <summary>
	/// Exponential easing with factor deltaTime*10. At 60 fps each frame closes about a sixth of
	/// the gap, and the scale snaps once x is within 0.01 of the target.
	/// </summary>
	void Update()
	{
		if (scaleUpdate)
		{
			transform.localScale = Vector3.Lerp( transform.localScale, toScale, Time.deltaTime * 10 );
			if (Mathf.Abs( transform.localScale.x - toScale.x ) <= 0.01f)
			{
				transform.localScale = toScale;
				scaleUpdate = false;
			}
		}
	}
		
	public override string ToString()
	{
		return name + "   " + X + " " + Y + "   " + Type ;
	}
	
	/// <summary>
	/// True only when the stored cell matches (x, y) and the transform sits exactly on that cell's
	/// centre, so a gem still moving fails.
	/// </summary>
	public bool CheckCorrectness(int x, int y)
	{	
		if (X != x || Y != y) return false;
		Vector3 toCheck = GameLogic.FIELD_ANCHOR + new Vector3(x * GameLogic.WIDTH_CELL, -y * GameLogic.WIDTH_CELL, 0);
		Vector3 cur = transform.position;
		if (Vector3.Distance(toCheck, cur) > float.Epsilon) return false;
		return true;
	}
	
	public void Blink()
	{
		gemRenderer.Blink();
	}
	
	public void PlayFallDownEffect( int type = 0 )
	{
		MonoBehaviourSingleton< SndManager >.Instance.PlayGemFalling();
		gemRenderer.PlayFallDownEffect( type );
	}
	
	public void PlayDestroyColorful()
	{
		MonoBehaviourSingleton< SndManager >.Instance.PlayOwlBlow();
		gemRenderer.PlayDestroyColorful();
	}
	
	public void PlayDestroyLightbulb()
	{
		gemRenderer.PlayDestroyLightbulb();
	}
	
	/// <summary>
	/// Polls animator layer 0 each frame until Anim_Lightbulb_Finish has fully played with no
	/// transition in progress, then cleans the gem.
	/// </summary>
	IEnumerator Do_DestroyLightbulb()
	{
		AnimatorStateInfo animInfo = gemRenderer.AnimFallDownEffect.GetCurrentAnimatorStateInfo( 0 );
		int animID = Animator.StringToHash( "Anim_Lightbulb_Finish" );
		while (true)
		{
			animInfo = gemRenderer.AnimFallDownEffect.GetCurrentAnimatorStateInfo( 0 );
			// normalizedTime reaches 1 when the first loop of the state ends; checking the
			// transition keeps a blend into the state from passing early.
			if (animInfo.shortNameHash == animID && !gemRenderer.AnimFallDownEffect.IsInTransition( 0 ) && animInfo.normalizedTime >= 1.0f )
			{				
				break;
			}

			yield return null;
		}
		
		Clean();
	}
	
// Rays
	public void EnablePower( GemRenderer.POWER newPowerType )
	{
		// Sets the gem's own power, replacing any overlay that was showing.
		PowerType = newPowerType;
		activePower = PowerType;
		gemRenderer.EnablePower( activePower, this );
	}
	
	/// <summary>
	/// Shows a temporary power without losing PowerType: with HORIZONTAL as base and VERTICAL as
	/// overlay, VERTICAL shows, and RemoveOverlayPower brings back HORIZONTAL.
	/// </summary>
	public void EnableOverlayPower( GemRenderer.POWER newPowerType )
	{
		OverlayPower = newPowerType;
		activePower = OverlayPower;
		gemRenderer.EnablePower( activePower, this );
	}
	
	/// <summary>
	/// Clears the base power, and for colorful gems restores ColorfulType to T_COLORFUL.
	/// activePower becomes NONE even if an overlay is set.
	/// </summary>
	public void RemovePower()
	{
		PowerType = GemRenderer.POWER.NONE;
		if (TypeSolid == TYPE.T_COLORFUL)
		{
			SetColorfulType( TYPE.T_COLORFUL );
		}
		activePower = PowerType;
		gemRenderer.EnablePower( activePower, this );
	}
	
	/// <summary>
	/// Hides the displayed power while leaving PowerType and OverlayPower as they are.
	/// </summary>
	public void RemoveActivePower()
	{		
		activePower = GemRenderer.POWER.NONE;
		gemRenderer.EnablePower( activePower, this );
	}
	
	public void RemoveOverlayPower()
	{				
		OverlayPower = GemRenderer.POWER.NONE;
		activePower = PowerType;
		gemRenderer.EnablePower( activePower, this );
	}		
	
	public void EnableReflaction( int stencil_ID = -1, bool useSharedMaterial = true )
	{
		gemRenderer.EnableReflaction( stencil_ID, useSharedMaterial );
	}
		
	public void SetBackground( bool value, bool instant = false )
	{
		gemRenderer.SetBackground( value, instant );
	}
	
	public void DisableReflection()
	{
		gemRenderer.DisableReflection();
	}
	
	/// <summary>
	/// Renderer and field are updated together so ColorfulType always matches the visual.
	/// </summary>
	public void SetColorfulType( TYPE colorType )
	{
		gemRenderer.SetColorfulType( colorType );
		ColorfulType = colorType;
	}
	
	public bool IsColorfulDestroyFinished()
	{
		return gemRenderer.IsColorfulDestroyFinished();
	}
	
	public bool IsLigtbulbDestroyFinished()
	{
		return gemRenderer.IsLigtbulbDestroyFinished();
	}
	
// Mud     
	public void AddMudOnGem( Gem covered )
	{
		// Links the covered gem to this mud gem and sets its Type to T_MUD, which takes it out of
		// IsBasic, IsSelectable and IsMoveAble.
		mud.coveredByMud = covered;
		// Its collider is then disabled so input cannot reach the covered gem.
		mud.coveredByMud.Type = TYPE.T_MUD;

		Collider col = mud.coveredByMud.GetComponent<Collider>();
		if( col != null )
		{
			col.enabled = false;
		}
	}
				
	/// <summary>
	/// Reverses AddMudOnGem. It requires coveredByMud to be set, otherwise the first access throws
	/// NullReferenceException.
	/// </summary>
	public void RemoveMud()
	{
		if (mud == null)
			return;
		
		// Type goes back to the gem's fixed kind and its renderer returns to the basic look.
		mud.coveredByMud.Type = mud.coveredByMud.TypeSolid;
		mud.coveredByMud.gemRenderer.EnableBasic();

		Collider col = mud.coveredByMud.GetComponent<Collider>();
		if( col != null )
		{
			col.enabled = true;
		}
			
		mud.coveredByMud = null;
	}
	
	/// <summary>
	/// Goes through gemRenderer.mud directly, so it works the same as the mud accessor.
	/// </summary>
	public void SetMudLevel( int level )
	{
		gemRenderer.mud.SetLevel( level );
	}
	
	/// <summary>
	/// -1 means there is no mud part; GetScoreValue matches no level for it.
	/// </summary>
	public int GetMudLevel()
	{
		if (mud == null) return -1;
		return mud.level;
	}
	
// Ash
	public void SetAshLevel( int level )
	{
		ash.SetLevel( level );
	}
	
	public int GetAshLevel()
	{
		if (ash == null) return -1;
		return ash.level;
	}

// Stone
	public void SetStoneLevel( int level )
	{
		stone.SetLevel( level );
	}
	
	public int GetStoneLevel()
	{
		if (stone == null) return -1;
		return stone.level;
	}
	
// Bomb
	public void SetBombLevel( int level )
	{
		bomb.SetLevel( level );
	}
	
	public int GetBombLevel()
	{
		if (bomb == null)
			return -1;
		return bomb.level;
	}

// LightBulb
	public void SetLightBulbLevel( int level )
	{
		lightBulb.SetLevel( level );
	}
	
	public int GetLightBulbLevel()
	{
		if (lightBulb == null) return -1;
		return lightBulb.level;
	}

// Puzzle
	public void SetPuzzleSide( int side = -1 )
	{
		// -1 picks a random side; Random.Range with int bounds excludes the upper one, so the
		// result lies in 0 to puzzles.Length-1.
		int gemSide = side;
		if( side == -1 )
			gemSide = Random.Range(0, puzzle.puzzles.Length);
		puzzle.SetSide( gemSide );
	}
	
	private void InitPuzzleSide(List<Task_Puzzle> puzzlesTask)
	{
		// With no puzzle tasks, any side is allowed.
		if( puzzlesTask == null || puzzlesTask.Count < 1 ) {
			SetPuzzleSide();
			return;
		}
		// учитываем что могли загадать один и тот же не более 4-х. 
		HashSet<int> tasksSides = new HashSet<int>();
		for (int i = 0; i < puzzlesTask.Count; i++ ) {
			tasksSides.Add( puzzlesTask[i].checkSide );
		}
		
		// With 4 sides and tasks checking 1 and 3, this keeps rerolling until it gets 0 or 2. If
		// the task sides number as many as the sides, the first roll is kept.
		int side = Random.Range( 0, puzzle.puzzles.Length );
		while( tasksSides.Contains( side ) && tasksSides.Count < puzzle.puzzles.Length ) {
			side = Random.Range( 0, puzzle.puzzles.Length );
		}
		
		SetPuzzleSide( side );
	}
	
	/// <summary>
	/// Returns the side stored on the renderer's puzzle part by SetPuzzleSide.
	/// </summary>
	public int GetPuzzleSide()
	{
		return puzzle.side;
	}
	
	public void PlayPuzzleChangeSide()
	{
		gemRenderer.PlayPuzzleChangeSide();
	}

// Dark
	public void RemoveDark()
	{
		// A gem without a dark part is left alone.
		if (dark == null)
			return;
		// The one-shot delegate runs once when the fade finishes and hands the gem to
		// GemsManager.CleanGem, so a later replay of the tween does not clean it again.
		EventDelegate del = new EventDelegate( () =>
		{
			MonoBehaviourSingleton< GemsManager >.Instance.CleanGem( this );
		});
		del.oneShot = true;

		dark.tweenAlpha.AddOnFinished( del );
		dark.tweenAlpha.enabled = true;
		dark.tweenAlpha.PlayForward();
	}
	

	/// <summary>
	/// Two gems link when their Types are equal, or when one is clock, lupa or colorful and the
	/// other has coreType. With coreType red, clock and red link, clock and clock link, and
	/// colorful and blue do not.
	/// </summary>
	public static bool IsConnection( Gem.TYPE coreType, Gem gem1, Gem gem2)
	{
		if( gem1.Type == gem2.Type )
			return true;
		if( gem1.Type == TYPE.T_CLOCK && gem2.Type == coreType )
			return true;
		if( gem2.Type == TYPE.T_CLOCK && gem1.Type == coreType )
			return true;
		if( gem1.Type == TYPE.T_LUPA && gem2.Type == coreType )
			return true;
		if( gem2.Type == TYPE.T_LUPA && gem1.Type == coreType )
			return true;
		
		if( gem1.Type == TYPE.T_COLORFUL && gem2.Type == coreType )
			return true;
		if( gem2.Type == TYPE.T_COLORFUL && gem1.Type == coreType )
			return true;
			
		return false;
	}
	
	/// <summary>
	/// Restarting by name keeps one spin at a time and begins a new spin from 0.
	/// </summary>
	public void RotateAnim()
	{
		StopCoroutine( "Do_Rotate" );
		StartCoroutine( "Do_Rotate" );
	}
	
	/// <summary>
	/// Spins once in a random direction, easing the angle toward 360. At 60 fps the first frame
	/// covers about 60 degrees and later frames cover less each time.
	/// </summary>
	IEnumerator Do_Rotate()
	{				
		transform.localRotation = Quaternion.Euler( 0, 0, 0);
		float distRot = 360;
		// The random sign picks clockwise or counter-clockwise for this spin.
		int side = Random.value > 0.5f ? 1 : -1;
		float newRot = transform.localEulerAngles.z;		
		while (true)
		{				
			newRot = Mathf.Lerp( newRot, distRot, Time.deltaTime * 10);
			transform.localRotation = Quaternion.Euler( 0, 0, newRot * side);

			if (Mathf.Abs( newRot - distRot) < 1)
			{
				break;
			}
			yield return null;
		}
		
		// The angle is finally set to 0, which looks the same as 360, so the rotation does not
		// keep a leftover offset.
		transform.localRotation = Quaternion.Euler( 0, 0, 0);
	}
}
