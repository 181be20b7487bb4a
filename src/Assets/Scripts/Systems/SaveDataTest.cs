/// <summary>
/// Serializable holder for an array of RoomItemInfo entries.
/// </summary>
[System.Serializable]
public class SaveDataTest
{
    public RoomItemInfo[] roomItemsInfosTestSave;
}
