/// <summary>
/// Book genres; each name is also the localization key UIRamkaEventInfo looks up.
/// </summary>
public enum BookGenre
{
	None,
	Mystery,
	Romantic,
	Drama,
	Horror,
	Adventure,
	ScienceFiction
}
