/*
 * Draws the connector line between selected gems from a pool of Chain segments. Start instantiates
 * 64 copies of ChainPrefab under ChainAnchor, appends the prefab itself, and parks them all
 * off-screen, so the pool holds 65 segments. Segment i joins gems i and i+1. Refresh places and
 * colours the newest segment when the selection grows, or disables the segments past the chain
 * when it shrinks; Clear disables all of them.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectLine : MonoBehaviour {

	///< summary>Kolor linii
	public Color ColRed, ColBlue, ColYellow, ColWhite, ColGreen;
	///< summary>Linia, z ktorej powstaje pozostala linia
	public GameObject ChainPrefab;

	///< summary>Rodzic dla instancji linii
	public Transform ChainAnchor;

	///< summary>Pojemnosc linii
	private int size = 64;

	///< summary>Kordynaty wszystkiego co nie jest widoczne
	private Vector3 trash = new Vector3(0, 1000, 0);
	///< summary>Tablica lini
	private List<Chain> chainArr = new List<Chain>();
	
	void Start () {
		for(int i=0 ; i<size ; i++) {
			GameObject instanceChain = Instantiate(ChainPrefab) as GameObject;
			instanceChain.transform.parent = ChainAnchor;
			instanceChain.transform.position = trash;
			instanceChain.name = "Chain";
			chainArr.Add(instanceChain.GetComponent<Chain>());
		}
		ChainPrefab.transform.position = trash;
		chainArr.Add(ChainPrefab.GetComponent<Chain>());
	}

	///< summary>Odswieza wyglad linii
	///< param> @add wybrana/odzniaczona</param>
	///< param> gemChain Lista wybranych gemow (do aktualizacji)</param>
	public void Refresh(bool add, List<Gem> gemChain) {
		if(add) {
			Color col = Color.white;
			// The colour comes from the first gem that is not a clock, colorful, lupa or unicolor
			// type. If every gem is one of those, tmp ends as the last gem's type and the colour
			// stays white.
			Gem.TYPE tmp = gemChain[0].TypeSolid;
			for(int i=0 ; i<gemChain.Count ; i++) {
				tmp = gemChain[i].TypeSolid;
				if(tmp == Gem.TYPE.T_CLOCK || tmp == Gem.TYPE.T_COLORFUL || tmp == Gem.TYPE.T_LUPA || tmp == Gem.TYPE.T_UNICOLOR)
					continue;
				break;
			}

			if(tmp == Gem.TYPE.T_BLUE)
				col = ColBlue;
			else if(tmp == Gem.TYPE.T_RED)
				col = ColRed;
			else if(tmp == Gem.TYPE.T_YELLOW)
				col = ColYellow;
			else if(tmp == Gem.TYPE.Y_WHITE)
				col = ColWhite;
			else if(tmp == Gem.TYPE.T_GREEN)
				col = ColGreen;

			// Only the newest pair is placed. For 3 gems, i runs once with i = 1, and segment 1
			// joins gems 1 and 2.
			for(int i=gemChain.Count-2 ; i<gemChain.Count-1; i++) {
				Vector3 pos1 = gemChain[i].transform.position;
				Vector3 pos2 = gemChain[i+1].transform.position;
				float distX = Mathf.Abs(pos1.x - pos2.x);
				float distY = Mathf.Abs(pos1.y - pos2.y);
				//Ustawienie dobrej rotacji
				if(distX > 0.5f && distY > 0.5f) {
					Vector3 delta = (pos1-pos2).normalized;
					if(delta.x > 0 && delta.y > 0 || delta.x < 0 && delta.y < 0) {
						chainArr[i].transform.eulerAngles = new Vector3(0,0,45);
					} else {
						chainArr[i].transform.eulerAngles = new Vector3(0,0,-45);
					}
				} else if(distX > 0.5f) {
					chainArr[i].transform.eulerAngles = new Vector3(0,0,0);
				} else if(distY > 0.5f) {
					chainArr[i].transform.eulerAngles = new Vector3(0,0,90);
				} else {
					chainArr[i].transform.eulerAngles = new Vector3(0,0,0);
				}

				chainArr[i].transform.position = (pos2+pos1)*0.5f;
				chainArr[i].Colorized(col);
			}
		} else {
			// Segments from index Count-1 upward are disabled. For example, a chain shrunk to 2
			// gems keeps only segment 0.
			for(int i=gemChain.Count-1 ; i<chainArr.Count ; i++) {
				chainArr[i].Disable();
			}
		}
	}

	public void Clear() {
		for(int i=0 ; i<chainArr.Count ; i++) {
			chainArr[i].Disable();
		}
	}
}
