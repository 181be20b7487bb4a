using UnityEngine;
using System.Collections.Generic;

// Klasa dziedziczaca po generycznej klasie singletona
// (SimpleSingleton to Singleton - ale w Editorze mogę wejść na scenę bez uruchamiania
// boota)
public class TutorialsManager : ASimpleSingleton<TutorialsManager> {

	public LineDrawer lineDrawer;

	public List<TutorialBase> tutorials = new List<TutorialBase>();

	public TutorialBase curTutorial;

	protected override void Awake() {
		base.Awake ();
	}

	///<summary>
	/// Startuje tutorial o podanej nazwie, pozostale wylacza
	///</summary>
	public bool StartFromFirstValid(string tutorialName) {
		// Wszystkie wylaczamy a znajdujemy rownoczesnie tuta od ktorego startujemy
		string s = tutorialName.ToLower();
		// Names are matched ignoring case, and with duplicates the last match wins. curTutorial is
		// not reset here, so with no match an earlier pick still starts and true is returned.
		for(int i = 0; i < tutorials.Count; i++) {
			if(tutorials[i].name.ToLower().Equals(s))
				curTutorial = tutorials[i];
			else
				tutorials[i].gameObject.SetActive(false);
		}

		if(curTutorial) {
			curTutorial.StartFromFirstValid();
			return true;
		}
		return false;
	}
}
