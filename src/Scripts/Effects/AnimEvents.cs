/*
 * Gathers handlers that play sounds through the SndManager singleton, restart an Animator after a
 * random delay, switch a flame light, sparks and smoke on a hand object on and off, shake the
 * camera and replay a room-lightening animation. Delayed work is scheduled with
 * MonoBehaviour.Invoke by method name, so renaming PlayAnimator or PlayGrzmot silently stops those
 * delayed calls. The flame, spark and smoke handlers all look up their target the same way:
 * directly under handGo when it is set, otherwise under this object's "5_reka_zapalka" child.
 * Those child names must match the hierarchy exactly.
 */
using System;

using UnityEngine;

public class AnimEvents : UnityEngine.MonoBehaviour
{
	public UnityEngine.Animator anim;

	public UnityEngine.GameObject handGo;

	public CameraShake camShake;

	public UnityEngine.Animator lightenRoomAnim;

	/// <summary>
	/// Falls back to the Animator on this same object when none was assigned in the inspector. The
	/// handlers below repeat this check because they may run before Start.
	/// </summary>
	private void Start()
	{
		if (!anim)
		{
			anim = base.GetComponent<UnityEngine.Animator>();
		}
	}

	/// <summary>
	/// Schedules PlayAnimator 0 to 10 seconds later, but only while the Animator is enabled.
	/// </summary>
	private void OnLigtningFinish()
	{
		if (!anim)
		{
			anim = base.GetComponent<UnityEngine.Animator>();
		}
		if (anim.enabled)
		{
			base.Invoke("PlayAnimator", UnityEngine.Random.Range(0f, 10f));
		}
	}

	private void OnLigtningFinish2()
	{
		if (!anim)
		{
			anim = base.GetComponent<UnityEngine.Animator>();
		}
		// Stricter than OnLigtningFinish: the component must also be enabled and the object active
		// in the hierarchy, and the delay is 3 to 10 seconds instead of 0 to 10.
		if (anim.enabled && base.enabled && base.gameObject.activeInHierarchy)
		{
			base.Invoke("PlayAnimator", UnityEngine.Random.Range(3f, 10f));
		}
	}

	private void PlayAnimator()
	{
		if (!anim)
		{
			anim = base.GetComponent<UnityEngine.Animator>();
		}
		// These checks are repeated because the object may have been disabled or deactivated
		// during the random wait.
		if (base.enabled && anim && base.gameObject.activeInHierarchy)
		{
			// The Animator is re-enabled first, because a disabled Animator does not advance the
			// state that Play(0) starts.
			anim.enabled = true;
			anim.Play(0);
		}
	}

	public void PlaySygnalizacja()
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlaySygnalizacja();
	}

	public void PlayDrzwiOtwieranieEvent()
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayDrzwiOtwieranie();
	}

	/// <summary>
	/// Always plays once, then repeats with probability repeatChance, since Random.value lies in
	/// [0,1]. For example, 0.3 repeats on about 30% of calls, and 0 or less never repeats. A repeat
	/// follows 0.1 to 0.5 seconds later.
	/// </summary>
	public void PlayGrzmotEvent(float repeatChance)
	{
		PlayGrzmot();
		if (UnityEngine.Random.value < repeatChance)
		{
			base.Invoke("PlayGrzmot", UnityEngine.Mathf.Lerp(0.1f, 0.5f, UnityEngine.Random.value));
		}
	}

	private void PlayGrzmot()
	{
		// Passes a random argument between 0.1 and 0.5, which Lerp gives from Random.value; for
		// example, 0.5 yields 0.3.
		MonoBehaviourSingleton<SndManager>.Instance.PlayGrzmot(UnityEngine.Mathf.Lerp(0.1f, 0.5f, UnityEngine.Random.value));
	}

	public void PlayRewolwer()
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayRewolwer();
	}

	public void PlayDrzwiSkrzypienie()
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayDrzwiSkrzypienie();
	}

	public void PlayKlamkaSzarpanie()
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayKlamkaSzarpanie();
	}

	public void StartZapalkiLightAnimation()
	{
		// Only an object named exactly "HandLighter" gets PlayStoryZapalniczka; any other name
		// gets PlayStoryZapalka.
		if (base.gameObject.name.Equals("HandLighter"))
		{
			MonoBehaviourSingleton<SndManager>.Instance.PlayStoryZapalniczka();
		}
		else
		{
			MonoBehaviourSingleton<SndManager>.Instance.PlayStoryZapalka();
		}
		UnityEngine.Animator animator = null;
		if (handGo == null)
		{
			animator = base.transform.FindChild("5_reka_zapalka/plomienLight").GetComponent<UnityEngine.Animator>();
		}
		else
		{
			animator = handGo.transform.FindChild("plomienLight").GetComponent<UnityEngine.Animator>();
		}
		// The Light2DProperitiesAnim component sits on the same child as the flame Animator. Both
		// that component and its autoUpdate are switched on.
		Light2DProperitiesAnim component = animator.GetComponent<Light2DProperitiesAnim>();
		animator.enabled = true;
		component.autoUpdate = true;
		component.enabled = true;
	}

	public void StopZapalkiLightAnimation()
	{
		UnityEngine.Animator animator = null;
		if (handGo == null)
		{
			animator = base.transform.FindChild("5_reka_zapalka/plomienLight").GetComponent<UnityEngine.Animator>();
		}
		else
		{
			animator = handGo.transform.FindChild("plomienLight").GetComponent<UnityEngine.Animator>();
		}
		Light2DProperitiesAnim component = animator.GetComponent<Light2DProperitiesAnim>();
		// Mirrors StartZapalkiLightAnimation. The first SetProperties argument is forced to 0
		// while the current radius and lightColor are kept, so the light is left at that zeroed
		// value once autoUpdate and the component are off.
		animator.enabled = false;
		component.SetProperties(0f, component.radius, component.lightColor);
		component.autoUpdate = false;
		component.enabled = false;
	}

	public void StartIskry()
	{
		UnityEngine.ParticleSystem particleSystem = null;
		if (handGo == null)
		{
			particleSystem = base.transform.FindChild("5_reka_zapalka/Iskry").GetComponent<UnityEngine.ParticleSystem>();
		}
		else
		{
			particleSystem = handGo.transform.FindChild("Iskry").GetComponent<UnityEngine.ParticleSystem>();
		}
		particleSystem.Play();
	}

	public void StopIskry()
	{
		UnityEngine.ParticleSystem particleSystem = null;
		if (handGo == null)
		{
			particleSystem = base.transform.FindChild("5_reka_zapalka/Iskry").GetComponent<UnityEngine.ParticleSystem>();
		}
		else
		{
			particleSystem = handGo.transform.FindChild("Iskry").GetComponent<UnityEngine.ParticleSystem>();
		}
		particleSystem.Stop();
	}

	public void StartSmoke()
	{
		UnityEngine.ParticleSystem particleSystem = null;
		if (handGo == null)
		{
			particleSystem = base.transform.FindChild("5_reka_zapalka/smoke").GetComponent<UnityEngine.ParticleSystem>();
		}
		else
		{
			particleSystem = handGo.transform.FindChild("smoke").GetComponent<UnityEngine.ParticleSystem>();
		}
		// Clear(true) removes leftover particles, including those of child systems, so each start
		// begins from an empty system.
		particleSystem.Clear(true);
		particleSystem.Play();
	}

	public void CameraShake()
	{
		// camShake is optional; without it this event does nothing. The same applies to
		// lightenRoomAnim in LightenRoom.
		if (camShake)
		{
			camShake.Shake();
		}
	}

	public void LightenRoom()
	{
		if (lightenRoomAnim)
		{
			lightenRoomAnim.enabled = true;
			// Plays on layer 0 from normalized time 0, so the animation restarts from the
			// beginning even if it has already played.
			lightenRoomAnim.Play("Anim_LightenScene6Room", 0, 0f);
		}
	}
}
