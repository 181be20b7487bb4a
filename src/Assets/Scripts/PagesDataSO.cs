/*
 * Fills dialogTexts from a CSV TextAsset, run from the context menu or by ticking loadTexts in the
 * inspector, which OnValidate clears before loading.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PagesDataSO : ScriptableObject {
	public TextAsset dialogTextsCSV;

	public bool loadTexts = false;
	public List<DialogText> dialogTexts = new List<DialogText>();

	void OnValidate(){
		if (loadTexts){
			Debug.Log("loadTexts");
			loadTexts = false;
			LoadTexts();
		}
	}

	[ContextMenu("LoadTexts")]
	public void LoadTexts(){
		dialogTexts.Clear();

		string[] lines = dialogTextsCSV.text.Split(new char[] {'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);
		// Starting at 1 skips the header row; each row splits on the literal ';' separator, and a
		// non-numeric first field makes int.Parse throw.
		for (int i = 1; i < lines.Length; i++){
			string[] ss = lines[i].Split(new string[] {"';'"}, System.StringSplitOptions.None);

			int index = int.Parse(ss[0]);
			string dialogText = ss[1];

			dialogTexts.Add(new DialogText(index, dialogText));
		}
	}
}
 
[System.Serializable]
public class DialogText {
	public int ID = -1;
	[TextArea]
	public string text = string.Empty;

	public DialogText(int id, string text){
		ID = id;
		this.text = text;
	}
}
