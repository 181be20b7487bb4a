/*
 * Tints a blow effect by gem colour. Init picks one of five materials for the renderer, with
 * unlisted types using white, plays the particles, and one second later calls cleanAfterBlow so
 * GemsManager can take the effect back.
 */
using UnityEngine;

public class GemBlowBasic : GemBlow 
{
	public Material MatRed;
	public Material MatGreen;
	public Material MatYellow;
	public Material MatWhite;
	public Material MatBlue;

	private Renderer _rend;
	private Renderer rend
	{
		get 
		{
			if(_rend == null)
			{
				_rend = GetComponent<Renderer>();
			}

			return _rend;
		}
	}

	public override void Clean()
	{
		base.Clean();
	}

	public override void Init(Gem.TYPE type)
	{
		switch(type)
		{
			case Gem.TYPE.T_RED :
			{
				rend.material = MatRed;
			}
			break;
			case Gem.TYPE.T_GREEN :
			{
				rend.material = MatGreen;
			}
			break;
			case Gem.TYPE.T_YELLOW :
			{
				rend.material = MatYellow;
			}
			break;
			case Gem.TYPE.Y_WHITE :
			{
				rend.material = MatWhite;
			}
			break;
			case Gem.TYPE.T_BLUE :
			{
				rend.material = MatBlue;
			}
			break;
			default :
			{
				rend.material = MatWhite;
			}
			break;
		}

		ps.Play();

		// Invoke finds the method by its name string, so renaming cleanAfterBlow would stop the
		// effect from ever being handed back.
		Invoke("cleanAfterBlow", 1f);
	}

	protected override void cleanAfterBlow()
	{
		gmsManager.CleanGemBlow(this);
	}
}
