/// <summary>
/// Enum with None as its only declared member.
/// </summary>
public enum AchivMedal
{
	None
}
