// Indeks w PlayerResources.tutorialStatus.
public enum TutorialType
{
	PlayerName,
	StartEndless,
	Chapter_1,
	Chapter_2,
	Chapter_3,
	PublishBookMeble
}
