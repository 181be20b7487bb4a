/*
 * Drives a ripple shader on an NGUI 2D sprite by writing speed, scale and strength floats into its
 * material. Two presets, base and move, can be applied at once, either on enable or from the
 * inspector context menu. Scale can also be blended over time by coroutines. A click starts
 * Do_Move, which snaps speed and strength to the move preset and lerps scale toward it over about
 * a second, then chains into Do_StopMove, which eases scale back to base. The isMoving flag blocks
 * a new click only during the forward half.
 */
using UnityEngine;
using System.Collections;

public class RippleControl : MonoBehaviour
{
	public UI2DSprite _ui2dSprite;
	public UIScrollView scrollView;
	public float speed = -1.0f;
	public float scale = 0.5f;
	public float strength = 20.0f;

	[System.Serializable]
	public class RippleValues
	{
		public float speed = -1.0f;
		public float scale = 0.5f;
		public float strength = 20.0f;

		public RippleValues(float speed, float scale, float strength)
		{
			this .speed = speed;
			this .scale = scale;
			this .strength = strength;
		}
	}

	public RippleValues baseValues;
	public RippleValues moveValues;

	/// <summary>
	/// Fetches the sprite from the same GameObject when the inspector field is empty, and caches it
	/// for later calls.
	/// </summary>
	public UI2DSprite ui2dSprite
	{
		get
		{
			if (_ui2dSprite == null)
			{
				_ui2dSprite = GetComponent<UI2DSprite>();
			}
			return _ui2dSprite;
		}
	}

	void Start()
	{
		
	}

	void OnEnable()
	{
		Setbase();
	}

	[ContextMenu("Set Base")]
	void Setbase()
	{
		speed = baseValues.speed;
		scale = baseValues.scale;
		strength = baseValues.strength;

		// In play mode the values go into the sprite's material. In edit mode they go into the
		// draw call's dynamic material, and only when a draw call exists.
		if (Application.isPlaying)
		{
			ui2dSprite.material.SetFloat("_Scale", scale);
			ui2dSprite.material.SetFloat("_Speed", speed);
			ui2dSprite.material.SetFloat("_Strength", strength);
		}
		else if (ui2dSprite.drawCall)
		{
			ui2dSprite.drawCall.dynamicMaterial.SetFloat("_Scale", scale);
			ui2dSprite.drawCall.dynamicMaterial.SetFloat("_Speed", speed);
			ui2dSprite.drawCall.dynamicMaterial.SetFloat("_Strength", strength);
		}
	}

	[ContextMenu("Set Move")]
	void SetMove()
	{
		speed = moveValues.speed;
		scale = moveValues.scale;
		strength = moveValues.strength;

		if (Application.isPlaying)
		{
			ui2dSprite.material.SetFloat("_Scale", scale);
			ui2dSprite.material.SetFloat("_Speed", speed);
			ui2dSprite.material.SetFloat("_Strength", strength);
		}
		else if (ui2dSprite.drawCall)
		{
			ui2dSprite.drawCall.dynamicMaterial.SetFloat("_Scale", scale);
			ui2dSprite.drawCall.dynamicMaterial.SetFloat("_Speed", speed);
			ui2dSprite.drawCall.dynamicMaterial.SetFloat("_Strength", strength);
		}
	}

	[System.NonSerialized]
	public bool isMoving;
	IEnumerator Do_Move()
	{
		isMoving = true;

		// Starts f at the fraction of the way scale already sits between base and move, so an
		// interrupted blend resumes from the current scale instead of jumping. Example: base 0.5,
		// move 1.0 and scale 0.75 give f = 0.5.
		float f = (scale - baseValues.scale) / (moveValues.scale - baseValues.scale);

		speed = moveValues.speed;
		ui2dSprite.material.SetFloat("_Speed", speed);

		strength = moveValues.strength;
		ui2dSprite.material.SetFloat("_Strength", strength);

		while (f < 1)
		{
			// f grows by elapsed seconds, so a blend from f = 0 takes about one second. Clamping
			// stops it at exactly 1, so the last frame lands on the target scale.
			f += Time.deltaTime * 1.0f;
			f = Mathf.Clamp01(f);

			scale = Mathf.Lerp(baseValues.scale, moveValues.scale, f);
			ui2dSprite.material.SetFloat("_Scale", scale);

			// When the sprite has a draw call, its manager is refreshed each frame after the new
			// scale is written.
			if (ui2dSprite.drawCall)
			{
				ui2dSprite.drawCall.manager.Refresh();
			}

			yield return null;
		}

		StartCoroutine("Do_StopMove");
	}

	IEnumerator Do_StopMove()
	{
		// isMoving is cleared as soon as the return starts, so a click during the return stops it
		// and begins a new forward blend from the current scale.
		isMoving = false;

		float f = (scale - moveValues.scale) / (baseValues.scale - moveValues.scale);

		speed = baseValues.speed;
		ui2dSprite.material.SetFloat("_Speed", speed);

		strength = baseValues.strength;
		ui2dSprite.material.SetFloat("_Strength", strength);

		while (f < 1)
		{
			f += Time.deltaTime * 1.0f;
			f = Mathf.Clamp01(f);

			scale = Mathf.Lerp(moveValues.scale, baseValues.scale, f);
			ui2dSprite.material.SetFloat("_Scale", scale);

			if (ui2dSprite.drawCall)
			{
				ui2dSprite.drawCall.manager.Refresh();
			}

			yield return null;
		}
	}

	public void OnClickCaffee()
	{
		if (!isMoving)
		{
			// Stops any running return blend before starting the forward one, so only one
			// coroutine writes scale at a time.
			StopAllCoroutines();
			StartCoroutine("Do_Move");
		}
	}
}
