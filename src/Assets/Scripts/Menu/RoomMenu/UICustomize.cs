/*
 * Drives the room customization window, where furniture tabs fill one scrolling grid with
 * purchasable item rows. Awake collects the item definitions under the child objects named
 * "InfoChair", "InfoLamp" and so on, and builds FakeArr from the ten preview objects. A tab click
 * checks that its toggle is now on, marks that tab as top, and calls createItems, which destroys
 * every old row, shows only the matching preview and spawns one UIItem per definition. Each UIItem
 * keeps a back reference so it can call Refresh after a purchase or activation. OpenWindow and
 * HideWindow fade the panel and move the resources HUD onto the overlay panel and back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UICustomize : MonoBehaviour
{
    /// <summary>
    /// Its position is reset after every rebuild and on open, so a new tab always starts scrolled
    /// to the top.
    /// </summary>
    public UIScrollView Scroll;

    /// <summary>
    /// Preview objects, one per furniture group; only the preview of the selected group is active
    /// at a time.
    /// </summary>
    public GameObject FakeChair;
    public GameObject FakeLamp;
    public GameObject FakeLampCelling;
    public GameObject FakeTable;
    public GameObject FakeVase;
    public GameObject FakeImage;
    public GameObject FakeCarpet;
    public GameObject FakeSculpture;
    public GameObject FakeCloset;
    public GameObject FakeCabinet;

    /// <summary>
    /// Tab buttons in the same order as the Fake previews; setButtonLayer indexes them 0 to 9 in
    /// this order.
    /// </summary>
    public UICustomizeBtn BtnChair;
    public UICustomizeBtn BtnLamp;
    public UICustomizeBtn BtnLampCelling;
    public UICustomizeBtn BtnTable;
    public UICustomizeBtn BtnVase;
    public UICustomizeBtn BtnImage;
    public UICustomizeBtn BtnCarpet;
    public UICustomizeBtn BtnSculpture;
    public UICustomizeBtn BtnCloset;
    public UICustomizeBtn BtnCabinet;

    /// <summary>
    /// Template for every grid row, cloned once per item and once per locked placeholder.
    /// </summary>
    public UIItem ItemPrefab;
    /// <summary>
    /// Parent of the spawned rows; it carries the UIGrid that lays them out, and its children are
    /// what createItems deletes and Refresh scans.
    /// </summary>
    public Transform ItemAnchor;

    // grid by group table.
    UIGrid grid;

    // items by group table.
    UICustomItem[] ChairItems;
    UICustomItem[] LampItems;
    UICustomItem[] LampCellingItems;
    UICustomItem[] TableItems;
    UICustomItem[] VaseItems;
    UICustomItem[] ImageItems;
    UICustomItem[] CarpetItems;
    UICustomItem[] SculptureItems;
    UICustomItem[] ClosetItems;
    UICustomItem[] CabinetItems;

    // original data.
    public TweenAlpha TweenAlpha;
    public GameObject Ramka;
    public GameObject blackBG;
    public UIButton btnClose;
    /// <summary>
    /// Lets the tab handlers play the paper sound only while the window is shown, so a tab chosen
    /// while hidden stays silent.
    /// </summary>
    [NonSerialized] public bool isOpen;

    /// <summary>
    /// Index order must match the indices used in createItems (0 chair to 9 cabinet); it is filled
    /// in Awake.
    /// </summary>
    List<GameObject> FakeArr = new List<GameObject>();

    /// <summary>
    /// Caches the item definitions once; rows added under the Info children afterwards are not seen
    /// until the next Awake.
    /// </summary>
    void Awake()
    {
        grid = ItemAnchor.GetComponent<UIGrid>();

        // FindChild returns null when the named child is missing, so each of these ten children
        // must exist or the GetComponentsInChildren call throws.
        ChairItems = transform.FindChild("InfoChair").GetComponentsInChildren<UICustomItem>();
        LampItems = transform.FindChild("InfoLamp").GetComponentsInChildren<UICustomItem>();
        LampCellingItems = transform.FindChild("InfoLampCelling").GetComponentsInChildren<UICustomItem>();
        TableItems = transform.FindChild("InfoTable").GetComponentsInChildren<UICustomItem>();
        VaseItems = transform.FindChild("InfoVase").GetComponentsInChildren<UICustomItem>();
        ImageItems = transform.FindChild("InfoImage").GetComponentsInChildren<UICustomItem>();
        CarpetItems = transform.FindChild("InfoCarpet").GetComponentsInChildren<UICustomItem>();
        SculptureItems = transform.FindChild("InfoSculpture").GetComponentsInChildren<UICustomItem>();
        ClosetItems = transform.FindChild("InfoCloset").GetComponentsInChildren<UICustomItem>();
        CabinetItems = transform.FindChild("InfoCabinet").GetComponentsInChildren<UICustomItem>();

        // The Add order fixes the index of each preview, matching the type branches in
        // createItems.
        FakeArr.Add(FakeChair);
        FakeArr.Add(FakeLamp);
        FakeArr.Add(FakeLampCelling);
        FakeArr.Add(FakeTable);
        FakeArr.Add(FakeVase);
        FakeArr.Add(FakeImage);
        FakeArr.Add(FakeCarpet);
        FakeArr.Add(FakeSculpture);
        FakeArr.Add(FakeCloset);
        FakeArr.Add(FakeCabinet);
    }

    /// <summary>
    /// Run from the inspector context menu to rewrite the Points of item definitions from their
    /// Level; it covers the first eight Info groups.
    /// </summary>
    [ContextMenu("UpdateInfoItems")]
    void UpdateInfoItems()
    {
        UpdateInfoItem("InfoChair");
        UpdateInfoItem("InfoLamp");
        UpdateInfoItem("InfoLampCelling");
        UpdateInfoItem("InfoTable");
        UpdateInfoItem("InfoVase");
        UpdateInfoItem("InfoImage");
        UpdateInfoItem("InfoCarpet");
        UpdateInfoItem("InfoSculpture");
    }

    /// <summary>
    /// Reads the definitions fresh through FindChild rather than the arrays cached in Awake, so it
    /// works in the editor without Awake having run.
    /// </summary>
    void UpdateInfoItem(string nameInfo = "InfoChair")
    {
        var newItems = transform.FindChild(nameInfo).GetComponentsInChildren<UICustomItem>();
        foreach (UICustomItem v in newItems)
        {
            // Level to points table: 1 gives 300, 2 gives 450, 3 gives 770, 4 gives 1250, 5 gives
            // 2500, 6 gives 4500; any other level keeps its current Points.
            if (v.Level == 1)
            {
                v.Points = 300;
            }
            else if (v.Level == 2)
            {
                v.Points = 450;
            }
            else if (v.Level == 3)
            {
                v.Points = 770;
            }
            else if (v.Level == 4)
            {
                v.Points = 1250;
            }
            else if (v.Level == 5)
            {
                v.Points = 2500;
            }
            else if (v.Level == 6)
            {
                v.Points = 4500;
            }
        }
    }

    /// <summary>
    /// The frame starts hidden; OpenWindow activates it.
    /// </summary>
    void Start()
    {
        Ramka.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the grid for one furniture type: clear all rows, hide all previews, show one
    /// preview, spawn a row per definition, then add locked placeholders.
    /// </summary>
    void createItems(UICustomItem.TYPE type)
    {
        // Closet and cabinet set this to 3, so their grids end with three locked, empty rows;
        // every other type adds none.
        int emptySlots = 0; // for closet and cabinet!

        // delete old.
        int max = ItemAnchor.childCount;
        GameObject go = null;
        // Walks backward because destroying a child shifts the indices of those after it.
        for (int i = max - 1; i >= 0; --i)
        {
            go = (ItemAnchor.GetChild(i)).gameObject;
            // DestroyImmediate rather than Destroy so the old rows are gone before grid.Reposition
            // runs later in this same call.
            DestroyImmediate(go);
        }

        // close all
        for (int i = 0; i < FakeArr.Count; ++i)
        {
            // All previews are switched off first, so exactly one is active after the type branch
            // below, or none if the type matches no branch.
            FakeArr[i].SetActive(false);
        }

        // create new.
        if (type == UICustomItem.TYPE.CHAIR)
        {
            // Each branch follows the same pattern: preview index, definition array, and one Init
            // per definition parenting the clone under the grid.
            FakeArr[0].SetActive(true);
            for (int i = 0; i < ChairItems.Length; ++i)
            {
                GameObject item = GameObject.Instantiate(ItemPrefab.gameObject) as GameObject;
                UIItem newItem = item.GetComponent<UIItem>();
                newItem.Init(this, ChairItems[i], grid.transform);
            }
        }
        else if (type == UICustomItem.TYPE.LAMP_STAND)
        {
            FakeArr[1].SetActive(true);
            for (int i = 0; i < LampItems.Length; ++i)
            {
                GameObject item = GameObject.Instantiate(ItemPrefab.gameObject) as GameObject;
                UIItem newItem = item.GetComponent<UIItem>();
                newItem.Init(this, LampItems[i], grid.transform);
            }
        }
        else if (type == UICustomItem.TYPE.LAMP_CELLING)
        {
            FakeArr[2].SetActive(true);
            for (int i = 0; i < LampCellingItems.Length; ++i)
            {
                GameObject item = GameObject.Instantiate(ItemPrefab.gameObject) as GameObject;
                UIItem newItem = item.GetComponent<UIItem>();
                newItem.Init(this, LampCellingItems[i], grid.transform);
            }
        }
        else if (type == UICustomItem.TYPE.TABLE)
        {
            FakeArr[3].SetActive(true);
            for (int i = 0; i < TableItems.Length; ++i)
            {
                GameObject item = GameObject.Instantiate(ItemPrefab.gameObject) as GameObject;
                UIItem newItem = item.GetComponent<UIItem>();
                newItem.Init(this, TableItems[i], grid.transform);
            }
        }
        else if (type == UICustomItem.TYPE.VASE)
        {
            FakeArr[4].SetActive(true);
            for (int i = 0; i < VaseItems.Length; ++i)
            {
                GameObject item = GameObject.Instantiate(ItemPrefab.gameObject) as GameObject;
                UIItem newItem = item.GetComponent<UIItem>();
                newItem.Init(this, VaseItems[i], grid.transform);
            }
        }
        else if (type == UICustomItem.TYPE.IMAGE)
        {
            FakeArr[5].SetActive(true);
            for (int i = 0; i < ImageItems.Length; ++i)
            {
                GameObject item = GameObject.Instantiate(ItemPrefab.gameObject) as GameObject;
                UIItem newItem = item.GetComponent<UIItem>();
                newItem.Init(this, ImageItems[i], grid.transform);
            }
        }
        else if (type == UICustomItem.TYPE.CARPET)
        {
            FakeArr[6].SetActive(true);
            for (int i = 0; i < CarpetItems.Length; ++i)
            {
                GameObject item = GameObject.Instantiate(ItemPrefab.gameObject) as GameObject;
                UIItem newItem = item.GetComponent<UIItem>();
                newItem.Init(this, CarpetItems[i], grid.transform);
            }
        }
        else if (type == UICustomItem.TYPE.SCULPTURE)
        {
            FakeArr[7].SetActive(true);
            for (int i = 0; i < SculptureItems.Length; ++i)
            {
                GameObject item = GameObject.Instantiate(ItemPrefab.gameObject) as GameObject;
                UIItem newItem = item.GetComponent<UIItem>();
                newItem.Init(this, SculptureItems[i], grid.transform);
            }
        }
        else if (type == UICustomItem.TYPE.CLOSET)
        {
            // Only closet and cabinet reach the placeholder loop with a nonzero count.
            emptySlots = 3;
            FakeArr[8].SetActive(true);
            for (int i = 0; i < ClosetItems.Length; ++i)
            {
                GameObject item = GameObject.Instantiate(ItemPrefab.gameObject) as GameObject;
                UIItem newItem = item.GetComponent<UIItem>();
                newItem.Init(this, ClosetItems[i], grid.transform);
            }
        }
        else if (type == UICustomItem.TYPE.CABINET)
        {
            emptySlots = 3;
            FakeArr[9].SetActive(true);
            for (int i = 0; i < CabinetItems.Length; ++i)
            {
                GameObject item = GameObject.Instantiate(ItemPrefab.gameObject) as GameObject;
                UIItem newItem = item.GetComponent<UIItem>();
                newItem.Init(this, CabinetItems[i], grid.transform);
            }
        }

        // Placeholders pass a null item and empty=true, so UIItem shows only its lock and skips
        // all item data.
        for (int i = 0; i < emptySlots; ++i)
        {
            GameObject item = GameObject.Instantiate(ItemPrefab.gameObject) as GameObject;
            UIItem newItem = item.GetComponent<UIItem>();
            // With a null ItemInfo, RefreshState returns at once, so these rows never read room
            // data.
            newItem.Init(this, null, grid.transform, true);
        }
        // Lays out the freshly parented rows; it must follow all Init calls so the placeholders
        // land after the real items.
        grid.Reposition();
        Scroll.ResetPosition();
    }

    /// <summary>
    /// Re-evaluates buy, active and check state on every row in the grid; UIItem.ClickActive calls
    /// it so that when one row becomes current the others lose their check.
    /// </summary>
    public void Refresh()
    {
        // Includes inactive placeholders too, which return early because their ItemInfo is null.
        UIItem[] items = ItemAnchor.GetComponentsInChildren<UIItem>();
        for (int i = 0; i < items.Length; ++i )
        {
            items[i].RefreshState();
        }
    }

    /// <summary>
    /// Bound to the chair tab; the other nine Click handlers follow the same steps with their own
    /// tab index and type.
    /// </summary>
    public void ClickChair()
    {
        // The toggle event also fires when a tab turns off; returning here means only the tab
        // turning on rebuilds the grid.
        if (!BtnChair.GetComponent<UIToggle>().value)
        {
            return;
        }
        // The tab index passed here must match the FakeArr index used for this type in
        // createItems.
        setButtonLayer(0);
        createItems(UICustomItem.TYPE.CHAIR);

        // The sound plays after the rebuild, and only while the window is open.
        if (isOpen)
        {
            MonoBehaviourSingleton<SndManager>.Instance.PlayPaperTab();
        }
    }

    public void ClickLamp()
    {
        if (!BtnLamp.GetComponent<UIToggle>().value)
        {
            return;
        }
        setButtonLayer(1);
        createItems(UICustomItem.TYPE.LAMP_STAND);

        if (isOpen)
        {
            MonoBehaviourSingleton<SndManager>.Instance.PlayPaperTab();
        }
    }

    public void ClickLampCelling()
    {
        if (!BtnLampCelling.GetComponent<UIToggle>().value)
        {
            return;
        }
        setButtonLayer(2);
        createItems(UICustomItem.TYPE.LAMP_CELLING);

        if (isOpen)
        {
            MonoBehaviourSingleton<SndManager>.Instance.PlayPaperTab();
        }
    }

    public void ClickTabel()
    {
        if (!BtnTable.GetComponent<UIToggle>().value)
        {
            return;
        }
        setButtonLayer(3);
        createItems(UICustomItem.TYPE.TABLE);

        if (isOpen)
        {
            MonoBehaviourSingleton<SndManager>.Instance.PlayPaperTab();
        }
    }

    public void ClickVase()
    {
        if (!BtnVase.GetComponent<UIToggle>().value)
        {
            return;
        }
        setButtonLayer(4);
        createItems(UICustomItem.TYPE.VASE);

        if (isOpen)
        {
            MonoBehaviourSingleton<SndManager>.Instance.PlayPaperTab();
        }
    }

    public void ClickImage()
    {
        if (!BtnImage.GetComponent<UIToggle>().value)
        {
            return;
        }
        setButtonLayer(5);
        createItems(UICustomItem.TYPE.IMAGE);

        if (isOpen)
        {
            MonoBehaviourSingleton<SndManager>.Instance.PlayPaperTab();
        }
    }

    public void ClickCarpet()
    {
        if (!BtnCarpet.GetComponent<UIToggle>().value)
        {
            return;
        }
        setButtonLayer(6);
        createItems(UICustomItem.TYPE.CARPET);

        if (isOpen)
        {
            MonoBehaviourSingleton<SndManager>.Instance.PlayPaperTab();
        }
    }

    public void ClickSculpture()
    {
        if (!BtnSculpture.GetComponent<UIToggle>().value)
        {
            return;
        }
        setButtonLayer(7);
        createItems(UICustomItem.TYPE.SCULPTURE);

        if (isOpen)
        {
            MonoBehaviourSingleton<SndManager>.Instance.PlayPaperTab();
        }
    }

    /// <summary>
    /// Closet rebuilds also add three locked placeholder rows.
    /// </summary>
    public void ClickCloset()
    {
        if (!BtnCloset.GetComponent<UIToggle>().value)
        {
            return;
        }
        setButtonLayer(8);
        createItems(UICustomItem.TYPE.CLOSET);

        if (isOpen)
        {
            MonoBehaviourSingleton<SndManager>.Instance.PlayPaperTab();
        }
    }

    public void ClickCabinet()
    {
        if (!BtnCabinet.GetComponent<UIToggle>().value)
        {
            return;
        }
        setButtonLayer(9);
        createItems(UICustomItem.TYPE.CABINET);

        if (isOpen)
        {
            MonoBehaviourSingleton<SndManager>.Instance.PlayPaperTab();
        }
    }

    /// <summary>
    /// Clears the top flag on all ten tabs, then sets it on the one at topIndex; -1 or any value
    /// outside 0 to 9 leaves every tab lowered.
    /// </summary>
    void setButtonLayer(int topIndex)
    {
        BtnChair.SetTop(false);
        BtnLamp.SetTop(false);
        BtnLampCelling.SetTop(false);
        BtnTable.SetTop(false);
        BtnVase.SetTop(false);
        BtnImage.SetTop(false);
        BtnCarpet.SetTop(false);
        BtnSculpture.SetTop(false);
        BtnCloset.SetTop(false);
        BtnCabinet.SetTop(false);

        if (topIndex == -1)
        {
        }
        else if (topIndex == 0)
        {
            BtnChair.SetTop(true);
        }
        else if (topIndex == 1)
        {
            BtnLamp.SetTop(true);
        }
        else if (topIndex == 2)
        {
            BtnLampCelling.SetTop(true);
        }
        else if (topIndex == 3)
        {
            BtnTable.SetTop(true);
        }
        else if (topIndex == 4)
        {
            BtnVase.SetTop(true);
        }
        else if (topIndex == 5)
        {
            BtnImage.SetTop(true);
        }
        else if (topIndex == 6)
        {
            BtnCarpet.SetTop(true);
        }
        else if (topIndex == 7)
        {
            BtnSculpture.SetTop(true);
        }
        else if (topIndex == 8)
        {
            BtnCloset.SetTop(true);
        }
        else if (topIndex == 9)
        {
            BtnCabinet.SetTop(true);
        }
    }

    // ------------------------------------------------------------------
    // Event Handler
    // ------------------------------------------------------------------

    public void OpenWindow()
    {
        // The frame is activated before the fade starts so the tween has something visible to fade
        // in.
        Ramka.SetActive(true);
        TweenAlpha.PlayForward();
        // The tween is enabled explicitly because a finished tween may have disabled itself.
        TweenAlpha.enabled = true;
        isOpen = true;

        // The HUD move uses the NGUI helper with true as its last argument, keeping the resource
        // counters drawn above this window.
        Scroll.ResetPosition();
        // move the resources HUD onto the overlay panel while the window is shown.
        Helpers.SetNGUIParent(ASimpleSingleton<MenuRoomHUD>.Instance.hud_valutes.transform, ASimpleSingleton<MenuRoomHUD>.Instance.overlayPanel_1.cachedTransform, true);
    }

    /// <summary>
    /// Fades out without deactivating the frame, so Ramka stays active until something else turns
    /// it off.
    /// </summary>
    public void HideWindow()
    {
        TweenAlpha.enabled = true;
        TweenAlpha.PlayReverse();
        // Cleared before the HUD move and the click sound, so tab handlers called after this stay
        // silent.
        isOpen = false;

        // return the resources HUD to its original parent.
        Helpers.SetNGUIParent(ASimpleSingleton<MenuRoomHUD>.Instance.hud_valutes.transform, ASimpleSingleton<MenuRoomHUD>.Instance.transform, true);
        MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
    }
}
