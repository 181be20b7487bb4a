/*
 * Keeps reusable pools of gem objects, one pool per gem kind, plus pools for blow effects, clock
 * blow effects and babelki effects, so gameplay code takes and returns instances instead of
 * creating and destroying them. Awake finds one anchor child per kind, reads the current gameplay
 * to size some pools, and fills each free list with inactive-looking clones parked at the trash
 * position. Each get method moves an object from the front of a free list to the end of the
 * matching use list, cloning one more when the free list is empty. The clean methods move it back.
 * Awake must run before any get call, and GameManager.Instance must already be set when it does.
 */
using UnityEngine;
using System.Collections.Generic;

public class GemsManager : MonoBehaviourSingleton<GemsManager> {

    public GameObject lupaEffect;

    /// <summary>
    /// Gem prefabs set in the inspector; cloneGems uses GetComponent&lt;Gem&gt; on each clone
    /// without a null check, so every one of these must carry a Gem component.
    /// </summary>
    public GameObject GemRed;
    public GameObject GemBlue;
    public GameObject GemYellow;
    public GameObject GemGreen;
    public GameObject GemWhite;
    public GameObject GemColorful;
    /// <summary>
    /// GemBlow and GemClockBlow must carry a GemBlow component and Babelkieffect a BabelkiEffect
    /// component, since the clone methods call Clean on the result straight away.
    /// </summary>
    public GameObject GemBlow;
    public GameObject GemClockBlow;
    public GameObject Mud;
    public GameObject Babelkieffect;
    public GameObject Clock;
    public GameObject Lupa;
    public GameObject Dark;
    public GameObject Ash;
    public GameObject Stone;
    public GameObject Unicolor;
    public GameObject Bomb;
    public GameObject LightBulbGem;
    public GameObject KeyGem;
    public GameObject PuzzleGem;

    /// <summary>
    /// Parent transforms for each kind's clones, found by child name in Awake; if a child is
    /// missing FindChild yields null and the clones of that kind end up at the scene root.
    /// </summary>
    Transform anchorRed;
    Transform anchorBlue;
    Transform anchorYellow;
    Transform anchorGreen;
    Transform anchorWhite;
    Transform anchorColorful;
    Transform anchorBlow;
    Transform anchorBabelki;
    Transform anchorMud;
    Transform anchorClock;
    Transform anchorLupa;
    Transform anchorDark;
    Transform anchorAsh;
    Transform anchorStone;
    Transform anchorUnicolor;
    Transform anchorBomb;
    Transform anchorLightBulb;
    Transform anchorKey;
    Transform anchorPuzzle;

    /// <summary>
    /// Counters of how many instances of each kind exist in total; a zero means nothing is made up
    /// front and the pool only grows on demand, one object per empty take.
    /// </summary>
    int colorfulSize = 0;
    int mudSize = 0;
    int sizeClock = 0;
    int sizeLupa = 0;
    int sizeDark = 0;
    int sizeAsh = 0;
    int sizeStone = 0;
    int sizeUnicolor = 0;
    int sizeBomb = 0;
    int sizeLightBulb = 0;
    int sizeKey = 0;
    int sizePuzzle = 0;
    int sizeClockBlow = 0;

    /// <summary>
    /// The five basic colours start with 24 clones each, so the first 24 takes of a colour need no
    /// Instantiate.
    /// </summary>
    int sizeRed = 24;
    int sizeGreen = 24;
    int sizeBlue = 24;
    int sizeWhite = 24;
    int sizeYellow = 24;
    /// <summary>
    /// Paired lists per kind: free holds parked objects ready for reuse, use holds objects handed
    /// out. The getters check after every take that the two counts add up to the kind's size
    /// counter.
    /// </summary>
    List<Gem> poolFreeRed = new List<Gem>();
    List<Gem> poolUseRed = new List<Gem>();
    List<Gem> poolFreeBlue = new List<Gem>();
    List<Gem> poolUseBlue = new List<Gem>();
    List<Gem> poolFreeYellow = new List<Gem>();
    List<Gem> poolUseYellow = new List<Gem>();
    List<Gem> poolFreeGreen = new List<Gem>();
    List<Gem> poolUseGreen = new List<Gem>();
    List<Gem> poolFreeWhite = new List<Gem>();
    List<Gem> poolUseWhite = new List<Gem>();
    List<Gem> poolFreeColorful = new List<Gem>();
    List<Gem> poolUseColorful = new List<Gem>();
    List<Gem> poolFreeMud = new List<Gem>();
    List<Gem> poolUseMud = new List<Gem>();

    List<Gem> poolFreeClock = new List<Gem>();
    List<Gem> poolUseClock = new List<Gem>();
    List<Gem> poolFreeLupa = new List<Gem>();
    List<Gem> poolUseLupa = new List<Gem>();
    List<Gem> poolFreeDark = new List<Gem>();
    List<Gem> poolUseDark = new List<Gem>();
    List<Gem> poolFreeAsh = new List<Gem>();
    List<Gem> poolUseAsh = new List<Gem>();
    List<Gem> poolFreeStone = new List<Gem>();
    List<Gem> poolUseStone = new List<Gem>();

    List<Gem> poolFreeUnicolor = new List<Gem>();
    List<Gem> poolUseUnicolor = new List<Gem>();
    List<Gem> poolFreeBomb = new List<Gem>();
    List<Gem> poolUseBomb = new List<Gem>();
    List<Gem> poolFreeLightBulb = new List<Gem>();
    List<Gem> poolUseLightBulb = new List<Gem>();
    List<Gem> poolFreeKey = new List<Gem>();
    List<Gem> poolUseKey = new List<Gem>();
    List<Gem> poolFreePuzzle = new List<Gem>();
    List<Gem> poolUsePuzzle = new List<Gem>();

    /// <summary>
    /// The general blow pool starts with 24 clones; the clock blow pool shares its anchor but keeps
    /// separate lists and starts at zero.
    /// </summary>
    int sizeBlow = 24;
    List<GemBlow> poolFreeBlow = new List<GemBlow>();
    List<GemBlow> poolUseBlow = new List<GemBlow>();

    List<GemBlow> poolFreeClockBlow = new List<GemBlow>();
    List<GemBlow> poolUseClockBlow = new List<GemBlow>();

    /// <summary>
    /// Babelki effects are pooled like the blow effects and also parented under the blow anchor.
    /// </summary>
    int sizeBabelki = 24;
    List<BabelkiEffect> poolFreeBabelki = new List<BabelkiEffect>();
    List<BabelkiEffect> poolUseBabelki = new List<BabelkiEffect>();

    /// <summary>
    /// Parking spot, far from the origin, where every idle pooled object is moved after creation
    /// and after each clean.
    /// </summary>
    Vector3 trash = new Vector3(-1000.0f, 1000.0f, 0.0f);



    /// <summary>
    /// Finds the anchors, sizes the optional pools from the current gameplay, then pre-creates
    /// every pool; the anchors must be found first because the clone calls parent to them.
    /// </summary>
    void Awake ()
    {
        anchorRed = transform.FindChild ("Red");
        anchorBlue = transform.FindChild ("Blue");
        anchorYellow = transform.FindChild ("Yellow");
        anchorGreen = transform.FindChild ("Green");
        anchorWhite = transform.FindChild ("White");
        anchorBlow = transform.FindChild ("Blow");
        anchorColorful = transform.FindChild ("Colorful");
        anchorMud = transform.FindChild ("Mud");
        anchorBabelki = transform.FindChild ("Babelki");
        anchorClock = transform.FindChild ("Clock");
        anchorLupa = transform.FindChild ("Lupa");
        anchorDark = transform.FindChild ("Dark");
        anchorAsh = transform.FindChild ("Ash");
        anchorStone = transform.FindChild ("Stone");
        anchorUnicolor = transform.FindChild ("Unicolor");
        anchorBomb = transform.FindChild ("Bomb");
        anchorLightBulb = transform.FindChild ("LightBulb");
        anchorKey = transform.FindChild ("Key");
        anchorPuzzle = transform.FindChild ("Puzzle");

        // Only when a gameplay is present do the optional pools get a head start; with none,
        // bombs, clocks and lupas start at zero and grow on demand.
        GameInfoBase currentGameInfo = GameManager.Instance.currentGameplay;
        if (currentGameInfo != null)
        {
            // Example: with bomb logic active, sizeBomb goes from 0 to 5 and five bombs are cloned
            // below; otherwise the first bomb take clones one.
            if(currentGameInfo.bombLogic.isActive)
                sizeBomb += 5;

            // A time-left task gives ten clock gems up front, and active lupy logic gives ten lupa
            // gems.
            if (currentGameInfo.GetTask_TimeLeft() != null)
                sizeClock += 10;
            if (currentGameInfo.lupyLogic.isActive)
                sizeLupa += 10;
        }

        // Uses the size counters as they stand after the adjustments above, so each counter
        // matches the number of clones put in its free list.
        cloneGems (anchorRed, GemRed, Gem.TYPE.T_RED, sizeRed);
        cloneGems (anchorBlue, GemBlue, Gem.TYPE.T_BLUE, sizeBlue);
        cloneGems (anchorYellow, GemYellow, Gem.TYPE.T_YELLOW, sizeYellow);
        cloneGems (anchorGreen, GemGreen, Gem.TYPE.T_GREEN, sizeGreen);
        cloneGems (anchorWhite, GemWhite, Gem.TYPE.Y_WHITE, sizeWhite);
        cloneGems(anchorColorful, GemColorful, Gem.TYPE.T_COLORFUL, colorfulSize);
        cloneGems(anchorMud, Mud, Gem.TYPE.T_MUD, mudSize);
        cloneGems(anchorClock, Clock, Gem.TYPE.T_CLOCK, sizeClock);
        cloneGems(anchorLupa, Lupa, Gem.TYPE.T_LUPA, sizeLupa);
        cloneGems(anchorDark, Dark, Gem.TYPE.T_DARK, sizeDark);
        cloneGems(anchorAsh, Ash, Gem.TYPE.T_ASH, sizeAsh);
        cloneGems(anchorStone, Stone, Gem.TYPE.T_STONE, sizeStone);
        cloneGems(anchorUnicolor, Unicolor, Gem.TYPE.T_UNICOLOR, sizeUnicolor);
        cloneGems(anchorBomb, Bomb, Gem.TYPE.T_BOMB, sizeBomb);
        cloneGems(anchorLightBulb, LightBulbGem, Gem.TYPE.T_LIGHTBULB, sizeLightBulb);
        cloneGems(anchorKey, KeyGem, Gem.TYPE.T_KEY, sizeKey);
        cloneGems(anchorPuzzle, PuzzleGem, Gem.TYPE.T_KEY, sizePuzzle);

        // T_INVALID here only steers the clones into the general blow list; any type other than
        // T_CLOCK does the same.
        CloneGemBlow (GemBlow, Gem.TYPE.T_INVALID, sizeBlow);
        CloneGemBlow (GemClockBlow, Gem.TYPE.T_CLOCK, sizeClockBlow);
        CloneBabelki (sizeBabelki);
    }

    /// <summary>
    /// Creates customSize blow effects, cleans them, names them "Blow", parents them under the blow
    /// anchor and parks them; the type only decides between the clock list and the general list.
    /// The size counters are left to the caller.
    /// </summary>
    void CloneGemBlow (GameObject prefab, Gem.TYPE type, int customSize)
    {
        for (int i = 0; i < customSize; i++)
        {
            GameObject go = Instantiate (prefab);
            GemBlow gem = go.GetComponent<GemBlow> ();
            // Clean runs on each fresh clone so it enters the free list in the same state as a
            // returned one.
            gem.Clean ();
            gem.name = "Blow";
            gem.transform.parent = anchorBlow;
            gem.transform.position = trash;
            if (type == Gem.TYPE.T_CLOCK)
                poolFreeClockBlow.Add (gem);
            else
                poolFreeBlow.Add (gem);
        }
    }

    /// <summary>
    /// Creates customSize babelki effects from Babelkieffect and adds them to the free list; like
    /// the other clone methods it leaves sizeBabelki to the caller.
    /// </summary>
    void CloneBabelki (int customSize)
    {
        for (int i = 0; i < customSize; i++)
        {
            GameObject go = Instantiate (Babelkieffect);
            BabelkiEffect gem = go.GetComponent<BabelkiEffect> ();
            gem.Clean ();
            gem.name = "BabelkiEffect";
            gem.transform.parent = anchorBlow;
            gem.transform.position = trash;
            poolFreeBabelki.Add (gem);
        }
    }

    /// <summary>
    /// Instantiates customSize copies of the prefab, cleans each, parents it under the anchor,
    /// parks it at trash and appends it to the free list picked by type. It never changes a size
    /// counter, so each caller that grows a pool increments the counter after the call. Example:
    /// cloneGems(anchorRed, GemRed, T_RED, 1) with 0 free and 24 in use leaves 1 free; sizeRed then
    /// becomes 25, matching the sum. A type matching no branch still creates and parks the clone
    /// but adds it to no list.
    /// </summary>
    void cloneGems (Transform anchor, GameObject prefab, Gem.TYPE type, int customSize)
    {
        int size = customSize;
        for (int i = 0; i < size; i++)
        {
            GameObject go = Instantiate (prefab);
            Gem gem = go.GetComponent<Gem> ();
            gem.Clean ();
            gem.transform.parent = anchor;
            gem.transform.position = trash;
            if (type == Gem.TYPE.T_RED)
                poolFreeRed.Add (gem);
            else if (type == Gem.TYPE.T_BLUE)
                poolFreeBlue.Add (gem);
            else if (type == Gem.TYPE.T_YELLOW)
                poolFreeYellow.Add (gem);
            else if (type == Gem.TYPE.T_GREEN)
                poolFreeGreen.Add (gem);
            else if (type == Gem.TYPE.Y_WHITE)
                poolFreeWhite.Add (gem);
            else if (type == Gem.TYPE.T_COLORFUL)
                poolFreeColorful.Add (gem);
            else if (type == Gem.TYPE.T_MUD)
                poolFreeMud.Add (gem);
            else if (type == Gem.TYPE.T_CLOCK)
                poolFreeClock.Add (gem);
            else if (type == Gem.TYPE.T_LUPA)
                poolFreeLupa.Add (gem);
            else if (type == Gem.TYPE.T_DARK)
                poolFreeDark.Add (gem);
            else if (type == Gem.TYPE.T_ASH)
                poolFreeAsh.Add (gem);
            else if (type == Gem.TYPE.T_STONE)
                poolFreeStone.Add (gem);
            else if (type == Gem.TYPE.T_UNICOLOR)
                poolFreeUnicolor.Add (gem);
            else if (type == Gem.TYPE.T_BOMB)
                poolFreeBomb.Add (gem);
            else if (type == Gem.TYPE.T_LIGHTBULB)
                poolFreeLightBulb.Add (gem);
            else if (type == Gem.TYPE.T_KEY)
                poolFreeKey.Add (gem);
            else if (type == Gem.TYPE.T_PUZZLE)
                poolFreePuzzle.Add(gem);
        }
    }

    /// <summary>
    /// These getters return the live use lists, not copies: callers see every later take and clean,
    /// and any change they make to a list upsets the free-plus-use count that the getters check.
    /// </summary>
    public List<Gem> GetBombsInUse ()
    {
        return poolUseBomb;
    }

    public List<Gem> GetKeysInUse ()
    {
        return poolUseKey;
    }

    public List<Gem> GetPuzzlesInUse()
    {
        return poolUsePuzzle;
    }

    public List<Gem> GetLightbulbsInUse ()
    {
        return poolUseLightBulb;
    }

    public List<Gem> GetRedInUse ()
    {
        return poolUseRed;
    }

    public List<Gem> GetGreenInUse ()
    {
        return poolUseGreen;
    }

    public List<Gem> GetBlueInUse ()
    {
        return poolUseBlue;
    }

    public List<Gem> GetWhiteInUse ()
    {
        return poolUseWhite;
    }

    public List<Gem> GetYellowInUse ()
    {
        return poolUseYellow;
    }

    /// <summary>
    /// Hands out one of the five basic colours picked at random, growing that colour's pool by one
    /// when its free list is empty, and activates the gem before returning it.
    /// </summary>
    public Gem GetGem ()
    {
        Gem result = null;
        // The integer overload of Random.Range excludes its upper bound, so number is 0 to 4 and
        // each branch below has a one-in-five chance.
        int number = Random.Range (0, 5);
        if (number == 0)
        {
            // Grows the pool only on an empty free list, so sizeRed counts every red gem ever
            // created and never shrinks.
            if (poolFreeRed.Count <= 0)
            {
                cloneGems (anchorRed, GemRed, Gem.TYPE.T_RED, 1);
                // Incremented after the clone so the count check below compares against the new
                // total.
                sizeRed++;
            }

            // Takes from the front while returns are appended at the back, so the gem that has
            // waited longest in the free list is reused first.
            result = poolFreeRed [0];
            poolFreeRed.RemoveAt (0);
            poolUseRed.Add (result);
            // The count check only logs an error; the gem is still handed out if the sum
            // disagrees.
            if ((poolFreeRed.Count + poolUseRed.Count) != sizeRed)
                Debug.LogError ("Wrong size");
        }
        else if (number == 1)
        {
            if (poolFreeBlue.Count <= 0)
            {
                cloneGems (anchorBlue, GemBlue, Gem.TYPE.T_BLUE, 1);
                sizeBlue++;
            }

            result = poolFreeBlue [0];
            poolFreeBlue.RemoveAt (0);
            poolUseBlue.Add (result);
            if ((poolFreeBlue.Count + poolUseBlue.Count) != sizeBlue)
                Debug.LogError ("Wrong size");
        }
        else if (number == 2)
        {
            if (poolFreeYellow.Count <= 0)
            {
                cloneGems (anchorYellow, GemYellow, Gem.TYPE.T_YELLOW, 1);
                sizeYellow++;
            }

            result = poolFreeYellow [0];
            poolFreeYellow.RemoveAt (0);
            poolUseYellow.Add (result);
            if ((poolFreeYellow.Count + poolUseYellow.Count) != sizeYellow)
                Debug.LogError ("Wrong size");
        }
        else if (number == 3)
        {
            if (poolFreeGreen.Count <= 0)
            {
                cloneGems (anchorGreen, GemGreen, Gem.TYPE.T_GREEN, 1);
                sizeGreen++;
            }

            result = poolFreeGreen [0];
            poolFreeGreen.RemoveAt (0);
            poolUseGreen.Add (result);
            if ((poolFreeGreen.Count + poolUseGreen.Count) != sizeGreen)
                Debug.LogError ("Wrong size");
        }
        else if (number == 4)
        {
            if (poolFreeWhite.Count <= 0)
            {
                cloneGems (anchorWhite, GemWhite, Gem.TYPE.Y_WHITE, 1);
                sizeWhite++;
            }

            result = poolFreeWhite [0];
            poolFreeWhite.RemoveAt (0);
            poolUseWhite.Add (result);
            if ((poolFreeWhite.Count + poolUseWhite.Count) != sizeWhite)
                Debug.LogError ("Wrong size");
        }

        // The implicit bool of a Unity object is false for null or destroyed objects, so
        // activation is skipped rather than throwing.
        if (result)
            result.gameObject.SetActive (true);
        return result;
    }

    /// <summary>
    /// Same take-or-grow steps as GetGem, but for the kind given; a type with no branch here, such
    /// as T_INVALID, leaves result null and the method returns null without creating anything.
    /// </summary>
    public Gem GetGemByType (Gem.TYPE type)
    {
        Gem result = null;
        if (type == Gem.TYPE.T_COLORFUL)
        {
            // Colorful starts at zero, so every first take of a level clones one and raises
            // colorfulSize to match.
            if (poolFreeColorful.Count <= 0)
            {
                cloneGems (anchorColorful, GemColorful, Gem.TYPE.T_COLORFUL, 1);
                colorfulSize++;
            }

            result = poolFreeColorful [0];
            poolFreeColorful.RemoveAt (0);
            poolUseColorful.Add (result);
            if ((poolFreeColorful.Count + poolUseColorful.Count) != colorfulSize)
                Debug.LogError ("Wrong size");
        }
        else if (type == Gem.TYPE.T_RED)
        {
            if (poolFreeRed.Count <= 0)
            {
                cloneGems (anchorRed, GemRed, Gem.TYPE.T_RED, 1);
                sizeRed++;
            }

            result = poolFreeRed [0];
            poolFreeRed.RemoveAt (0);
            poolUseRed.Add (result);
            if ((poolFreeRed.Count + poolUseRed.Count) != sizeRed)
                Debug.LogError ("Wrong size");
        }
        else if (type == Gem.TYPE.T_BLUE)
        {
            if (poolFreeBlue.Count <= 0)
            {
                cloneGems (anchorBlue, GemBlue, Gem.TYPE.T_BLUE, 1);
                sizeBlue++;
            }

            result = poolFreeBlue [0];
            poolFreeBlue.RemoveAt (0);
            poolUseBlue.Add (result);
            if ((poolFreeBlue.Count + poolUseBlue.Count) != sizeBlue)
                Debug.LogError ("Wrong size");
        }
        else if (type == Gem.TYPE.T_YELLOW)
        {
            if (poolFreeYellow.Count <= 0)
            {
                cloneGems (anchorYellow, GemYellow, Gem.TYPE.T_YELLOW, 1);
                sizeYellow++;
            }

            result = poolFreeYellow [0];
            poolFreeYellow.RemoveAt (0);
            poolUseYellow.Add (result);
            if ((poolFreeYellow.Count + poolUseYellow.Count) != sizeYellow)
                Debug.LogError ("Wrong size");
        }
        else if (type == Gem.TYPE.T_GREEN)
        {
            if (poolFreeGreen.Count <= 0)
            {
                cloneGems (anchorGreen, GemGreen, Gem.TYPE.T_GREEN, 1);
                sizeGreen++;
            }

            result = poolFreeGreen [0];
            poolFreeGreen.RemoveAt (0);
            poolUseGreen.Add (result);
            if ((poolFreeGreen.Count + poolUseGreen.Count) != sizeGreen)
                Debug.LogError ("Wrong size");
        }
        else if (type == Gem.TYPE.Y_WHITE)
        {
            if (poolFreeWhite.Count <= 0)
            {
                cloneGems (anchorWhite, GemWhite, Gem.TYPE.Y_WHITE, 1);
                sizeWhite++;
            }

            result = poolFreeWhite [0];
            poolFreeWhite.RemoveAt (0);
            poolUseWhite.Add (result);
            if ((poolFreeWhite.Count + poolUseWhite.Count) != sizeWhite)
                Debug.LogError ("Wrong size");
        }
        else if (type == Gem.TYPE.T_MUD)
        {
            if (poolFreeMud.Count <= 0)
            {
                cloneGems(anchorMud, Mud, Gem.TYPE.T_MUD, 1);
                mudSize++;
            }

            result = poolFreeMud[0];
            poolFreeMud.RemoveAt(0);
            poolUseMud.Add(result);
            if ((poolFreeMud.Count + poolUseMud.Count) != mudSize)
                Debug.LogError("Wrong size");
        }
        else if (type == Gem.TYPE.T_CLOCK)
        {
            if (poolFreeClock.Count <= 0)
            {
                cloneGems(anchorClock, Clock, Gem.TYPE.T_CLOCK, 1);
                sizeClock++;
            }

            result = poolFreeClock[0];
            poolFreeClock.RemoveAt(0);
            poolUseClock.Add(result);
            if ((poolFreeClock.Count + poolUseClock.Count) != sizeClock)
                Debug.LogError("Wrong size");
        }
        else if (type == Gem.TYPE.T_LUPA)
        {
            if (poolFreeLupa.Count <= 0)
            {
                cloneGems(anchorLupa, Lupa, Gem.TYPE.T_LUPA, 1);
                sizeLupa++;
            }

            result = poolFreeLupa[0];
            poolFreeLupa.RemoveAt(0);
            poolUseLupa.Add(result);
            if ((poolFreeLupa.Count + poolUseLupa.Count) != sizeLupa)
                Debug.LogError("Wrong size");
        }
        else if (type == Gem.TYPE.T_DARK)
        {
            if (poolFreeDark.Count <= 0)
            {
                cloneGems(anchorDark, Dark, Gem.TYPE.T_DARK, 1);
                sizeDark++;
            }

            result = poolFreeDark[0];
            poolFreeDark.RemoveAt(0);
            poolUseDark.Add(result);
            if ((poolFreeDark.Count + poolUseDark.Count) != sizeDark)
                Debug.LogError("Wrong size");
        }
        else if (type == Gem.TYPE.T_ASH)
        {
            if (poolFreeAsh.Count <= 0)
            {
                cloneGems(anchorAsh, Ash, Gem.TYPE.T_ASH, 1);
                sizeAsh++;
            }

            result = poolFreeAsh[0];
            poolFreeAsh.RemoveAt(0);
            poolUseAsh.Add(result);
            if ((poolFreeAsh.Count + poolUseAsh.Count) != sizeAsh)
                Debug.LogError("Wrong size");
        }
        else if (type == Gem.TYPE.T_STONE)
        {
            if (poolFreeStone.Count <= 0)
            {
                cloneGems(anchorStone, Stone, Gem.TYPE.T_STONE, 1);
                sizeStone++;
            }

            result = poolFreeStone[0];
            poolFreeStone.RemoveAt(0);
            poolUseStone.Add(result);
            if ((poolFreeStone.Count + poolUseStone.Count) != sizeStone)
                Debug.LogError("Wrong size");
        }
        else if (type == Gem.TYPE.T_UNICOLOR)
        {
            if (poolFreeUnicolor.Count <= 0)
            {
                cloneGems(anchorUnicolor, Unicolor, Gem.TYPE.T_UNICOLOR, 1);
                sizeUnicolor++;
            }

            result = poolFreeUnicolor[0];
            poolFreeUnicolor.RemoveAt(0);
            poolUseUnicolor.Add(result);
            if ((poolFreeUnicolor.Count + poolUseUnicolor.Count) != sizeUnicolor)
                Debug.LogError("Wrong size");
        }
        else if (type == Gem.TYPE.T_BOMB)
        {
            // The bomb pool may already hold five clones from Awake; past that it grows one at a
            // time like the rest.
            if (poolFreeBomb.Count <= 0)
            {
                cloneGems(anchorBomb, Bomb, Gem.TYPE.T_BOMB, 1);
                sizeBomb++;
            }

            result = poolFreeBomb[0];
            poolFreeBomb.RemoveAt(0);
            poolUseBomb.Add(result);
            if ((poolFreeBomb.Count + poolUseBomb.Count) != sizeBomb)
                Debug.LogError("Wrong size");
        }
        else if (type == Gem.TYPE.T_LIGHTBULB)
        {
            if (poolFreeLightBulb.Count <= 0)
            {
                cloneGems(anchorLightBulb, LightBulbGem, Gem.TYPE.T_LIGHTBULB, 1);
                sizeLightBulb++;
            }

            result = poolFreeLightBulb[0];
            poolFreeLightBulb.RemoveAt(0);
            poolUseLightBulb.Add(result);
            if ((poolFreeLightBulb.Count + poolUseLightBulb.Count) != sizeLightBulb)
                Debug.LogError("Wrong size");
        }
        else if (type == Gem.TYPE.T_KEY)
        {
            if (poolFreeKey.Count <= 0)
            {
                cloneGems(anchorKey, KeyGem, Gem.TYPE.T_KEY, 1);
                sizeKey++;
            }

            result = poolFreeKey[0];
            poolFreeKey.RemoveAt(0);
            poolUseKey.Add(result);
            if ((poolFreeKey.Count + poolUseKey.Count) != sizeKey)
                Debug.LogError("Wrong size");
        }
        else if (type == Gem.TYPE.T_PUZZLE)
        {
            if (poolFreePuzzle.Count <= 0)
            {
                cloneGems(anchorPuzzle, PuzzleGem, Gem.TYPE.T_PUZZLE, 1);
                sizePuzzle++;
            }

            result = poolFreePuzzle[0];
            poolFreePuzzle.RemoveAt(0);
            poolUsePuzzle.Add(result);
            if ((poolFreePuzzle.Count + poolUsePuzzle.Count) != sizePuzzle)
                Debug.LogError("Wrong size");
        }


        // Only a matched type gets here with a gem; activation happens on every take, so a
        // returned gem is made active again each time it is reused.
        if (result)
            result.gameObject.SetActive(true);
        return result;
    }

    /// <summary>
    /// Returns a gem to its kind's free list, picking the kind by the gem's TypeSolid, so that
    /// value must still name the pool the gem was taken from. Clean and the move to trash happen
    /// first, for every gem; one whose TypeSolid matches no branch is cleaned and parked but left
    /// in whatever lists hold it.
    /// </summary>
    public void CleanGem (Gem toCleanGem)
    {
		toCleanGem.Clean ();
		toCleanGem.transform.position = trash;
		//Red
		if (toCleanGem.TypeSolid == Gem.TYPE.T_RED) {
			// Both checks only log; the Remove and Add below run either way.
			if (!poolUseRed.Contains (toCleanGem))
				Debug.LogError ("Dont exist in UsePool");
			if (poolFreeRed.Contains (toCleanGem))
				Debug.LogError ("Exist in poolFree");
			// List.Remove returns false without throwing when the gem is absent, so a gem missing
			// from the use list is still appended to the free list.
			poolUseRed.Remove (toCleanGem);
			poolFreeRed.Add (toCleanGem);
		}
		//Blue
		else if (toCleanGem.TypeSolid == Gem.TYPE.T_BLUE) {
			if (!poolUseBlue.Contains (toCleanGem))
				Debug.LogError ("Dont exist in UsePool");
			if (poolFreeBlue.Contains (toCleanGem))
				Debug.LogError ("Exist in poolFree");
			poolUseBlue.Remove (toCleanGem);
			poolFreeBlue.Add (toCleanGem);
		} 
		//Yellow
		else if (toCleanGem.TypeSolid == Gem.TYPE.T_YELLOW) {
			if (!poolUseYellow.Contains (toCleanGem))
				Debug.LogError ("Dont exist in UsePool");
			if (poolFreeYellow.Contains (toCleanGem))
				Debug.LogError ("Exist in poolFree");
			poolUseYellow.Remove (toCleanGem);
			poolFreeYellow.Add (toCleanGem);
		} 
		//Green
		else if (toCleanGem.TypeSolid == Gem.TYPE.T_GREEN) {
			if (!poolUseGreen.Contains (toCleanGem))
				Debug.LogError ("Dont exist in UsePool");
			if (poolFreeGreen.Contains (toCleanGem))
				Debug.LogError ("Exist in poolFree");
			poolUseGreen.Remove (toCleanGem);
			poolFreeGreen.Add (toCleanGem);
		} 
		//White
		else if (toCleanGem.TypeSolid == Gem.TYPE.Y_WHITE) {
			if (!poolUseWhite.Contains (toCleanGem))
				Debug.LogError ("Dont exist in UsePool");
			if (poolFreeWhite.Contains (toCleanGem))
				Debug.LogError ("Exist in poolFree");
			poolUseWhite.Remove (toCleanGem);
			poolFreeWhite.Add (toCleanGem);
		}
		//Colorful
		else if (toCleanGem.TypeSolid == Gem.TYPE.T_COLORFUL) {
			if (!poolUseColorful.Contains (toCleanGem))
				Debug.LogError ("Dont exist in UsePool");
			if (poolFreeColorful.Contains (toCleanGem))
				Debug.LogError ("Exist in poolFree");
			poolUseColorful.Remove (toCleanGem);
			poolFreeColorful.Add (toCleanGem);
		}
        //Mud
        else if (toCleanGem.TypeSolid == Gem.TYPE.T_MUD)
        {
            if (!poolUseMud.Contains(toCleanGem))
                Debug.LogError("Dont exist in UsePool");
            if (poolFreeMud.Contains(toCleanGem))
                Debug.LogError("Exist in poolFree");
            poolUseMud.Remove(toCleanGem);
            poolFreeMud.Add(toCleanGem);
        }
        //Stone
        else if (toCleanGem.TypeSolid == Gem.TYPE.T_STONE)
        {
            if (!poolUseStone.Contains(toCleanGem))
                Debug.LogError("Dont exist in UsePool");
            if (poolFreeStone.Contains(toCleanGem))
                Debug.LogError("Exist in poolFree");
            poolUseStone.Remove(toCleanGem);
            poolFreeStone.Add(toCleanGem);
        }
        //Clock
        else if (toCleanGem.TypeSolid == Gem.TYPE.T_CLOCK)
        {
            if (!poolUseClock.Contains(toCleanGem))
                Debug.LogError("Dont exist in UsePool");
            if (poolFreeClock.Contains(toCleanGem))
                Debug.LogError("Exist in poolFree");
            poolUseClock.Remove(toCleanGem);
            poolFreeClock.Add(toCleanGem);
        }
        //Lupa
        else if (toCleanGem.TypeSolid == Gem.TYPE.T_LUPA)
        {
            if (!poolUseLupa.Contains(toCleanGem))
                Debug.LogError("Dont exist in UsePool");
            if (poolFreeLupa.Contains(toCleanGem))
                Debug.LogError("Exist in poolFree");
            poolUseLupa.Remove(toCleanGem);
            poolFreeLupa.Add(toCleanGem);
        }
        //Dark
        else if (toCleanGem.TypeSolid == Gem.TYPE.T_DARK)
        {
            if (!poolUseDark.Contains(toCleanGem))
                Debug.LogError("Dont exist in UsePool");
            if (poolFreeDark.Contains(toCleanGem))
                Debug.LogError("Exist in poolFree");
            poolUseDark.Remove(toCleanGem);
            poolFreeDark.Add(toCleanGem);
        }
        //Ash
        else if (toCleanGem.TypeSolid == Gem.TYPE.T_ASH)
        {
            if (!poolUseAsh.Contains(toCleanGem))
                Debug.LogError("Dont exist in UsePool");
            if (poolFreeAsh.Contains(toCleanGem))
                Debug.LogError("Exist in poolFree");
            poolUseAsh.Remove(toCleanGem);
            poolFreeAsh.Add(toCleanGem);
        }
        //Unicolor
        else if (toCleanGem.TypeSolid == Gem.TYPE.T_UNICOLOR)
        {
            if (!poolUseUnicolor.Contains(toCleanGem))
                Debug.LogError("Dont exist in UsePool");
            if (poolFreeUnicolor.Contains(toCleanGem))
                Debug.LogError("Exist in poolFree");
            poolUseUnicolor.Remove(toCleanGem);
            poolFreeUnicolor.Add(toCleanGem);
        }
        //Bomb
        else if (toCleanGem.TypeSolid == Gem.TYPE.T_BOMB)
        {
            if (!poolUseBomb.Contains(toCleanGem))
                Debug.LogError("Dont exist in UsePool");
            if (poolFreeBomb.Contains(toCleanGem))
                Debug.LogError("Exist in poolFree");
            poolUseBomb.Remove(toCleanGem);
            poolFreeBomb.Add(toCleanGem);
        }
        //Lightbulb
        else if (toCleanGem.TypeSolid == Gem.TYPE.T_LIGHTBULB)
        {
            if (!poolUseLightBulb.Contains(toCleanGem))
                Debug.LogError("Dont exist in UsePool");
            if (poolFreeLightBulb.Contains(toCleanGem))
                Debug.LogError("Exist in poolFree");
            poolUseLightBulb.Remove(toCleanGem);
            poolFreeLightBulb.Add(toCleanGem);
        }
        //Key
        else if (toCleanGem.TypeSolid == Gem.TYPE.T_KEY)
        {
            if (!poolUseKey.Contains(toCleanGem))
                Debug.LogError("Dont exist in UsePool");
            if (poolFreeKey.Contains(toCleanGem))
                Debug.LogError("Exist in poolFree");
            poolUseKey.Remove(toCleanGem);
            poolFreeKey.Add(toCleanGem);
        }
        //Puzzle Gem
        else if (toCleanGem.TypeSolid == Gem.TYPE.T_PUZZLE)
        {
            if (!poolUsePuzzle.Contains(toCleanGem))
                Debug.LogError("Dont exist in UsePool");
            if (poolFreePuzzle.Contains(toCleanGem))
                Debug.LogError("Exist in poolFree");
            poolUsePuzzle.Remove(toCleanGem);
            poolFreePuzzle.Add(toCleanGem);
        }
    }




    /// <summary>
    /// Hands out a clock blow effect for T_CLOCK and a general blow effect for any other type,
    /// growing the chosen pool by one when its free list is empty.
    /// </summary>
    public GemBlow GetGemBlow (Gem.TYPE type)
    {
        GemBlow result = null;
        if (type == Gem.TYPE.T_CLOCK)
        {
            if (poolFreeClockBlow.Count <= 0)
            {
                // The clock pool starts at zero, so the first clock blow of a level always clones
                // one and raises sizeClockBlow to 1.
                CloneGemBlow (GemClockBlow, type, 1);
                sizeClockBlow++;
            }

            result = poolFreeClockBlow [0];
            poolFreeClockBlow.RemoveAt (0);
            poolUseClockBlow.Add (result);
            if ((poolFreeClockBlow.Count + poolUseClockBlow.Count) != sizeClockBlow)
                Debug.LogError ("Wrong size Blow");
        }
        else
        {
            if (poolFreeBlow.Count <= 0)
            {
                // Passing the incoming non-clock type is enough to land the new clone in the
                // general list, since CloneGemBlow only tests for T_CLOCK.
                CloneGemBlow (GemBlow, type, 1);
                sizeBlow++;
            }

            result = poolFreeBlow [0];
            poolFreeBlow.RemoveAt (0);
            poolUseBlow.Add (result);
            if ((poolFreeBlow.Count + poolUseBlow.Count) != sizeBlow)
                Debug.LogError ("Wrong size Blow");
        }
        // Unlike the gem getters, no SetActive call is made on the effect before it is returned.
        return result;
    }

    /// <summary>
    /// Takes one babelki effect from the front of its free list, cloning one more when the list is
    /// empty, and checks the total against sizeBabelki.
    /// </summary>
    public BabelkiEffect GetBabelki ()
    {
        BabelkiEffect result = null;

        if (poolFreeBabelki.Count <= 0)
        {
            CloneBabelki (1);
            sizeBabelki++;
        }

        result = poolFreeBabelki [0];
        poolFreeBabelki.RemoveAt (0);
        poolUseBabelki.Add (result);
        if ((poolFreeBabelki.Count + poolUseBabelki.Count) != sizeBabelki)
            Debug.LogError ("Wrong size Babelki");


        return result;
    }

    /// <summary>
    /// Returns an effect to the general blow pool only; an effect taken with T_CLOCK must go back
    /// through CleanClockBlow, because this method checks and edits only the general lists.
    /// </summary>
    public void CleanGemBlow (GemBlow toCleanGemBlow)
    {
        toCleanGemBlow.Clean ();
        toCleanGemBlow.transform.position = trash;

        if (!poolUseBlow.Contains (toCleanGemBlow))
            Debug.LogError ("Dont exist in UsePool blow");
        if (poolFreeBlow.Contains (toCleanGemBlow))
            Debug.LogError ("Exist in poolFree blow");
        poolUseBlow.Remove (toCleanGemBlow);
        poolFreeBlow.Add (toCleanGemBlow);
    }

    /// <summary>
    /// Counterpart of GetGemBlow(T_CLOCK): cleans and parks the effect, then moves it from the
    /// clock use list to the clock free list. The checks log only, as in the other clean methods.
    /// </summary>
    public void CleanClockBlow (GemBlow toCleanGemBlow)
    {
        toCleanGemBlow.Clean ();
        toCleanGemBlow.transform.position = trash;

        if (!poolUseClockBlow.Contains (toCleanGemBlow))
            Debug.LogError ("Dont exist in UsePool blow");
        if (poolFreeClockBlow.Contains (toCleanGemBlow))
            Debug.LogError ("Exist in poolFree blow");
        poolUseClockBlow.Remove (toCleanGemBlow);
        poolFreeClockBlow.Add (toCleanGemBlow);
    }

    /// <summary>
    /// Cleans and parks a babelki effect, then moves it from the use list to the end of the free
    /// list, where it waits behind older returns.
    /// </summary>
    public void CleanBabelki (BabelkiEffect toCleanBabelki)
    {
        toCleanBabelki.Clean ();
        toCleanBabelki.transform.position = trash;

        if (!poolUseBabelki.Contains (toCleanBabelki))
            Debug.LogError ("Dont exist in UsePool babelki");
        if (poolFreeBabelki.Contains (toCleanBabelki))
            Debug.LogError ("Exist in poolFree babelki");
        poolUseBabelki.Remove (toCleanBabelki);
        poolFreeBabelki.Add (toCleanBabelki);
    }

    /// <summary>
    /// Empty body: the pools, lists and counters are left as they are. Unity also calls a method
    /// named Reset in the editor when the component is reset, and this one changes nothing then
    /// either.
    /// </summary>
    public void Reset ()
    {
    }
}
