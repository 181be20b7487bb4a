/*
 * Places a picture over a cellWidth by cellHeight block of board cells and tracks the gems lying
 * over it. It counts as complete once that list is empty. SetPositionOnBoard turns cell
 * coordinates into a world position, and GetBoardPosition turns it back; AddCover and ContainsPos
 * use that to build the covered rectangle. PlayFinish runs the fade, move and scale tweens
 * together. When the move ends it schedules PlayFinishAnim, which marks the animation done, calls
 * the stored callback, reverses the fade and hides the glow.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HiddenImage : MonoBehaviour 
{
	public SpriteRenderer image;
	
	public SpriteRenderer SP_Glow;
    public TweenScale tweenScale;
	public TweenPosition tweenPos;
	public TweenAlpha tweenAlpha;
    
	public int X;
	public int Y;
    public Vector3 offset;

    public int cellWidth = 3;
    public int cellHeight = 2;

    public List<Gem> covers = new List<Gem>();

	[HideInInspector]
	public bool isAnimFinished = false;
	
	private Action onFinish;

	void Start () 
	{
		HideGlow();
	}
	
	public void Init(ImageInfo imgInfo)
	{
		// Replaces the 3 by 2 inspector defaults with the size from the image parameters.
		this.cellWidth = imgInfo.imageParams.Width;
		this.cellHeight = imgInfo.imageParams.Height;
	}
	
	public Vector2 GetBoardPosition()
	{
		// Reverses SetPositionOnBoard. It takes the offset from the field anchor in cells and adds
		// half a cell to x. It then truncates, negating y because board rows grow downward. For
		// example, an offset of (2, -3) cells gives (2.5, -3.5), then (2, 3).
		Vector2 vecPos = transform.position;
		vecPos -= (Vector2)GameLogic.FIELD_ANCHOR;
		vecPos /= GameLogic.WIDTH_CELL;
		
		vecPos.x += 0.5f;
		vecPos.y -= 0.5f;
		vecPos.x = (int)vecPos.x;
		vecPos.y = -(int)vecPos.y;
		
		return vecPos;
	}
	
	public void AddCover(Gem cover)
	{
		if (cover == null || covers.Contains(cover))
		{
			return;
		}
		
		// Rect.Contains includes the lower edges and excludes the upper ones. At (2, 3) with size
		// 3 by 2 it accepts X 2 to 4 and Y 3 to 4, and any cover outside that is not added.
		Rect rectOnBoard = new Rect(GetBoardPosition(), new Vector2(cellWidth, cellHeight));
		if (rectOnBoard.Contains(new Vector2(cover.X, cover.Y)))
		{
			covers.Add(cover);
		}
	}
	
	public bool RemoveCover(Gem cover)
	{
		return covers.Remove(cover);
	}
	
	public void SetPositionOnBoard(int X, int Y)
	{	
		transform.position = GameLogic.FIELD_ANCHOR + new Vector3(X * GameLogic.WIDTH_CELL, -Y * GameLogic.WIDTH_CELL, 0);
		this.X = X;
		this.Y = Y;		
	}
	
	public bool ContainsPos(int X, int Y)
	{
		Rect rectOnBoard = new Rect(GetBoardPosition(), new Vector2(cellWidth, cellHeight));

		if (rectOnBoard.Contains(new Vector2(X, Y)))
		{
			return true;
		}

		return false;
	}
	
	public bool IsComplete()
	{
		return covers.Count <= 0;
	}
	
	public void PlayFinish(Action onFinish, Vector3 toPos, float duration = 0.5f, float hideAfterTime = 0.1f)
	{		
        MonoBehaviourSingleton<SndManager>.Instance.PlayMagnyfiersItemFound();

        isAnimFinished = false;
		
		tweenAlpha.duration = duration * 0.98f;
		tweenAlpha.enabled = true;
		tweenAlpha.PlayForward();

        tweenPos.duration = duration;
		tweenPos.from = transform.position;
        tweenPos.to = toPos + offset;
        // oneShot removes the handler after it fires once. The callback is stored before the
        // delayed PlayFinishAnim reads it, because Invoke only runs after hideAfterTime.
        tweenPos.AddOnFinished(new EventDelegate(delegate() 
        {		
        	Invoke("PlayFinishAnim", hideAfterTime);
            this.onFinish = onFinish;
        })
        {
            oneShot = true
        });
		
		tweenPos.enabled = true;
		tweenPos.PlayForward();

		tweenScale.enabled = true;
		tweenScale.PlayForward();
	}

	void PlayFinishAnim()
	{
		Debug.Log("PlayFinishAnim");
		isAnimFinished = true;
		if (onFinish != null)
		{
			onFinish();
        }

        tweenAlpha.from = 0f;
        tweenAlpha.to = 1f;
        tweenAlpha.enabled = true;
		tweenAlpha.PlayReverse();

        HideGlow();
	}
		
	public void ShowGlow()
	{
		if (SP_Glow)
		{
			SP_Glow.gameObject.SetActive(true);

			SP_Glow.sortingOrder = -4;
		}
	}
	
	public void HideGlow()
	{
		if (SP_Glow)
		{
			SP_Glow.gameObject.SetActive(false);	
		}
	}
}
