/*
 * Draws one row of the customization grid and handles buying and activating that item. Init fills
 * the labels from a UICustomItem definition, or shows only a lock for an empty placeholder.
 * RefreshState reads shared room state through MenuRoomManager and GameManager to choose between
 * the buy button and the activate button with its check or select mark. ClickBuy spends money,
 * marks the level bought and then runs ClickActive, which toggles the room's current level,
 * refreshes every row through UICustomize and saves.
 */
using System;
using UnityEngine;

public class UIItem : MonoBehaviour
{
    /// <summary>
    /// Set by Init; ClickActive uses it to refresh the whole grid.
    /// </summary>
    [HideInInspector] public UICustomize Customize;
    /// <summary>
    /// Null for placeholder rows; every state method except RefreshState assumes it is set.
    /// </summary>
    [HideInInspector] public UICustomItem ItemInfo;

    public UI2DSprite Image;
    public UILabel TxtName;
    public UILabel TxtPoint;
    public UILabel TxtMoney;
    public GameObject Txt;
    public GameObject Lock;
    public GameObject Bg;
    public UIButton UIBtnActive;
    /// <summary>
    /// PresedA is shown on the activate button when this item's level is current, PresedNotA
    /// otherwise.
    /// </summary>
    public Sprite PresedA;
    public Sprite PresedNotA;

    /// <summary>
    /// RefreshState shows at most one of BtnBuy and BtnActive, and at most one of Check and Select.
    /// </summary>
    public GameObject BtnBuy;
    public GameObject BtnActive;
    public GameObject Check;
    public GameObject Select;

    /// <summary>
    /// When false, ClickBuy buys at once instead of asking for confirmation first.
    /// </summary>
    [NonSerialized] public bool showConfirmOnBuy = true;

    /// <summary>
    /// Raised around the ClickActive call inside a purchase so the save happens once, after the buy
    /// event, not twice.
    /// </summary>
    private bool blockSave;

    /// <summary>
    /// The row is parented before its labels are set, and the scale is reset because reparenting a
    /// fresh clone can change its local scale.
    /// </summary>
    public void Init(UICustomize UI, UICustomItem item, Transform parent, bool empty = false)
    {
        Customize = UI;

        transform.parent = parent;
        transform.localScale = new Vector3(1, 1, 1);

        // Placeholders show the lock and hide the background; real items do the reverse.
        Lock.SetActive(empty);
        Bg.SetActive(!empty);

        // Stored even when null, so RefreshState can tell placeholder rows apart.
        ItemInfo = item;
        if (!empty)
        {
            // Cost is prefixed with a dollar sign; Points comes from the definition, as set by
            // UICustomize.UpdateInfoItems.
            Image.sprite2D = ItemInfo.Sprite;
            TxtName.text = ItemInfo.Name;
            TxtPoint.text = ItemInfo.Points.ToString();
            TxtMoney.text = "$" + ItemInfo.Cost.ToString();
            Image.MakePixelPerfect();
        }
        else
        {
            // Every item widget is hidden, leaving only the lock visible.
            Image.gameObject.SetActive(false);
            TxtName.gameObject.SetActive(false);
            TxtPoint.gameObject.SetActive(false);
            TxtMoney.gameObject.SetActive(false);
            Txt.SetActive(false);
            BtnBuy.SetActive(false);
            BtnActive.SetActive(false);
            Check.SetActive(false);
            Select.SetActive(false);
        }
        // Placeholders return from this at once because ItemInfo is null.
        RefreshState();
    }

    /// <summary>
    /// Reset-then-set: all four state widgets are hidden first, then only those matching the bought
    /// and current-level state are shown.
    /// </summary>
    public void RefreshState()
    {
        if (ItemInfo == null)
        {
            return;
        }
        // RoomManagerId indexes the scene list of room items, whose itemType selects the saved
        // state of that furniture type.
        var menuitem = ASimpleSingleton < MenuRoomManager >.Instance.menuRoomItems[ItemInfo.RoomManagerId];
        RoomItemInfo info = ASingleton<GameManager>.Instance.GetRoomItemInfo(menuitem.itemType);

        BtnBuy.SetActive(false);
        BtnActive.SetActive(false);
        Check.SetActive(false);
        Select.SetActive(false);

        // Bought: show the activate button with Check when this level is current, Select
        // otherwise; not bought: show only the buy button.
        if (info.levelInfos[ItemInfo.Level].Buy)
        {
            BtnActive.SetActive(true);
            Check.SetActive((info.currLevel == ItemInfo.Level));
            Select.SetActive(!(info.currLevel == ItemInfo.Level));
        }
        else if (!info.levelInfos[ItemInfo.Level].Buy)
        {
            BtnBuy.SetActive(true);
        }

        // Swaps the activate button sprites to match the current level.
        btnActiveImage();
    }

    /// <summary>
    /// Compares money against Cost before asking, and checks nothing else at that point.
    /// </summary>
    public void ClickBuy()
    {
        var gmResources = ASingleton<GameManager>.Instance.gameResources;
        var plResources = ASingleton<GameManager>.Instance.gameResources.playerResources;
        var menuitem = ASimpleSingleton<MenuRoomManager>.Instance.menuRoomItems[ItemInfo.RoomManagerId];
        RoomItemInfo info = ASingleton<GameManager>.Instance.GetRoomItemInfo(menuitem.itemType);

        if (plResources.money >= ItemInfo.Cost)
        {
            // Both branches run the same purchase steps; the confirm path only delays them until
            // the player accepts.
            if (!showConfirmOnBuy)
            {
                // AddMinusMoney takes a signed amount, so the cost is negated to subtract it.
                gmResources.AddMinusMoney(-ItemInfo.Cost);	
                info.levelInfos[ItemInfo.Level].Buy = true;
                RefreshState();
                ASimpleSingleton<MenuRoomHUD>.Instance.RefreshResourcesState(false);
                // ClickActive makes the new purchase the current level at once; blockSave keeps it
                // from saving before the buy event fires.
                blockSave = true;
                ClickActive();
                blockSave = false;
                // The save comes last so it records both the purchase and the new current level.
                EventManager.Trigger_OnMebleEvent_Buy(ASingleton<GameManager>.Instance, info);
                ASingleton<GameManager>.Instance.persistenceData.Save();
            }
            else
            {
                // The closure captures gmResources and info from this call; the purchase runs only
                // if the player confirms.
                UIRamkaConfirm ramkaConfirmBox = GameManager.CreateConfirmBoxBig("Are you sure you want to make this purchase?", ASimpleSingleton<MenuRoomHUD>.Instance.overlayPanel_1.gameObject, delegate ()
                    {
                        gmResources.AddMinusMoney(-ItemInfo.Cost);	
                        info.levelInfos[ItemInfo.Level].Buy = true;
                        RefreshState();
                        ASimpleSingleton<MenuRoomHUD>.Instance.RefreshResourcesState(false);
                        blockSave = true;
                        ClickActive();
                        blockSave = false;
                        EventManager.Trigger_OnMebleEvent_Buy(ASingleton<GameManager>.Instance, info);
                        ASingleton<GameManager>.Instance.persistenceData.Save();
                    }, null, null, 1, 60, "YesNo", 0.1f);
                // Sets the dialog height to 400 and leaves the values passed as -1 unchanged.
                ramkaConfirmBox.SetRamka(-1, 400, -1, -1, true);
            }
        }
        else
        {
            // Not enough money: only an informational dialog with a single Yes button; nothing is
            // spent.
            Debug.Log("Not enough money!");
            UIRamkaConfirm ramkaConfirmBox = GameManager.CreateConfirmBoxBig("Not enough money to buy this item.", ASimpleSingleton<MenuRoomHUD>.Instance.overlayPanel_1.gameObject, null, null, null, 1, 60, "Yes", 0.1f);
            ramkaConfirmBox.SetRamka(-1, 400, -1, -1, true);
        }
    }

    /// <summary>
    /// Toggles activation: clicking the current level resets currLevel to 0, clicking any other
    /// level makes it current.
    /// </summary>
    public void ClickActive()
    {
        var menuitem = ASimpleSingleton<MenuRoomManager>.Instance.menuRoomItems[ItemInfo.RoomManagerId];
        RoomItemInfo info = ASingleton<GameManager>.Instance.GetRoomItemInfo(menuitem.itemType);
        // For example, with currLevel 3, clicking level 3 sets it to 0, while clicking level 5
        // sets it to 5.
        if (info.currLevel == ItemInfo.Level) info.currLevel = 0;
        else info.currLevel = ItemInfo.Level;
        // Refreshes this row, then every row, so the old current row loses its check before the
        // scene furniture updates.
        RefreshState();
        Customize.Refresh();
        // Applies the new level to the furniture object in the room.
        menuitem.SetLevel(info.currLevel);

        MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
        // Purchases set blockSave and save once themselves after the buy event.
        if (!blockSave)
        {
            ASingleton<GameManager>.Instance.persistenceData.Save();
        }
    }

    /// <summary>
    /// Called only from RefreshState after its null check, so ItemInfo is set here.
    /// </summary>
    private void btnActiveImage()
    {
        var menuitem = ASimpleSingleton<MenuRoomManager>.Instance.menuRoomItems[ItemInfo.RoomManagerId];
        RoomItemInfo info = ASingleton<GameManager>.Instance.GetRoomItemInfo(menuitem.itemType);

        // Both normal and pressed sprites are set so the button looks the same whether pressed or
        // not.
        if (info.currLevel == ItemInfo.Level)
        {
            UIBtnActive.pressedSprite2D = PresedA;
            UIBtnActive.normalSprite2D = PresedA;
        }
        else
        {
            UIBtnActive.pressedSprite2D = PresedNotA;
            UIBtnActive.normalSprite2D = PresedNotA;
        }
    }
}
