/*
 * Score counter whose display lags behind the real score. AddScore updates curScore at once, and
 * optionally GameLogic's score and the stars, but only queues each increment. Every
 * UpdateScoreLabel call dequeues one increment into scoreToAdd, the shown value, and may pulse the
 * label with its TweenScale. IsComplete reports when the display has caught up, and SetScore sets
 * both values and the label directly. Start derives WorldPosition, a gameplay-space point that
 * matches the label's screen spot.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class UIScore : MonoBehaviour
{
    private int curScore = 0;
    private int scoreToAdd = 0;

    private UILabel label;
    private TweenScale ts;
    public UIStars uiStars;

    private Queue<int> scoresQueue = new Queue<int>();

    public Vector3 WorldPosition = Vector3.zero;
    public Vector3 worldOffset = Vector3.zero;

    /// <summary>
    /// After two yielded frames, this object's viewport coordinates under UICamera.mainCamera are
    /// mapped into Camera.main's world with z flattened to 0, and then worldOffset is added.
    /// </summary>
    private IEnumerator Start()
    {
        if (label == null)
        {
            label = GetComponentInChildren<UILabel>();
        }

        if (ts == null)
        {
            ts = GetComponent<TweenScale>();
        }

        yield return null;
        yield return null;

        Vector3 pos = UICamera.mainCamera.WorldToViewportPoint(this.transform.position);
        pos = Camera.main.ViewportToWorldPoint(pos);
        pos.z = 0.0f;

        WorldPosition = pos + worldOffset;
    }

    public bool IsComplete()
    {
        return curScore == scoreToAdd;
    }

    public void AddScore(int valueToAdd, bool updateStars = true, bool updateGameLogicScore = true)
    {
        if (label == null)
        {
            label = GetComponentInChildren<UILabel>();
        }

        if (ts == null)
        {
            ts = GetComponent<TweenScale>();
        }

        if (valueToAdd == 0)
        {
            return;
        }

        curScore += valueToAdd;

        if (updateGameLogicScore)
        {
            GameLogic.Instance.score += valueToAdd;
        }        

        // Example: starting from 0, AddScore(100) then AddScore(50) makes curScore 150 at once,
        // while two UpdateScoreLabel calls show 100 and then 150.
        scoresQueue.Enqueue(valueToAdd);

        if (updateStars)
        {
            uiStars.UpdateStars(curScore);
        }
    }

    public void SetScore(int value, bool updateStars = false)
    {
        if (label == null)
        {
            label = GetComponentInChildren<UILabel>();
        }

        if (ts == null)
        {
            ts = GetComponent<TweenScale>();
        }

        curScore = value;
        scoreToAdd = value;
        
        if (label == null)
        {
            label = GetComponentInChildren<UILabel>();
        }

        label.text = curScore.ToString();

        if (updateStars)
        {
            uiStars.UpdateStars(curScore);
        }
    }

    public void UpdateScoreLabel(bool doTween = true)
    {
        if (label == null)
        {
            label = GetComponentInChildren<UILabel>();
        }

        if (ts == null)
        {
            ts = GetComponent<TweenScale>();
        }


        // With an empty queue the label is redrawn and pulsed without its value changing.
        if (scoresQueue.Count > 0)
        {
            scoreToAdd += scoresQueue.Dequeue();
        }

        label.text = scoreToAdd.ToString();

        if (doTween && ts)
        {
            ts.ResetToBeginning();
            ts.enabled = true;
            ts.PlayForward();
        }
    }
}
