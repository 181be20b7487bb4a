/*
 * Drives how a single gem looks: which sprite layers show (basic, saturated, selected with a
 * pulsing back light, or a reflection through a stencil mask), colour fades, power arrows, a
 * blink, and fall-down and destroy animations. It also holds serializable helpers for obstacle
 * overlays such as mud, stone, puzzle, light bulb, ash, bomb and dark covers. The Enable* mode
 * switches each reset all four state flags and the layer visibility, and Update then works per
 * frame from those flags: it pulses the back light when selected, eases colours toward the target
 * set by Colorized, and pins the saturate colour.
 */
using UnityEngine;

public class GemRenderer : MonoBehaviour 
{
    /// <summary>
    /// NONE is 0 and HORIZONTAL is 1, and later members count up from there. EnablePower has arrow
    /// visuals only for NONE, HORIZONTAL, VERTICAL and HOR_VER, while COLORFUL changes how Update
    /// handles colour.
    /// </summary>
    public enum POWER
    {
        NONE = 0,
        HORIZONTAL = 1,
        VERTICAL,
        HOR_VER,
        COLORFUL,
        CROSS_BLOW_1,
        CROSS_BLOW_2,
        CROSS_BLOW_3,
    }

    #region Archeology_Variables

    public Animator colorfulAnim;
    /// <summary>
    /// True while Update is easing the sprite colours toward toColor. It is cleared once the red
    /// channel is within 0.05 of the target.
    /// </summary>
    bool colorized = false;
	public SpriteRenderer SprBasic;
	public SpriteRenderer SprFrame;
	public SpriteRenderer SprSaturate;
	public SpriteRenderer SprBackLight;
	public Animator BlinkBig;
	private SpriteRenderer SprBlink;
	/// <summary>
	/// While set, Update pins SprSaturate to white at SaturateLogic.SATURATE_VALUE alpha on every
	/// frame.
	/// </summary>
	bool isSaturate = false;
	bool isReflaction = false;
	bool isBlink = false;
	
	/// <summary>
	/// Selection pulse state: cntSelected swings between 0 and 1 at selectedSpd per second and adds
	/// up to 0.15 to the base back light scale.
	/// </summary>
	bool isSelected = false;
	float selectedScale = 0.9f;
	float cntSelected = 0f;
	float selectedSpd = 1f;
	bool selectedUp = true;
	
	[System.Serializable]
	public class Mud
	{
		[HideInInspector]
		public Gem coveredByMud;
		public GameObject[] Muds = new GameObject[0];
		public ParticleSystem mudBlow;
		public int level;

		/// <summary>
		/// Clamps the level to 0..Muds.Length-1 and shows only the overlay at that index. For
		/// example, SetLevel(5) with three overlays stores 2 and shows Muds[2].
		/// </summary>
		public void SetLevel(int newLevel)
		{
			level = newLevel;

			level = Mathf.Clamp(level, 0, Muds.Length - 1);
			
			for(int i = 0; i < Muds.Length; i ++)
			{
				GameObject g = Muds[i];
				if(i == level)
				{
					g.SetActive(true);
				}
				else 
				{
					g.SetActive(false);
				}
			}
		}
	}
	
	[System.Serializable]
	public class Stone
	{	
		public GameObject[] stones = new GameObject[0];
		public ParticleSystem stoneBlow;
		public int level;
		
		/// <summary>
		/// Unlike Mud, the level is stored without clamping. An index outside the array leaves
		/// every stone hidden.
		/// </summary>
		public void SetLevel(int newLevel)
		{
			level = newLevel;
			
			for(int i = 0; i < stones.Length; i ++)
			{
				GameObject g = stones[i];
				if(i == newLevel)
				{
					g.SetActive(true);
				}
				else 
				{
					g.SetActive(false);
				}
			}
		}
	}

    [System.Serializable]
    public class Puzzle
    {
        public GameObject[] puzzles = new GameObject[0];
        public ParticleSystem blow;
        public int side = -1;
        [HideInInspector]
        public bool wasHit = false;

        /// <summary>
        /// Wraps the side by the number of pieces, so 5 with four pieces gives 1. It fades that
        /// piece in and fades every other piece out through its TweenAlpha, skipping pieces that
        /// have none. A negative side stays negative under C# %, so then all pieces fade out.
        /// </summary>
        public void SetSide(int puzzleSide)
        {
            side = puzzleSide % puzzles.Length;
            for (int i = 0; i < puzzles.Length; i++)
            {
                GameObject g = puzzles[i];
                if (i == (side))
                {
                    TweenAlpha t = g.GetComponent<TweenAlpha>();
                    if (t != null)
                    {
                        t.enabled = true;
                        t.PlayForward();
                    }
                }
                else 
                {
                    TweenAlpha t = g.GetComponent<TweenAlpha>();
                    if (t != null)
                    {
                        t.enabled = true;
                        t.PlayReverse();
                    }
                }
            }
        }
    }

    [System.Serializable]
    public class LightBulb
    {
        public GameObject[] lights = new GameObject[0];
        public int level = 0;
        [HideInInspector]
        public bool wasHit = false;
        public ParticleSystem blow;

        /// <summary>
        /// The loop starts at 1, so lights[0] keeps whatever active state it has. Of the rest, only
        /// the entry at newLevel is shown.
        /// </summary>
        public void SetLevel(int newLevel)
        {
            level = newLevel;

            for (int i = 1; i < lights.Length; i++)
            {
                GameObject g = lights[i];
                if (i == newLevel)
                {
                    g.SetActive(true);
                }
                else
                {
                    g.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Complete once level reaches the last index, for example level 3 with four lights.
        /// </summary>
        public bool IsComplete()
        {
            return (level >= (lights.Length - 1));
        }
    }

	[System.Serializable]
	public class Ash
	{
		public GameObject SP_Ash;
		public TextMesh textMesh;
		public int level = 3;
		public ParticleSystem blow;
		
		/// <summary>
		/// Stores the counter and shows it as text; no range is applied.
		/// </summary>
		public void SetLevel(int newLevel)
		{
			level = newLevel;
			textMesh.text = level.ToString();
		}
	}
	
	[System.Serializable]
	public class Bomb
	{
		public TextMesh textMesh;
		public int level = 3;
		public ParticleSystem blow;
		
		/// <summary>
		/// Same as Ash: stores the counter and writes it into the TextMesh.
		/// </summary>
		public void SetLevel(int newLevel)
		{
			level = newLevel;
			textMesh.text = level.ToString();
		}
	}
	
	[System.Serializable]
	public class DarkGem
	{
		public SpriteRenderer SP_dark;
		[HideInInspector]
		public Gem coveredByDark;
		public TweenAlpha tweenAlpha;
	}
	
	public SpriteRenderer SprBackground;
	public TweenAlpha tweenBackground;
	
	public MaskControl MaskControlFrame;
	public Animator AnimReflaction;
	public Animator AnimFallDownEffect;
    /// <summary>
    /// Animator state hashes filled in Awake. PlayFallDownEffect and the finished checks compare
    /// against these instead of strings.
    /// </summary>
    private int ID_FallDownEffect_1;
    private int ID_FallDownEffect_2;
    private int ID_ColorfulDestroy;
    private int ID_LightbulbDestroy;
	
	
	POWER powerType = POWER.NONE;
	public GameObject PowerLeft;
	public GameObject PowerRight;
	public GameObject PowerUp;
	public GameObject PowerDown;
	
	public Mud mud;
	public Stone stone;
	public DarkGem dark;
	public Ash ash;
	public Bomb bomb;
    public LightBulb lightBulb;
    public Puzzle puzzle;

	#endregion

    #region Importation_Variables
    /// <summary>
    /// Target colour for the fade that Colorized starts and Update runs.
    /// </summary>
    private Color toColor = Color.white;

    #endregion

    #region Modification_Variables

    public void SetPowerType(POWER newPowerType)
    {
        powerType = newPowerType;
    }
    
    /// <summary>
    /// Only the length is read: Blink does nothing while this array is empty.
    /// </summary>
    public Vector3[] blinkPositions = new Vector3[0];
    
    #endregion	

    #region Unity Methods
    void Awake()
    {
        ID_FallDownEffect_1 = Animator.StringToHash("Anim_FallDownEffect_1");
        ID_FallDownEffect_2 = Animator.StringToHash("Anim_FallDownEffect_2");
        ID_ColorfulDestroy = Animator.StringToHash("Anim_Colorful_Destroy");
        ID_LightbulbDestroy = Animator.StringToHash("Anim_Lightbulb_Finish");
    }

    /// <summary>
    /// SprBlink is fetched from BlinkBig here, so SetColor and the colour fade reach the blink
    /// sprite only after Start has run.
    /// </summary>
    void Start ()
    {
        if(BlinkBig)
            BlinkBig.gameObject.SetActive(false);

        if(BlinkBig)
            SprBlink = BlinkBig.GetComponent<SpriteRenderer>();

        if(MaskControlFrame == null && SprFrame)
            MaskControlFrame = SprFrame.GetComponent<MaskControl>();

        // Start always ends in basic mode, which also turns the reflection off and fades the
        // background out.
        EnableBasic();
    }

    void Update ()
    {
        if(isSelected)
        {
            // Ping-pongs cntSelected: at selectedSpd 1 a full rise and fall takes about two
            // seconds, and the value can overshoot 1 or 0 by one frame's step before turning.
            if(selectedUp)
            {
                cntSelected += Time.deltaTime * selectedSpd;

                if(cntSelected >= 1f)
                    selectedUp = false;
            }
            else 
            {
                cntSelected -= Time.deltaTime * selectedSpd;

                if(cntSelected <= 0f)
                    selectedUp = true;
            }

            // Gives a back light scale of 0.9 at cntSelected 0 and 1.05 at 1.
            float toAdd = cntSelected * 0.15f;
            SprBackLight.transform.localScale = new Vector3(selectedScale + toAdd, selectedScale + toAdd, selectedScale + toAdd);
        }

        if(colorized && powerType != POWER.COLORFUL)
        {
            // The fade reads its current colour from SprBasic, or from SprFrame when SprBasic is
            // missing. With neither present, the fade is dropped.
            SpriteRenderer checkSpr = (SprBasic != null) ? SprBasic : SprFrame;
            if(checkSpr)
            {
                // Lerping by deltaTime*10 closes about a sixth of the gap per frame at 60 fps.
                // Only the red channel is tested before snapping to the target, so green, blue and
                // alpha snap as soon as red is close.
                Color newColor = Color.Lerp(checkSpr.color, toColor, Time.deltaTime * 10f);

                if(Mathf.Abs(newColor.r - toColor.r) <= 0.05f)
                {
                    colorized = false;
                    newColor = toColor;
                }

                if(SprBasic)
                    SprBasic.color = newColor;
                
                if(SprFrame)
                    SprFrame.color = newColor;

                if(SprSaturate)
                    SprSaturate.color = newColor;

                if(SprBlink)
                    SprBlink.color = newColor;
            }
            else
            {
                colorized = false;
            }
        }
        
        // Runs after the fade, so while saturated SprSaturate ends each Update white at
        // SATURATE_VALUE alpha whatever the fade wrote. COLORFUL gems are left alone.
        if(isSaturate)
        {
            if(powerType != POWER.COLORFUL && SprSaturate != null)
                SprSaturate.color = new Color(1f, 1f, 1f, SaturateLogic.SATURATE_VALUE);
        }
    }
    #endregion

    #region Archeology_Methods

    /// <summary>
    /// Type 0 plays the first fall-down state and any other value plays the second, each restarted
    /// from time 0 on layer 0.
    /// </summary>
    public void PlayFallDownEffect(int type = 0)
    {
        if(AnimFallDownEffect != null)
        {
            AnimFallDownEffect.Play((type == 0) ? ID_FallDownEffect_1 : ID_FallDownEffect_2, 0 ,0);
        }
    }

    /// <summary>
    /// Raises the back light to sorting order 22. IsColorfulDestroyFinished reports true only once
    /// the animator sits in the Anim_Colorful_Destroy state and has played it through.
    /// </summary>
    public void PlayDestroyColorful()
    {
        if(AnimFallDownEffect != null)
        {
            AnimFallDownEffect.Play("Anim_Colorful_PreDestroy");
            SprBackLight.sortingOrder = 22;
        }
    }

    /// <summary>
    /// Moves the back light and the last light bulb sprite to the SL_Arrows layer, with the bulb
    /// one order below the back light (10 against 11). This needs lightBulb.lights to be non-empty,
    /// with a SpriteRenderer on its last entry.
    /// </summary>
    public void PlayDestroyLightbulb()
    {
        if(AnimFallDownEffect != null)
        {
            AnimFallDownEffect.Play("Anim_Lightbulb_Finish");
            SprBackLight.sortingOrder = 11;
            SprBackLight.sortingLayerName = "SL_Arrows";
            
            SpriteRenderer lastLightSpriteRend = lightBulb.lights[lightBulb.lights.Length - 1].GetComponent<SpriteRenderer>();
            lastLightSpriteRend.sortingOrder = 10;
            lastLightSpriteRend.sortingLayerName = "SL_Arrows";
        }
    }

    public void PlayPuzzleChangeSide()
    {
        if(AnimFallDownEffect != null)
        {
            Debug.Log("Anim TODO");
        }
    }
	
	/// <summary>
	/// Basic mode shows the base and frame, hides the saturate layer and back light, and turns the
	/// reflection off. SprSaturate is also made fully transparent.
	/// </summary>
	public void EnableBasic()
	{
		isSaturate = false;
		isReflaction = false;
		isBlink = false;
		isSelected = false;

		if(SprBasic)
			SprBasic.enabled = true;

		if(SprFrame)
			SprFrame.enabled = true;

		if(SprSaturate)
			SprSaturate.enabled = false;
		
		if(SprBackLight)
			SprBackLight.enabled = false;
		
		DisableReflection();

		if(SprSaturate)
			SprSaturate.color = new Color(1f, 1f, 1f, 0f);
	}
	
	/// <summary>
	/// Shows the saturate layer without resetting its colour; from the next Update its colour is
	/// held at SATURATE_VALUE alpha.
	/// </summary>
	public void EnableSaturate()
	{
		isSaturate = true;
		isReflaction = false;
		isBlink = false;
		isSelected = false;

		if(SprBasic)
			SprBasic.enabled = true;
		
		if(SprFrame)
			SprFrame.enabled = true;
		
		if(SprSaturate)
			SprSaturate.enabled = true;
		
		if(SprBackLight)
			SprBackLight.enabled = false;
		
		DisableReflection();
	}
	
	/// <summary>
	/// Selected mode also sets isSaturate, so after the next Update the saturate layer returns to
	/// SATURATE_VALUE alpha even though it is zeroed here. The pulse restarts rising from the
	/// smallest scale.
	/// </summary>
	public void EnableSelected()
	{
		isSaturate = true;
		isReflaction = false;
		isBlink = false;
		isSelected = true;

		if(SprBasic)
			SprBasic.enabled = true;
		
		if(SprFrame)
			SprFrame.enabled = true;
		
		if(SprSaturate)
			SprSaturate.enabled = true;
		
		if(SprBackLight)
			SprBackLight.enabled = true;
		
		DisableReflection();
		
		selectedUp = true;
		cntSelected = 0f;

		if(SprSaturate)
			SprSaturate.color = new Color(1f, 1f, 1f, 0f);
		
		if(SprBackLight)
			SprBackLight.transform.localScale = new Vector3(selectedScale, selectedScale, selectedScale);
	}

	/// <summary>
	/// Context-menu helper that finds the child named SprBackground and makes sure it has a
	/// TweenAlpha. It sets the tween to fade from 0 to 1 over 0.4 seconds and stores it for
	/// SetBackground.
	/// </summary>
	[ContextMenu("GetSprBackground")]
	public void GetSprBackground()
	{
		this.SprBackground = this.transform.FindChild("SprBackground").gameObject.GetComponent<SpriteRenderer>();
		if(SprBackground != null)
		{
			TweenAlpha tween = SprBackground.GetComponent<TweenAlpha>();
			if(tween == null)
			{
				tween = SprBackground.gameObject.AddComponent<TweenAlpha>();
			}
			tween.from = 0f;
			tween.to = 1f;
			tween.duration = 0.4f;

			this.tweenBackground = tween;
		}
	}
		
	/// <summary>
	/// A negative stencil_ID falls back to Declarations.STENCIL_ID_REFLECTION. The mask settings
	/// and the reflection animation are applied only when MaskControlFrame is set, and
	/// AnimReflaction must then be assigned too.
	/// </summary>
	public void EnableReflaction(int stencil_ID = -1, bool useSharedMaterial = true)
	{
		this.isSaturate = false;
		this.isReflaction = true;
		this.isBlink = false;
		this.isSelected = false;

		if(SprBasic)
			SprBasic.enabled = true;
		
		if(SprFrame)
			SprFrame.enabled = true;
		
		if(SprSaturate)
			SprSaturate.enabled = false;
		
		if(SprBackLight)
			SprBackLight.enabled = false;
		
		if(MaskControlFrame)
		{
			if(stencil_ID < 0)
			{
				stencil_ID = Declarations.STENCIL_ID_REFLECTION;
			}
			
			this.MaskControlFrame.Stencil_ID = stencil_ID;
			this.MaskControlFrame.useSharedMaterial = useSharedMaterial;
			
			this.MaskControlFrame.SetProperties();
			
			this.AnimReflaction.gameObject.SetActive(true);
			this.AnimReflaction.Play(0, 0);
		}
	}
	
	/// <summary>
	/// Restores the mask defaults, hides the reflection animation and fades the background out. The
	/// basic, saturate and selected modes all pass through here.
	/// </summary>
	public void DisableReflection()
	{
		this.isReflaction = false;
		SetDefaultReflectionParams();
		
		if(AnimReflaction)
		{
			AnimReflaction.gameObject.SetActive(false);
		}
		
		SetBackground(false);
	}
	
	/// <summary>
	/// Points the mask back at the shared reflection stencil and only sets its update flag, whereas
	/// EnableReflaction calls SetProperties directly.
	/// </summary>
	public void SetDefaultReflectionParams()
	{
		if(MaskControlFrame == null)
		{
			return;
		}
		
		this.MaskControlFrame.Stencil_ID = Declarations.STENCIL_ID_REFLECTION;
		this.MaskControlFrame.useSharedMaterial = true;
		
		this.MaskControlFrame.update = true;
	}
	
	/// <summary>
	/// Fades the background in or out with its tween. With instant, the tween factor is first set
	/// to the end value (1 for in, 0 for out). This relies on tweenBackground being assigned
	/// whenever SprBackground is, as GetSprBackground does.
	/// </summary>
	public void SetBackground(bool value, bool instant = false)
	{
		if(SprBackground)
		{
			tweenBackground.enabled = true;
			
			if(!instant)
			{
				if(value)
				{
					tweenBackground.PlayForward();
				}
				else
				{
					tweenBackground.PlayReverse();
				}
			}
			else
			{
				if(value)
				{
					tweenBackground.tweenFactor = 1f;
					tweenBackground.PlayForward();
				}
				else
				{
					tweenBackground.tweenFactor = 0f;
					tweenBackground.PlayReverse();
				}
			}
		}
	}

	/// <summary>
	/// Starts a gradual fade to c that Update carries out, while SetColor applies a colour at once.
	/// While powerType is COLORFUL the fade stays pending.
	/// </summary>
	public void Colorized(Color c)
	{
		toColor = c;
		colorized = true;
	}

	public void SetColor(Color newColor)
	{
		if(SprBasic)
			SprBasic.color = newColor;
		
		if(SprFrame)
			SprFrame.color = newColor;
		
		if(SprSaturate)
			SprSaturate.color = newColor;

		if(SprBlink)
			SprBlink.color = newColor;
	}
	
	/// <summary>
	/// Needs BlinkBig and at least one entry in blinkPositions. The offset is a random unit vector
	/// shifted by -0.5 on each axis and scaled by 0.4, so each coordinate lies in -0.6..0.2.
	/// endBlink hides the blink 0.6 seconds later.
	/// </summary>
	public void Blink()
	{
		if(BlinkBig == null || blinkPositions.Length <= 0)
		{
			return;
		}

		BlinkBig.gameObject.SetActive(true);
		BlinkBig.Play(0, 0);
		
		BlinkBig.transform.localPosition = (Random.onUnitSphere - Vector3.one * 0.5f) * 0.4f;
		
		Invoke("endBlink", 0.6f);
	}
	
	/// <summary>
	/// Hides all four arrows first. NONE, VERTICAL (up and down), HORIZONTAL (left and right) and
	/// HOR_VER (all four) then show their arrows and record the type. Any other type, such as
	/// COLORFUL, leaves the arrows hidden and powerType unchanged, and the gem argument is not
	/// read.
	/// </summary>
	public void EnablePower(POWER type, Gem gem)
	{
		if(PowerLeft)
			PowerLeft.SetActive(false);
		
		if(PowerRight)
			PowerRight.SetActive(false);
		
		if(PowerUp)
			PowerUp.SetActive(false);
		
		if(PowerDown)
			PowerDown.SetActive(false);
		
		if(type == POWER.NONE)
		{
			if(PowerLeft)
				PowerLeft.SetActive(false);
			
			if(PowerRight)
				PowerRight.SetActive(false);
			
			if(PowerUp)
				PowerUp.SetActive(false);
			
			if(PowerDown)
				PowerDown.SetActive(false);
			
			this.powerType = type;
		}
		else if(type == POWER.VERTICAL)
		{
			if(PowerLeft)
				PowerLeft.SetActive(false);
			
			if(PowerRight)
				PowerRight.SetActive(false);
			
			if(PowerUp)
				PowerUp.SetActive(true);
			
			if(PowerDown)
				PowerDown.SetActive(true);
			
			this.powerType = type;
		}
		else if(type == POWER.HORIZONTAL)
		{
			if(PowerLeft)
				PowerLeft.SetActive(true);
			
			if(PowerRight)
				PowerRight.SetActive(true);
			
			if(PowerUp)
				PowerUp.SetActive(false);
			
			if(PowerDown)
				PowerDown.SetActive(false);
			
			this.powerType = type;
		}
		else if(type == POWER.HOR_VER)
		{
			if(PowerLeft)
				PowerLeft.SetActive(true);
			
			if(PowerRight)
				PowerRight.SetActive(true);
			
			if(PowerUp)
				PowerUp.SetActive(true);
			
			if(PowerDown)
				PowerDown.SetActive(true);
			
			this.powerType = type;
		}
	}

    /// <summary>
    /// Passes the gem type's numeric value to the animator's ColorType integer parameter;
    /// colorfulAnim must be assigned.
    /// </summary>
    public void SetColorfulType(Gem.TYPE colorType)
    {
        colorfulAnim.SetInteger("ColorType", (int)colorType);
    }

    /// <summary>
    /// True only when layer 0 is in the colorful destroy state, is not in a transition, and has
    /// played through at least once (normalizedTime &gt;= 1). Callers poll this, and
    /// AnimFallDownEffect must be set.
    /// </summary>
    public bool IsColorfulDestroyFinished()
    {
        AnimatorStateInfo animInfo = AnimFallDownEffect.GetCurrentAnimatorStateInfo(0);

        if(animInfo.shortNameHash == ID_ColorfulDestroy && !AnimFallDownEffect.IsInTransition(0) && animInfo.normalizedTime >= 1f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same check as above, for the light bulb finish state.
    /// </summary>
    public bool IsLigtbulbDestroyFinished()
    {
        AnimatorStateInfo animInfo = AnimFallDownEffect.GetCurrentAnimatorStateInfo(0);
        
        if(animInfo.shortNameHash == ID_LightbulbDestroy && !AnimFallDownEffect.IsInTransition(0) && animInfo.normalizedTime >= 1f)
        {
            return true;
        }
        
        return false;
    }

	#endregion

    #region Archeology_Coroutines
	
	/// <summary>
	/// Runs through Invoke from Blink. Each Blink call schedules its own timer, so a second Blink
	/// within 0.6 seconds is hidden when the first call's timer fires.
	/// </summary>
	void endBlink()
	{
		if(BlinkBig)
			BlinkBig.gameObject.SetActive(false);
	}
	#endregion
}
