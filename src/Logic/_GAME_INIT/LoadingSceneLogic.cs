using System.Collections;
using UnityEngine;

// Skrypt startowy sceny LoadingScene: wczytuje zapis, pokazuje maszyne do pisania i przechodzi do Menu.
public class LoadingSceneLogic : MonoBehaviour
{
	IEnumerator Start()
	{
		GameManager gameManager = GameManager.Instance;
		gameManager.persistenceData.Load();

		// po resecie z ustawien (LoadLevel("LoadingScene")) czekamy, az poprzednie ladowanie schowa zegar
		while (gameManager.loadingClock.isOpen)
			yield return null;

		gameManager.loadingMaszyna.Show(() => gameManager.LoadLevel("Menu"));
	}
}
