/// <summary>
/// Enum with Info as its only declared member.
/// </summary>
public enum AchivType
{
	Info
}
