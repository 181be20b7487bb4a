/// <summary>
/// Book award kinds, declared in the same member order as TablicaAwardType.
/// </summary>
public enum BookAwardType
{
	None,
	PP_Percentage,
	IP,
	Diamond,
	Pow_ChangeColor,
	Pow_RemoveOne,
	Pow_Shuffle,
	Pow_Swap,
	Pow_Unicolor
}
