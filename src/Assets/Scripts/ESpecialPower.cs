// Od 1: powerupsKomety bierze sprites[(int)powerType - 1].
public enum ESpecialPower
{
	None,
	Swap,
	Shuffle,
	RemoveOne,
	ChangeColor,
	Unicolor
}
