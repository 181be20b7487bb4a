// Od 1: GameManager.GetRoomItemInfo czyta roomItemsInfos[(int)itemType - 1].
public enum EMenuRoomItem
{
	None,
	Cars,
	Dekoracja_Sciana
}
