// The office's room items: the look of each level (MenuRoomItem presets) and the catalogue's offers (UICustomItem) with their prices.
namespace Player
{
	static partial class GameData
	{
		// One catalogue offer: the tab it is listed under, the room item and level it buys, its name, prestige points and price.
		public sealed class CatalogItem
		{
			public string tab;
			public EMenuRoomItem item;
			public int level, points, cost;
			public string name;
		}

		// Level 0 is the room as it is at the start (free); levels 1 and 2 are bought in the catalogue.
		public static readonly string[] RoomLevelNames = { "Old", "Cheap", "Fine" };

		public static readonly CatalogItem[] Catalog =
		{
			new CatalogItem { tab = "InfoImage", item = EMenuRoomItem.Dekoracja_Sciana, level = 1, name = "Emergency paper", points = 300, cost = 100 },
			new CatalogItem { tab = "InfoImage", item = EMenuRoomItem.Dekoracja_Sciana, level = 2, name = "Painting", points = 450, cost = 400 },
			new CatalogItem { tab = "InfoSculpture", item = EMenuRoomItem.Cars, level = 1, name = "Toy car", points = 300, cost = 200 },
			new CatalogItem { tab = "InfoSculpture", item = EMenuRoomItem.Cars, level = 2, name = "Car model", points = 450, cost = 500 },
		};
	}
}
