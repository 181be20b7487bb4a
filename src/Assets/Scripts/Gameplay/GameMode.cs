/// <summary>
/// Play modes; None, value 0, is the default of any field of this type.
/// </summary>
public enum GameMode
{
	None,
	Endless,
	Story
}
