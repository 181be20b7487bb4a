/*
 * An award type and amount; the int passed in is stored as a float.
 */
using System;

[Serializable]
public class TablicaAwardInfo
{
	public TablicaAwardType awardType;
	public float value;

	public TablicaAwardInfo(TablicaAwardType awardType, int value)
	{
		this.awardType = awardType;
		this.value = value;
	}
}
