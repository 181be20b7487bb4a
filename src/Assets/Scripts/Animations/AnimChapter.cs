/*
 * Shows the chapter title image for the current Localization.language and replays a fixed chapter
 * intro animation. Prepare resets the look while the animator is off, and Play then turns the
 * animator on and restarts the clip from the beginning.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

[Serializable]
public class ChapterImgLang {
    public string name; //language name
    public Sprite sprite;
};

public class AnimChapter : MonoBehaviour {
    public SpriteRenderer chapterSR;

	public Animator anim;
    

    public List<ChapterImgLang> imgLangs = new List<ChapterImgLang>();

    void Start() {
        string curLanguage = Localization.language;
        
        ChapterImgLang cLang = imgLangs.Find(
            (ChapterImgLang imgL) => { 
                // A null name in any entry throws here. If nothing matches, cLang stays null and
                // the only result is a logged error.
                return imgL.name.Equals(curLanguage);
            }
        );

        if (cLang == null) {
            Debug.LogError("No such chapter image for " + curLanguage);
        }
        else {
            if (chapterSR) {
                chapterSR.sprite = cLang.sprite;
            }
        }
    }
	
	public void Prepare() {
		// Keeps the animator from overriding the opaque colours set below until Play turns it back
		// on.
		anim.enabled = false;
		anim.transform.FindChild("Black").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 1f);
		anim.transform.FindChild("chapter").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
		
	}

   
	public void Play() {
		anim.enabled = true;
		anim.Play (GetAnimName(), 0, 0f);

	}
	
	public string GetAnimName() {
		return "Anim_Chapter";
	}
}
