/// <summary>
/// Scans every board cell and skips empty ones. For each row, it logs an error for the first gem
/// whose CheckCorrectness fails at that gem's own indices and stops scanning that row. It then logs
/// Board Ok.
/// </summary>
public class BoardChecker : MonoBehaviourSingleton<BoardChecker> {

	public GameLogic GameLogic;

	public void CheckBoardOnDoNothing() {
		for (int i = 0; i < GameLogic.BoardArr.GetLength(0); i++) {
			for (int j = 0; j < GameLogic.BoardArr.GetLength(1); j++) {
				Gem gem = GameLogic.BoardArr[i, j];
				if (gem == null) {
					continue;
				}
				
				if (!gem.CheckCorrectness(i, j)) {
					UnityEngine.Debug.LogError("Check Error: Wrong Cell: " + gem.ToString() + "   x: " + i + " y: " + j);
					break;
				}

			}
		}
        UnityEngine.Debug.Log("Board Ok");
	}
}
