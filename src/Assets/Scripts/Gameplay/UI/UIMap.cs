/*
 * Shows the level map: a chain of UIMapElem markers and a row of UILocationElem areas, both
 * matched by list index to entries in the MapManager reached through GameManager. FillByMapInfos
 * paints each marker from its stored MapElemInfo flags and each location from locationsUnlocked.
 * UpdateMapInfos then copies newer lock and completion flags from the MapManager arrays into those
 * infos, animates the changes, unlocks locations, saves when anything changed and scrolls to the
 * most relevant point. Start or ShowMap must run Initialize before either is used.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMap : ASimpleSingleton<UIMap>
{
    public GameObject panelContainer;
    public UIScrollView scrollView;

    public List<UIMapElem> mapElements = new List<UIMapElem>();
    public List<UILocationElem> locationElems = new List<UILocationElem>();

    private GameManager gameManager;
    private MapManager mapManager;

    /// <summary>
    /// Set by Initialize, so Start skips its setup when ShowMap already ran before it.
    /// </summary>
    private bool wasInit;
    /// <summary>
    /// Guards the one-time jump to the furthest unlocked location on the first ShowMap.
    /// </summary>
    private bool wasFirstOpen;

    protected override void Awake()
    {
        base.Awake();
    }

    private void Start()
    {
        if (!wasInit)
        {
            Initialize();
            FillByMapInfos();
            // Progress is synced here only when the panel starts visible; otherwise UpdateMapInfos
            // waits for ShowMap.
            if (panelContainer.activeSelf)
            {
                UpdateMapInfos();
                for (int i = 0; i < locationElems.Count; i++)
                {
                    locationElems[i].Initialize(!mapManager.locationsUnlocked[i]);
                }
            }
        }
    }

    private void Initialize()
    {
        wasInit = true;
        gameManager = ASingleton<GameManager>.Instance;
        mapManager = gameManager.mapManager;
    }

    /// <summary>
    /// Editor-only setup: collects UIMapElem children of the scroll view in hierarchy order, binds
    /// each to the MapElemInfo with the same index, links neighbours into a doubly linked chain,
    /// and renumbers and renames them, so mapElemInfos needs at least as many entries as markers.
    /// </summary>
    [ContextMenu("Fill List Editor")]
    private void FillListEditor()
    {
        mapElements.Clear();
        if (!mapManager)
            mapManager = ASingleton<GameManager>.Instance.mapManager;
        for (int i = 0; i < scrollView.transform.childCount; i++)
        {
            UIMapElem component = scrollView.transform.GetChild(i).GetComponent<UIMapElem>();
            if (component)
            {
                mapElements.Add(component);
            }
        }

        //init
        for (int i = 0; i < mapElements.Count; i++)
        {
            mapElements[i].Initialize(this, mapManager.mapElemInfos[i]);
        }

        for (int i = 0; i < mapElements.Count; i++)
        {
            UIMapElem cur = mapElements[i];
            // Endpoints get null links; with three markers, 0 has only next, 1 has both and 2 has
            // only prev.
            if (i == 0)
            {
                cur.prevMapElem = null;
                if (i < mapElements.Count - 1)
                    cur.nextMapElem = mapElements[i + 1];
                else
                    cur.nextMapElem = null;
            }
            else
            {
                cur.prevMapElem = mapElements[i - 1];
                if (i < mapElements.Count - 1)
                    cur.nextMapElem = mapElements[i + 1];
                else
                    cur.nextMapElem = null;
            }
            cur.id = i;
            cur.name = "MapElem_" + i;
        }
        FillByMapInfos();
    }

    public bool IsOpen()
    {
        return panelContainer.activeSelf;
    }

    [ContextMenu("Show Map")]
    public void ShowMap()
    {
        if (!wasInit)
        {
            Initialize();
        }
        panelContainer.SetActive(true);

        FillByMapInfos();

        if (!wasFirstOpen)
        {
            wasFirstOpen = true;
            // Scans from the highest index so the map centres instantly on the furthest unlocked
            // location; nothing moves if none is unlocked.
            for (int i = locationElems.Count - 1; i >= 0; i--)
            {
                if (mapManager.locationsUnlocked[i])
                {
                    CenterMapOnPoint(locationElems[i].transform.position, true, 8f);
                    break;
                }
            }
        }
        // Runs after FillByMapInfos so changes found here are animated from the stored state.
        UpdateMapInfos();
    }

    [ContextMenu("Hide Map")]
    public void HideMap()
    {
        panelContainer.SetActive(false);
    }

    /// <summary>
    /// Repaints markers only from the flags already stored in each MapElemInfo, without reading the
    /// MapManager progress arrays or saving.
    /// </summary>
    private void FillByMapInfos()
    {
        for (int i = 0; i < mapElements.Count; i++)
        {
            UIMapElem uiMapElem = mapElements[i];
            MapElemInfo mapElemInfo = mapManager.mapElemInfos[i];

            uiMapElem.Initialize(this, mapElemInfo);

            if (mapElemInfo.isLocked)
            {
                if (uiMapElem.curState != UIMapElem.MapElemState.Lock)
                    uiMapElem.EnableLocked();
            }
            else if (uiMapElem.prevMapElem == null || uiMapElem.prevMapElem.mapElemInfo.isCompleted)
            {
                if (uiMapElem.mapElemInfo.isCompleted)
                    uiMapElem.EnableComplete();
                else
                    uiMapElem.EnableActive();
            }
            else
            {
                // Reached only when a previous marker exists and is not completed, so this branch
                // ends in EnableInactive.
                if (uiMapElem.prevMapElem.mapElemInfo.isCompleted)
                {
                    if (uiMapElem.mapElemInfo.isCompleted)
                        uiMapElem.EnableComplete();
                    else
                        uiMapElem.EnableActive();
                }
                else uiMapElem.EnableInactive();
            }
        }

        for (int i = 0; i < locationElems.Count; i++)
        {
            locationElems[i].Initialize(!mapManager.locationsUnlocked[i]);
        }

    }

    /// <summary>
    /// Compares the MapManager progress arrays with each MapElemInfo; every array is read by marker
    /// index, so each needs at least mapElements.Count entries.
    /// </summary>
    private void UpdateMapInfos()
    {
        // Vector3.zero means no target, so a point exactly at the world origin is never scrolled
        // to.
        Vector3 posToCenterUnlocked = Vector3.zero;
        Vector3 posToCenterCompleted = Vector3.zero;

        bool needSave = false;
        bool[] mapsCompleted = mapManager.mapsCompleted;
        bool[] mapsLocked = mapManager.mapsLocked;
        bool[] locationsUnlocked = mapManager.locationsUnlocked;

        for (int i = 0; i < mapElements.Count; i++)
        {
            MapElemInfo mapElemInfo = mapManager.mapElemInfos[i];
            UIMapElem curMarkerScript = mapElements[i];

            bool curMapLocked = mapsLocked[i];
            bool curMapCompleted = mapsCompleted[i];
            int curLoaction = mapElemInfo.locationId;

            // Lock wins over completion for the same index; the completion branch applies only to
            // unlocked maps.
            if (curMapLocked)
            {
                if (!mapElemInfo.isLocked)
                {
                    mapElemInfo.isLocked = curMapLocked;
                    curMarkerScript.EnableLocked();
                    needSave = true;
                }
            }
            else if (curMapCompleted)
            {
                // Acts only on the first pass that sees the completion, so the marker change,
                // location unlock and save happen once.
                if (!mapElemInfo.isCompleted)
                {
                    mapElemInfo.isCompleted = curMapCompleted;
                    posToCenterCompleted = curMarkerScript.transform.position;
                    if (curMarkerScript.curState != UIMapElem.MapElemState.Complete)
                    {
                        curMarkerScript.EnableComplete();
                    }

                    //unlock location of next level, if location changed
                    if (curMarkerScript.nextMapElem != null)
                    {
                        // Example: marker 4 in location 0 completes and marker 5 has locationId 1,
                        // so location 1 is unlocked, saved, and animated once the fader tween
                        // ends.
                        if (curLoaction < curMarkerScript.nextMapElem.mapElemInfo.locationId)
                        {
                            int nextLocationIndex = curMarkerScript.nextMapElem.mapElemInfo.locationId;
                            bool nextLoactionIsUnlocked = locationsUnlocked[nextLocationIndex];

                            if (!nextLoactionIsUnlocked)
                            {
                                mapManager.locationsUnlocked[nextLocationIndex] = true;
                                needSave = true;
                                if (locationElems[nextLocationIndex].isLocked)
                                {
                                    StartCoroutine("DoUnlockLocation", locationElems[nextLocationIndex]);
                                    posToCenterUnlocked = locationElems[nextLocationIndex].transform.position;
                                }

                            }
                        }
                    }
                    // Saves even when no location changed, because the stored completion flag did.
                    needSave = true;
                }

            }
            else if (i == 0 || mapsCompleted[i - 1])
            {
                // An unlocked marker becomes playable when it is the first or its predecessor is
                // set in mapsCompleted; its stored lock flag is cleared without setting needSave.
                if (mapElemInfo.isLocked)
                {
                    mapElemInfo.isLocked = false;
                    if (curMarkerScript.curState == UIMapElem.MapElemState.Lock)
                    {
                    }
                }
                if (curMarkerScript.curState != UIMapElem.MapElemState.Active)
                {
                    curMarkerScript.EnableActive();
                    // Shares the centring variable with completions, so the marker changed last in
                    // index order is the one scrolled to.
                    posToCenterCompleted = curMarkerScript.transform.position;
                }
            }
            else
            {
                if (curMarkerScript.curState != UIMapElem.MapElemState.Inactive)
                    curMarkerScript.EnableInactive();
            }
        }

        if (needSave)
        {
            gameManager.persistenceData.Save();
        }

        // A newly unlocked location takes priority and is scrolled to more slowly, at speed 4
        // instead of 8.
        if (posToCenterUnlocked != Vector3.zero)
        {
            CenterMapOnPoint(posToCenterUnlocked, false, 4f);
        }
        else if (posToCenterCompleted != Vector3.zero)
        {
            CenterMapOnPoint(posToCenterCompleted, false, 8f);
        }

    }

    /// <summary>
    /// Negates the point's position in scroll-view space to get the offset that brings it to the
    /// scroll view's parent origin, jumps there and clamps to the content bounds; when not instant,
    /// it records the clamped position, moves back to where it started and lets SpringPanel glide
    /// to that target at the given speed.
    /// </summary>
    private void CenterMapOnPoint(Vector3 worldPos, bool instant = false, float speed = 8f)
    {
        scrollView.DisableSpring();
        Vector3 vector3 = this.scrollView.transform.InverseTransformPoint(worldPos) * -1f;
        Vector3 localPosition = this.scrollView.transform.localPosition;
        this.scrollView.MoveRelative(vector3 - localPosition);
        this.scrollView.RestrictWithinBounds(true);
        if (!instant)
        {
            Vector3 localPosition1 = this.scrollView.transform.localPosition;
            this.scrollView.MoveRelative(localPosition - localPosition1);
            SpringPanel.Begin(this.scrollView.gameObject, localPosition1, speed);
        }
    }

    /// <summary>
    /// Waits one frame at a time for the Fader tween to stop before playing the location's Unlock.
    /// </summary>
    System.Collections.IEnumerator DoUnlockLocation(UILocationElem locationElem)
    {
        Fader fader = ASimpleSingleton<Fader>.Instance;
        while (fader.tween.enabled)
        {
            yield return null;
        }
        locationElem.Unlock();
    }
}
