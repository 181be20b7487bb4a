// Cechy ksiazki; GameResources.GetBookStat czyta bookStatsValues[(int)type - 1].
public enum BookStatsType
{
	s_bonus_points,
	Atmosphere,
	Characters,
	Logic,
	Emotions,
	Action,
	Setting
}
