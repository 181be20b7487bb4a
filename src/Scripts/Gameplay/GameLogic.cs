/*
 * Sets up and runs one board of Gem objects as a singleton. Start sizes the grid from the level's
 * BoardDrawerSO, or uses a default 8 by 8 grid, and anchors it against the camera. It then fills
 * the grid, places hidden images and, on Lupy levels, dark covers, and finally resets tasks, the
 * tutorial and the HUD. StartGame puts the State machine into ST_CHECK_GAME and falls back to
 * shuffling when GetHint finds nothing. The win, out-of-moves and out-of-time handlers all enter
 * ST_END_GAME, show a result frame, lock the pause menu and raise the end-game event, while
 * InputCellsBegan reads State to either begin a selection or hand the tapped gem to the chosen
 * powerup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class GameLogic : ASimpleSingleton<GameLogic>
{
    public AdjustCameraSize adjustCameraSize;
    public UIPositionBetween uiLeftPos;
    public UIPositionBetween uiRightPos;

    public bool selectShader;
    public BlowScreenEffect blowScreenEffect;
    public BlowScreenColorChange blowScreenColorChange;
    public BoardShapeControl boardShapeControl;
    public PowerupsLogic powerLogic;
    public GameObject powerGemBlowEffect;
    public ArrowsIndicator arrowIndicator;
    public ShufflingHud ShufflingHud;

    public PowerupsKomety powerupsKomety;
    public TweenScale TweenMove;
    public TweenScale TweenTime;

    public int SCORE_PER_MOVE = 200;
    public int SCORE_PER_TIME = 200;
    /// <summary>
    /// Cleared by both Start and StartGame, so each round begins with the extra score not yet
    /// granted.
    /// </summary>
    private bool wasExtraScoreAdded = false;

    /// <summary>
    /// Hidden images on the board. Start appends one for each task image that finds a free spot,
    /// rejects new spots that touch images already listed here, and uses the final Count as the
    /// uncover task's target.
    /// </summary>
    public List<HiddenImage> hiddedImages = new List<HiddenImage>();

    /// <summary>
    /// Static copies of the board size, written in Start from BoardArr's dimensions; being static,
    /// they hold the size of the most recently started board.
    /// </summary>
    public static int BOARD_WIDTH;
    public static int BOARD_HEIGHT;

    public static int POWERUP_SCORE = 500;

    /// <summary>
    /// Main grid indexed [x, y], with x along GetLength(0). Start allocates it from the
    /// BoardDrawerSO size, or 8 by 8 when the level has no drawer.
    /// </summary>
    [HideInInspector]
    public Gem[,] BoardArr;
    /// <summary>
    /// Allocated in Start only for Lupy gameplay, where every non-hole cell gets a T_DARK gem. The
    /// dark-field task's target is the count of its non-null entries.
    /// </summary>
    [HideInInspector]
    public Gem[,] BoardArrDarks;
    /// <summary>
    /// Allocated empty in Start with the same dimensions as BoardArr, before any gems are created.
    /// </summary>
    [HideInInspector]
    public Gem[,] BoardArrAshes;
    /// <summary>
    /// Cached BoardArr dimensions set in Start. The gizmo maths and both possibleImagePositions
    /// scans read them.
    /// </summary>
    int width;
    int height;

    public GameObject GemHoleBg;
    public GameObject GemCross;
    public GameObject GemCrossHalf;
    public GameObject GemCrossHalfHalf;
    public GameObject BoardTile;

    public GameObject RamkaSmall;
    public GameObject RamkaCorner_1;
    public GameObject RamkaCorner_2;

    public GameObject Ornament_TL;
    public GameObject Ornament_TR;
    public GameObject Ornament_BL;
    public GameObject Ornament_BR;

    public GameObject LacznikCross;

    public Transform BoardAnchor;

    // STATE
    STATE State;
    Gem.TYPE selectedType; //< status gemy 

    /// <summary>
    /// Plain wrapper over State with no extra logic, so assigning either one has the same effect.
    /// </summary>
    public STATE state
    {
        get
        {
            return State;
        }
        set
        {
            State = value;
        }
    }

    //SELECTING
    public SelectLine SelectLine;

    //BLOW
    float blowCnt;
    float blowBreak = 0.05f;
    float blowWaitTimer;
    float waitAfterBlow = 0.05f;

    // END GAME
    float waitEndGameTimer;
    float waitEndGame = 1f;

    float clockAddTime = 4f;

    /// <summary>
    /// -1 is the value that StartGame, both restarts and all three end handlers put back.
    /// </summary>
    int finishTurns = -1;
    //HINT STUFF
    List<Gem> hintList = new List<Gem>();
    float hintCnt;

    //BLINK STUFF
    float blinkTime;

    //ETC
    SaturateLogic saturateLogic;

    //POWER
    GemRenderer.POWER currentPower;

    [HideInInspector]
    public Gem clickedCell;
    GemInfo lastPowerGemInfo;

    /// <summary>
    /// Defaults only: Start replaces all three thresholds with the values from
    /// GameResources.powerReqs.
    /// </summary>
    int hor_ver_PowerReq = 6;
    int cross_PowerReq = 11;
    int color_PowerReq = 16;
    int MAX_CLOCK_COUNT = 10;

    //SELECTED POWER
    [HideInInspector]
    public PowerupBase selectedPower;

    [NonSerialized]
    public List<Gem> clocksAdded = new List<Gem>();
    List<Gem> lupyAdded = new List<Gem>();
    [NonSerialized]
    public List<Gem> bombsAdded = new List<Gem>();
    List<Gem> addedToSplatter = new List<Gem>();
    public List<ESpecialPower> powersUsed = new List<ESpecialPower>();

    [NonSerialized]
    public bool allowHint = true;
    public bool useInstantSpawnPower = true;

    [HideInInspector]
    public int RedDestroyedCount = 0;
    [HideInInspector]
    public int GreenDestroyedCount = 0;
    [HideInInspector]
    public int WhiteDestroyedCount = 0;
    [HideInInspector]
    public int BlueDestroyedCount = 0;
    [HideInInspector]
    public int YellowDestroyedCount = 0;
    [HideInInspector]
    public int ColorfulDestroyedCount = 0;
    [HideInInspector]
    public int MudDestroyedCount = 0;
    [HideInInspector]
    public int DarkDestroyedCount = 0;
    [HideInInspector]
    public int AshDestroyedCount = 0;
    [HideInInspector]
    public int BombDestroyedCount = 0;
    [HideInInspector]
    public int Horizontal_DestroyedCount = 0;
    [HideInInspector]
    public int Vertical_DestroyedCount = 0;
    [HideInInspector]
    public int Cross_DestroyedCount = 0;
    [HideInInspector]
    public int Cross_Blow_1_DestroyedCount = 0;
    [HideInInspector]
    public int Cross_Blow_2_DestroyedCount = 0;
    [HideInInspector]
    public int Cross_Blow_3_DestroyedCount = 0;
    [HideInInspector]
    public int MovesCount = 0;
    [HideInInspector]
    public int selectionCount = 0;

    /// <summary>
    /// Read through IsEndGame. StartGame and both restarts clear it, and the debug force methods
    /// set it.
    /// </summary>
    bool END_GAME = false;
    [NonSerialized]
    public bool isGameWin = false;
    bool addClock = false;
    bool addLupa = false;
    int addLupaCount = 0;
    float addLupaTimer = 0.0f;

    bool isBombChecking = false;
    float timerToSplatter;

    int addKeyCount = 0;
    bool canAddKey;

    public UIRamkaGoals uiRamkaGoals;
    public UIRamkaWinFail winFailRamka;

    public UIScore inGameUIScore;
    public UIStars inGameUIStars;
    public UIRamka inGameRamka;
    public UIRamkaDialogbox uiDialogRamka;

    public GameInfoBase currentGamePlay;

    public UILabel labelDebugMoves;
    public UILabel labelDebugLevelName;
    [HideInInspector]
    public int score = 0;
    public BombLogic bombLogic;

    int destroyPerStep = 0;

    bool wasAddedToDestroy = false;
    bool waitForImage = false;

    Vector3 centerColorfulsPos = Vector3.zero;

    [HideInInspector]
    public bool isPaused = false;
    private bool specialsDestroyed = false;

    //cells lists
    List<Gem> selectedCells = new List<Gem>(); //< cele potencjalnie do zniszczenia i rysowania line
    List<Gem> toDestroyCells = new List<Gem>(); //< cele do zniszczenia
    List<Gem> fallingCells = new List<Gem>(); //< cele do zjechanie na dole
    List<Gem> addedBySowa = new List<Gem>();
    private List<GemInfo> selectedCellsInfo = new List<GemInfo>();

    //Tutorial
    [NonSerialized]
    bool tutorialStarted = false;

    public Func<bool> customCheckInputEnded;

    /// <summary>
    /// Shared by Debug_ForceWin and Debug_ForceLose, so taps on either button count toward the five
    /// that trigger a result.
    /// </summary>
    int taps = 0;

    bool hasMoreColorfuls = false;
    int colorfulsCount = 0;

    List<Gem> colorfuls = new List<Gem>();
    List<Gem> lightbulbsToDestroy = new List<Gem>();

    List<Gem> gemsToShuffle = new List<Gem>();
    public List<Gem> powerGems = new List<Gem>();

    [NonSerialized]
    public bool blockTime = false;

    /// <summary>
    /// World position the board is laid out from. Start overwrites this static default, taking x
    /// from the camera span and y from the board height.
    /// </summary>
    public static Vector3 FIELD_ANCHOR = new Vector3(-6f, 7.6f, 0f);

    /// <summary>
    /// Outer board corners filled in Start: 0 bottom-left, 1 top-left, 2 top-right, 3 bottom-right.
    /// The gizmos draw them, and the side UI is pinned to corners 1 and 2.
    /// </summary>
    public static Vector3[] boardCorners = new Vector3[4];
    /// <summary>
    /// World size of one cell, used for every board offset; for example, an 8-wide board spans 8 ×
    /// 2.2 = 17.6 units.
    /// </summary>
    public static float WIDTH_CELL = 2.2f;

    /// <summary>
    /// Returns the live list rather than a copy, so callers see and change the current selection
    /// directly.
    /// </summary>
    public List<Gem> GetSelectedCells()
    {
        return selectedCells;
    }

    public SaturateLogic GetSaturateLogic()
    {
        return saturateLogic;
    }

    public bool IsEndGame()
    {
        return END_GAME;
    }

    /// <summary>
    /// Editor markers for the corners and anchor computed in Start. The green sphere recomputes the
    /// anchor x with a 0.6 interpolation factor, whereas Start uses 0.58, so the two positions can
    /// differ slightly.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(boardCorners[0], 0.1f);
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(boardCorners[1], 0.1f);
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(boardCorners[2], 0.1f);
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(boardCorners[3], 0.1f);

        Gizmos.color = Color.red;
        Gizmos.DrawSphere(FIELD_ANCHOR, 0.25f);

        // Camera position minus orthographicSize × aspect gives the left edge of the view at the
        // camera's own height, not its bottom.
        Vector3 leftBottom = Camera.main.transform.position - Camera.main.orthographicSize * new Vector3(Camera.main.aspect, 0f, 0f);

        
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(leftBottom, 0.5f);
        Vector3 rightBottom = Camera.main.transform.position + Camera.main.orthographicSize * new Vector3(Camera.main.aspect, 0f, 0f);
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(rightBottom, 0.5f);
        Vector3 adjustedTopRight = Vector3.Lerp(leftBottom, rightBottom, 0.6f);
        adjustedTopRight.x -= width * WIDTH_CELL * 0.5f;
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(adjustedTopRight, 0.5f);
    }

    // Awake is called when the script instance is being loaded/initialized.
    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {
        powersUsed.Clear();
        // CELL_SPEED is static, so without this reset a speed changed during an earlier board
        // would persist into this one.
        Declarations.CELL_SPEED = Declarations.CELL_SPEED_BASE;

        // Powerup thresholds come from the shared game resources and replace the field defaults.
        GameResources gameResources = ASingleton<GameManager>.Instance.gameResources;
        hor_ver_PowerReq = gameResources.powerReqs.hor_ver;
        cross_PowerReq = gameResources.powerReqs.cross;
        color_PowerReq = gameResources.powerReqs.color;

        wasExtraScoreAdded = false;
        specialsDestroyed = false;

        canAddKey = false;
        addKeyCount = 0;
        waitForImage = false;

        // Must run before the anchor maths below, which reads the camera's orthographicSize and
        // aspect.
        adjustCameraSize.SetSize();

        isPaused = false;

        // A level theme replaces the gameplay theme clip only when one is set; the gameplay theme
        // fades up in either case.
        AudioClip theme = ASingleton<GameManager>.Instance.currentGameplay.theme;
        if (theme)
        {
            MonoBehaviourSingleton<SndManager>.Instance.ThemeGamePlay.clip = theme;
        }
        MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_GAMEPLAY, 2f);

        currentGamePlay = ASingleton<GameManager>.Instance.currentGameplay;

        if (currentGamePlay != null)
            bombLogic = currentGamePlay.bombLogic;

        isBombChecking = false;

        addLupa = false;
        addLupaCount = 0;

        labelDebugMoves.text = "M:" + MovesCount;
        if (currentGamePlay)
        {
            labelDebugLevelName.text = currentGamePlay.name + " Difficulty: "
                + (ASingleton<GameManager>.Instance.gameplaysContainer.CheckGameplayDifficultyIndex(currentGamePlay) + 1);
        }

        selectionCount = 0;
        score = 0;

        inGameUIScore.SetScore(score, false);
        inGameRamka.UpdateScoreField(score);
        inGameUIStars.Initialize(currentGamePlay.stars);

        powerGemBlowEffect.SetActive(false);

        saturateLogic = GetComponent<SaturateLogic>();

        // Falls back to the ArrowsIndicator singleton when the inspector field is empty.
        if (arrowIndicator == null)
            arrowIndicator = ASimpleSingleton<ArrowsIndicator>.Instance;

        arrowIndicator.SetPower(GemRenderer.POWER.NONE, true);
        currentPower = GemRenderer.POWER.NONE;

        BoardDrawerSO boardDrawerSO = currentGamePlay.boardDrawer;


        // The level's drawer decides the board size. Without a drawer, an 8 by 8 grid is used and
        // filled below with the fallback layout.
        if (boardDrawerSO != null)
        {
            BoardArr = new Gem[boardDrawerSO.width, boardDrawerSO.height];
        }
        else
        {
            BoardArr = new Gem[8, 8];
        }

        width = BoardArr.GetLength(0);
        height = BoardArr.GetLength(1);

        BOARD_WIDTH = width;
        BOARD_HEIGHT = height;

        // Anchor x is placed 58% of the way from the left to the right camera edge, then moved
        // left by half the board width. With width 8, the shift is 8 × 2.2 × 0.5 = 8.8 units,
        // which centres the board on that 58% point.
        Vector3 leftBottom = Camera.main.transform.position - Camera.main.orthographicSize * new Vector3(Camera.main.aspect, 0f, 0f);
        Vector3 rightBottom = Camera.main.transform.position + Camera.main.orthographicSize * new Vector3(Camera.main.aspect, 0f, 0f);
        Vector3 adjustedTopRight = Vector3.Lerp(leftBottom, rightBottom, 0.58f);
        adjustedTopRight.x -= width * WIDTH_CELL * 0.5f;
        FIELD_ANCHOR.x = adjustedTopRight.x;
        // Anchor y is 7.6 for an 8-row board and moves by half a cell, 1.1 units, for each row
        // fewer or more. For example, height 6 gives 7.6 − 2 × 1.1 = 5.4.
        FIELD_ANCHOR.y = 7.6f - (8 - height) * WIDTH_CELL * 0.5f;

        // Each corner starts half a cell up and left of the anchor, which is the grid's top-left
        // edge. It then moves down by the board height and/or right by the board width; corner 3
        // is corner 0 moved right.
        boardCorners[0] = FIELD_ANCHOR + new Vector3(-WIDTH_CELL * 0.5f, WIDTH_CELL * 0.5f, 0f) + Vector3.down * BOARD_HEIGHT * WIDTH_CELL;
        boardCorners[1] = FIELD_ANCHOR + new Vector3(-WIDTH_CELL * 0.5f, WIDTH_CELL * 0.5f, 0f);
        boardCorners[2] = FIELD_ANCHOR + new Vector3(-WIDTH_CELL * 0.5f, WIDTH_CELL * 0.5f, 0f) + Vector3.right * BOARD_WIDTH * WIDTH_CELL;
        boardCorners[3] = boardCorners[0] + Vector3.right * BOARD_WIDTH * WIDTH_CELL;

        // The side UI elements follow the top-left and top-right board corners.
        uiLeftPos.SetPosition(boardCorners[1]);
        uiRightPos.SetPosition(boardCorners[2]);

        BoardArrAshes = new Gem[width, height];

        if (boardDrawerSO != null)
        {
            CreateGemsFromBoardDrawer(boardDrawerSO);
        }
        else
        {

            for (int i = 0; i < BoardArr.GetLength(0); i++)
            {
                for (int j = 0; j < BoardArr.GetLength(1); j++)
                {
                    Gem g = MonoBehaviourSingleton<GemsManager>.Instance.GetGem();
                    BoardArr[i, j] = g;
                    // Fallback layout: the four centre cells (3,3), (3,4), (4,3) and (4,4) become
                    // holes, and every other cell becomes a regular gem.
                    if ((i == 3 || i == 4) && j == 4 || (i == 3 || i == 4) && j == 3)
                    {
                        BoardArr[i, j].InitHole(i, j);
                    }
                    else
                    {
                        BoardArr[i, j].InitRegular(i, j, false);
                    }
                }
            }
        }
        // Runs only after every cell in BoardArr has been initialised by one of the two branches
        // above.
        createBoard();

        
        // For each image in the uncover task, candidate positions are filtered in two passes and
        // one survivor is picked at random. An image with no surviving position is skipped, so
        // fewer images than infos may be placed.
        Task_UncoverImages task_UncoverImages = currentGamePlay.GetTask_UncoverImages();
        ImageInfo imageInfo = null;
        if (task_UncoverImages != null)
        {
            for (int j = 0; j < task_UncoverImages.hiddenImageInfos.Length; j++)
            {
                imageInfo = task_UncoverImages.hiddenImageInfos[j];

                // Works on a copy, so the image info's own position array is left untouched while
                // entries are removed.
                List<Vector2> positions = new List<Vector2>(imageInfo.positions);
                // Iterates backwards so that RemoveAt does not shift entries that are still to be
                // checked.
                for (int i = positions.Count - 1; i >= 0; i--)
                {
                    var pos = positions[i];
                    bool hasHole = false;
                    // First pass drops positions whose footprint touches a hole or a cell that
                    // getCell returns as null; for example, a 2 by 2 image at (6,0) checks cells
                    // (6,0) to (7,1). The break leaves the row loop, and the !hasHole condition
                    // then ends the column loop.
                    for (int k = 0; k < imageInfo.imageParams.Width && !hasHole; k++)
                    {
                        for (int l = 0; l < imageInfo.imageParams.Height; l++)
                        {
                            Gem check = getCell((int)(pos.x + k), (int)(pos.y + l));
                            if (check == null || check.Type == Gem.TYPE.T_HOLE)
                            {
                                hasHole = true;
                                break;
                            }
                        }
                    }

                    if (hasHole)
                    {
                        positions.RemoveAt(i);
                    }
                }

                // Second pass drops positions that sit inside, or whose footprint overlaps, any
                // image already placed, including images placed for earlier infos in this same
                // loop.
                for (int m = 0; m < hiddedImages.Count; m++)
                {
                    for (int i = positions.Count - 1; i >= 0; i--)
                    {
                        var pos = positions[i];
                        if (hiddedImages[m].ContainsPos((int)pos.x, (int)pos.y))
                        {
                            positions.RemoveAt(i);
                        }
                        else
                        {
                            bool overlaps = false;
                            for (int k = 0; k < imageInfo.imageParams.Width && !overlaps; k++)
                            {
                                for (int l = 0; l < imageInfo.imageParams.Height; l++)
                                {
                                    Vector2 checkPos = pos + new Vector2(k, l);
                                    if (hiddedImages[m].ContainsPos((int)checkPos.x, (int)checkPos.y))
                                    {
                                        overlaps = true;
                                        break;
                                    }
                                }
                            }

                            if (overlaps)
                            {
                                positions.RemoveAt(i);
                            }
                        }
                    }
                }

                if (positions.Count > 0)
                {
                    // Random.Range with int arguments excludes the upper bound, so each remaining
                    // index can be chosen.
                    var finalPos = positions[UnityEngine.Random.Range(0, positions.Count)];

                    // The image prefab is loaded from Resources using the path in imageSrc,
                    // instantiated, initialised from the info and placed at the chosen origin.
                    HiddenImage hidden = Instantiate(Resources.Load<HiddenImage>(imageInfo.imageParams.imageSrc));
                    hidden.Init(imageInfo);
                    hidden.SetPositionOnBoard((int)finalPos.x, (int)finalPos.y);

                    hiddedImages.Add(hidden);
                }
            }
        }

        // Lupy gameplay covers every non-hole cell with a T_DARK gem and registers each dark gem
        // as a cover on every placed hidden image.
        if (currentGamePlay != null && currentGamePlay.gameplayType == GamePlayType.Lupy)
        {
            BoardArrDarks = new Gem[width, height];
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    Gem g = getCell(i, j);
                    if (g != null && g.Type != Gem.TYPE.T_HOLE)
                    {
                        Gem dark = AddGemOnBoard(i, j, Gem.TYPE.T_DARK);
                        for (int k = 0; k < hiddedImages.Count; k++)
                        {
                            hiddedImages[k].AddCover(dark);

                        }
                    }
                }
            }
        }
        lastPowerGemInfo.Reset();

        initBlink();

        // InputCellsBegan only reacts in ST_DONOTHING or ST_POWER_WORKING, so taps are ignored
        // until another state is set.
        State = STATE.ST_INVALID;

        if (currentGamePlay != null)
            currentGamePlay.ResetTasks();

        // The dark-field task's target is the number of non-null dark gems on the board.
        var darktaskQ = currentGamePlay.GetTask_ClearDarkFields();
        if (darktaskQ != null)
        {
            int gcount = 0;
            for (int i = 0; i < BOARD_WIDTH; i++)
            {
                for (int j = 0; j < BOARD_HEIGHT; j++)
                {
                    Gem gDark = BoardArrDarks[i, j];
                    if (gDark != null)
                        gcount += 1;
                }
            }
            darktaskQ.Initialize(gcount);
        }

        // The uncover task's target equals the number of images actually placed; a count of zero
        // is logged as an error for this level.
        if (task_UncoverImages != null)
        {
            task_UncoverImages.Initialize(hiddedImages.Count);

            if (hiddedImages.Count <= 0)
                Debug.LogError("hiddedImages.Count <= 0 " + currentGamePlay.name);
        }

        winFailRamka.HideRamka(null);

        // The goals frame and the in-game frame are initialised here only when no tutorial
        // started; powerups are initialised in both cases.
        tutorialStarted = ASimpleSingleton<TutorialsManager>.Instance.StartFromFirstValid(currentGamePlay.TUTORIAL_NAME);
        if (!tutorialStarted)
        {
            uiRamkaGoals.Initialize(currentGamePlay);
            inGameRamka.Initialize(currentGamePlay);
        }
        powerLogic.InitializePowerups(currentGamePlay.powersups);
    }

    /// <summary>
    /// Lists every non-hole cell that can serve as the top-left origin of the image, meaning each
    /// cell in its cellWidth by cellHeight footprint exists and is not a hole. The scan keeps
    /// checking after the first bad cell, returns each origin as the gem's own X and Y, and ignores
    /// images already placed, unlike the placement in Start.
    /// </summary>
    public List<Vector2> possibleImagePositions(HiddenImage hiddenImage)
    {
        List<Vector2> listPositions = new List<Vector2>();

        for (int i = 0; i < this.width; i++)
        {
            for (int j = 0; j < this.height; j++)
            {
                Gem g = getCell(i, j);
                if (g != null && g.Type != Gem.TYPE.T_HOLE)
                {
                    bool isGood = true;

                    for (int k = 0; k < hiddenImage.cellWidth; k++)
                    {
                        for (int l = 0; l < hiddenImage.cellHeight; l++)
                        {
                            Gem check = this.getCell(i + k, j + l);
                            if (check == null || check.Type == Gem.TYPE.T_HOLE)
                            {
                                isGood = false;
                            }
                        }
                    }

                    if (isGood)
                    {
                        listPositions.Add(new Vector2(g.X, g.Y));
                    }
                }
            }
        }

        return listPositions;
    }

    /// <summary>
    /// Same scan as the overload above, but the footprint size comes from imageInfo.imageParams.
    /// </summary>
    public List<Vector2> possibleImagePositions(ImageInfo imageInfo)
    {
        List<Vector2> listPositions = new List<Vector2>();

        for (int i = 0; i < this.width; i++)
        {
            for (int j = 0; j < this.height; j++)
            {
                Gem g = getCell(i, j);
                if (g != null && g.Type != Gem.TYPE.T_HOLE)
                {
                    bool isGood = true;

                    for (int k = 0; k < imageInfo.imageParams.Width; k++)
                    {
                        for (int l = 0; l < imageInfo.imageParams.Height; l++)
                        {
                            Gem check = this.getCell(i + k, j + l);
                            if (check == null || check.Type == Gem.TYPE.T_HOLE)
                            {
                                isGood = false;
                            }
                        }
                    }

                    if (isGood)
                    {
                        listPositions.Add(new Vector2(g.X, g.Y));
                    }
                }
            }
        }

        return listPositions;
    }

    public void StartGame()
    {
        // Any hint shown earlier is removed before the round is re-evaluated.
        clearHint();
        powersUsed.Clear();

        Declarations.CELL_SPEED = Declarations.CELL_SPEED_BASE;

        wasExtraScoreAdded = false;
        specialsDestroyed = false;

        // ST_CHECK_GAME is the state the round starts in whenever GetHint finds a move.
        State = STATE.ST_CHECK_GAME;
        isGameWin = false;
        END_GAME = false;

        finishTurns = -1;
        TweenMove.enabled = false;
        TweenTime.enabled = false;

        if (!this.ShufflingHud.isSuccess)
            this.ShufflingHud.isSuccess = true;

        // A null hint means there is no available move. The board enters ST_SHUFFLING and is
        // shuffled, and if ShuffleAll reports failure, the round ends as out of moves.
        if (GetHint() == null)
        {
            this.ShufflingHud.Lunch();
            State = STATE.ST_SHUFFLING;

            if (!ShuffleAll())
            {
                OnOutOfMoves();
            }
        }
    }

    //debug methods
    public void Debug_ForceWin()
    {
        // Needs five calls before forcing a result; the counter then restarts from zero.
        taps++;

        if (taps >= 5)
        {
            taps = 0;
            isGameWin = true;
            END_GAME = true;
            OnGameWin();
        }
    }

    public void Debug_ForceLose()
    {
        taps++;
        if (taps >= 5)
        {
            taps = 0;
            isGameWin = false;
            END_GAME = true;
            // The loss follows the level's limit: a moves task ends the game as out of moves,
            // otherwise it ends as out of time.
            if (currentGamePlay.GetTask_MovesLeft() != null)
            {
                OnOutOfMoves();
            }
            else
            {
                OnOutOfTime();
            }
        }
    }

    public void RestartWithMoves(int addMoves)
    {
        specialsDestroyed = false;
        ResetTweensMoveTime();
        finishTurns = -1;
        isGameWin = false;
        END_GAME = false;

        Task_MovesLeft MovesLeftTask = currentGamePlay.GetTask_MovesLeft();
        if (MovesLeftTask != null)
        {
            // Subtracts addMoves from the task's curValue; for example, curValue 20 with addMoves
            // 5 becomes 15. The move display is then refreshed and the task marked in progress
            // again.
            currentGamePlay.GetTask_MovesLeft().curValue -= addMoves;
            inGameRamka.UpdateMoveValueFromTask();
            currentGamePlay.GetTask_MovesLeft().state = TaskStates.InProgress;
            currentGamePlay.isFinished = false;
            Debug.Log("RestartWithMoves");
        }
 

        // Going back to ST_CHECK_GAME and re-enabling the pause toggle undoes what the end
        // handlers set.
        State = STATE.ST_CHECK_GAME;

        UnblockPauseMenu();

    }

    public void RestartWithTime(int addTime)
    {
        specialsDestroyed = false;
        ResetTweensMoveTime();

        finishTurns = -1;
        isGameWin = false;
        END_GAME = false;

        // Time is given back only in Endless mode, by passing the negated amount to the time
        // field; other modes only reset the flags and state.
        if (currentGamePlay.mode == GameMode.Endless)
        {
            inGameRamka.timeField.UpdateTime(-addTime);
            currentGamePlay.GetTask_TimeLeft().state = TaskStates.InProgress;
            currentGamePlay.isFinished = false;
            
            Debug.Log("RestartWithTime");
        }
       

        State = STATE.ST_CHECK_GAME;

        UnblockPauseMenu();
    }

    /// <summary>
    /// Clears and disables the pause toggle and hides the pause frame, so the game cannot be paused
    /// while a result frame is shown.
    /// </summary>
    private void BlockPauseMenu()
    {
        ASimpleSingleton<HUDGameplay>.Instance.uiPauseRamka.pauseToggle.value = false;
        ASimpleSingleton<HUDGameplay>.Instance.uiPauseRamka.pauseToggle.enabled = false;
        ASimpleSingleton<HUDGameplay>.Instance.uiPauseRamka.HideRamka(null);
        isPaused = false;
    }

    private void UnblockPauseMenu()
    {
        ASimpleSingleton<HUDGameplay>.Instance.uiPauseRamka.pauseToggle.enabled = true;
        isPaused = false;
    }

    /// <summary>
    /// Endless mode gets the win/fail frame, Story mode gets the dialog frame, and any other mode
    /// gets no frame. The lose sound, theme fade, pause lock and end-game event follow in every
    /// case.
    /// </summary>
    private void OnOutOfMoves()
    {
        state = STATE.ST_END_GAME;

        finishTurns = -1;
        ResetTweensMoveTime();

        if(currentGamePlay.mode == GameMode.Endless)
        {
            winFailRamka.Initialize(currentGamePlay, this.isGameWin);
        }else if(currentGamePlay.mode == GameMode.Story)
        {
            uiDialogRamka.Initialize(currentGamePlay, this.isGameWin);
        }

        MonoBehaviourSingleton<SndManager>.Instance.PlayLoseLevel();
        MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_GAMEPLAY, 2f);
        BlockPauseMenu();

        EventManager.Trigger_OnGameplayEvent_EndGame(this);
    }

    /// <summary>
    /// Runs the same sequence as OnOutOfMoves, differing only in which caller reaches it.
    /// </summary>
    private void OnOutOfTime()
    {
        state = STATE.ST_END_GAME;

        finishTurns = -1;
        ResetTweensMoveTime();

        if (currentGamePlay.mode == GameMode.Endless)
        {
            winFailRamka.Initialize(currentGamePlay, this.isGameWin);
        }
        else if (currentGamePlay.mode == GameMode.Story)
        {
            uiDialogRamka.Initialize(currentGamePlay, this.isGameWin);
        }

        MonoBehaviourSingleton<SndManager>.Instance.PlayLoseLevel();
        MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_GAMEPLAY, 2f);
        BlockPauseMenu();

        EventManager.Trigger_OnGameplayEvent_EndGame(this);
    }

    /// <summary>
    /// Picks the frame from the mode and isGameWin: a lost Story game gets the dialog frame, and
    /// every other case gets the win/fail frame. The level is marked finished and the win sound
    /// plays even when isGameWin is false.
    /// </summary>
    public void OnGameWin()
    {
        ResetTweensMoveTime();

        finishTurns = -1;
        state = STATE.ST_END_GAME;

        if(currentGamePlay.mode == GameMode.Story && isGameWin == false)
        {
            uiDialogRamka.Initialize(currentGamePlay, this.isGameWin);
        }
        else if(currentGamePlay.mode == GameMode.Story && isGameWin == true)
        {
            winFailRamka.Initialize(currentGamePlay, this.isGameWin);
        }
        else
        {
            winFailRamka.Initialize(currentGamePlay, this.isGameWin);
        }

        currentGamePlay.isFinished = true;
        MonoBehaviourSingleton<SndManager>.Instance.PlayWinLevel();
        MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.T_GAMEPLAY, 2f);
        BlockPauseMenu();

        EventManager.Trigger_OnGameplayEvent_EndGame(this);
    }

    public void InputCellsBegan(GameObject HitCell)
    {
        // While paused, taps are dropped in every state.
        if (isPaused)
            return;

        // From idle, a tap starts a new selection. Per-selection lists, the current power and the
        // counter are cleared before the tapped object is checked.
        if (State == STATE.ST_DONOTHING)
        {
            clearHint();

            State = STATE.ST_SELECTING;

            currentPower = GemRenderer.POWER.NONE;
            selectedCells.Clear();
            selectedCellsInfo.Clear();
            toDestroyCells.Clear();
            powerGems.Clear();

            selectionCount = 0;

            Gem g = HitCell.GetComponent<Gem>();
            if (null != g && g.IsSelectable())
            {
                // Records the first gem's type alongside the selection.
                selectedType = g.Type;
                g.Select(true);

                selectedCells.Add(g);

                selectionCount = 1;

                selectGemSnd();

                if (selectShader)
                {
                    blowScreenEffect.PlayBlow(g.transform.position, 2f, 0.1f, 0.15f, 0.05f, 0.05f, 10f, false);
                }

                // Power gems other than COLORFUL are also collected in powerGems.
                if (g.PowerType != GemRenderer.POWER.NONE && g.PowerType != GemRenderer.POWER.COLORFUL)
                {
                    powerGems.Add(g);
                }

                // At this point the loop covers only the one gem just added, queuing what it
                // destroys.
                for (int i = 0; i < selectedCells.Count; i++)
                {
                    AddGemsToDestroy(selectedCells[i], null, true);
                }

                // Selection colouring and desaturation start only when a selectable gem was hit.
                ColorizedSelect(false);

                saturateLogic.StartSaturate(true);

            }
            else if (State == STATE.ST_SELECTING)
            {
                State = STATE.ST_DONOTHING;
            }
        }
        else if (State == STATE.ST_POWER_WORKING)
        {
            // While a powerup waits for a target, the tap clears the selection state and is passed
            // to selectedPower as clickedCell; taps in any other state are ignored.
            selectionCount = 0;

            currentPower = GemRenderer.POWER.NONE;
            selectedCells.Clear();
            selectedCellsInfo.Clear();
            toDestroyCells.Clear();
            powerGems.Clear();

            this.clickedCell = HitCell.GetComponent<Gem>();


            Debug.Log("selectedCell: " + clickedCell);
            selectedPower.ClickedGem(this.clickedCell);
        }
    }
}
