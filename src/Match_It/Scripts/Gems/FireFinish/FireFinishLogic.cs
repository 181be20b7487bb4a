/*
 * Manages a pool of trail effects that fly from a start point to an end point and are handed out
 * in turn. Init converts a gameplay world position into this object's UI pixel space and, on
 * arrival, powers up the gem and queues it for destruction. InitMenu does the same from UI world
 * positions with a callback supplied by the caller. IsFinished reports whether any pooled effect
 * is still tweening, and CreateNewTrail grows the pool by cloning the prefab, which must happen
 * before any launch has an effect.
 */
using System;
using Assets._Core.BabelToolExt.Behaviours;
using UnityEngine;

public class FireFinishLogic : ASimpleSingleton<FireFinishLogic>
{
    public BabelkiEffect trailPrefab;

    public System.Collections.Generic.List<BabelkiEffect> fireEffects = new System.Collections.Generic.List<BabelkiEffect>();
    private int curIndex = 0;

    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
    }

    public bool IsFinished()
    {
        for (int i = 0; i < fireEffects.Count; i++)
        {
            if (fireEffects[i].tp.enabled) //if any flying, its not finished yet.
            {
                return false;
            }
        }

        return true;
    }

    public void Init(Gem gem, GemRenderer.POWER power, Gem.TYPE type, Vector3 startPos = new Vector3(), Vector3 endPos = new Vector3(), float delay = 0)
    {
        // An empty pool drops the request silently; the index check also covers a list that has
        // shrunk since the last launch.
        if (fireEffects.Count <= 0 || curIndex >= fireEffects.Count)
        {
            return;
        }
        BabelkiEffect effect = fireEffects[curIndex];

        // An effect still in flight is reused anyway, so its tween is first jumped to the end.
        if (effect.tp.enabled)
        {
            effect.tp.tweenFactor = 1;
            effect.tp.PlayForward();
        }

        // Only endPos is converted, from main-camera world space through viewport and UI-camera
        // screen space into pixels local to this transform; startPos is used as given.
        endPos = Camera.main.WorldToViewportPoint(endPos);
        endPos = UICamera.mainCamera.ViewportToScreenPoint(endPos);
        endPos = NGUIMath.ScreenToPixels(endPos, transform);

        // At the end of the animation selected gem is to be destroyed
        Action onFinish = () =>
        {
            // The gem may have been destroyed during the flight.
            if (gem != null)
            {
                gem.EnablePower(power);
                GameLogic.Instance.RemoveFromToDestroyCells(gem);
                GameLogic.Instance.AddGemsToDestroy(gem);
            }
        };

        effect.Init(type, startPos, endPos, false, onFinish, delay);

        curIndex++;
        // Wraps around, so with three effects index 2 goes back to 0.
        curIndex = curIndex % fireEffects.Count;
    }

    public void InitMenu(Vector3 startPos = new Vector3(), Vector3 endPos = new Vector3(), float delay = 0, Action onFinish = null)
    {
        if (fireEffects.Count <= 0 || curIndex >= fireEffects.Count)
        {
            return;
        }
        BabelkiEffect effect = fireEffects[curIndex];

        if (effect.tp.enabled)
        {
            effect.tp.tweenFactor = 1;
            effect.tp.PlayForward();
        }

        // Menu positions are already in UI-camera world space, so the viewport step is skipped.
        startPos = UICamera.mainCamera.WorldToScreenPoint(startPos);
        startPos = NGUIMath.ScreenToPixels(startPos, transform);

        endPos = UICamera.mainCamera.WorldToScreenPoint(endPos);
        endPos = NGUIMath.ScreenToPixels(endPos, transform);

        effect.Init(Gem.TYPE.Y_WHITE, startPos, endPos, false, onFinish, delay);

        curIndex = (curIndex + 1) % fireEffects.Count;
    }

    public void OnArrivedFinish(BabelkiEffect babelki)
    {
        babelki.psTrail.Stop();
    }

    [ContextMenu("Create Trail")]
    public BabelkiEffect CreateNewTrail()
    {
        BabelkiEffect effect = Instantiate<BabelkiEffect>(trailPrefab);

        // The clone takes the prefab's parent and local position, so it sits in the same UI
        // hierarchy.
        effect.transform.parent = trailPrefab.transform.parent;
        effect.transform.localPosition = trailPrefab.transform.localPosition;
        effect.transform.localScale = Vector3.one;
        effect.gameObject.SetActive(true);
        fireEffects.Add(effect);
        return effect;
    }
}
