/*
 * Base for gem blow effects: Awake caches GemsManager.Instance and falls back to this object's
 * ParticleSystem, and cleanAfterBlow hands the effect back to the manager.
 */
using UnityEngine;

public class GemBlow : MonoBehaviour 
{
	public ParticleSystem ps;
	protected GemsManager gmsManager;

	void Awake()
	{
		gmsManager = GemsManager.Instance;

		if(ps == null)
		{
			ps = GetComponent<ParticleSystem>();
		}
	}

	public virtual void Clean()
	{
		
	}

	public virtual void Init(Gem.TYPE type)
	{

	}

	protected virtual void cleanAfterBlow()
	{
		gmsManager.CleanGemBlow(this);
	}
}
