// QuestInfo losuje nagrode z Random.Range(3, 9): Diamond i moce.
public enum TablicaAwardType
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
