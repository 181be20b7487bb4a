// The office scene Menu: the room, its HUD and windows (the next issue fills it).
namespace Player
{
	static partial class Scenes
	{
		[Scene("Menu")]
		static void Menu()
		{
			Fader();
		}
	}
}
