/// <summary>
/// Kinds of book; None, value 0, is the default of any field of this type.
/// </summary>
public enum BookType
{
	None,
	ShortStory,
	Novella,
	Novel,
	Saga
}
