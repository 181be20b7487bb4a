/*
 * Plays named voice clips on temporary 2D audio objects and lets callers silence them by name.
 * Each clip gets its own child object under the SfxAnchor child, named after the requested text,
 * which the skip methods look up. Update destroys objects whose audio has finished.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class VoiceManager : MonoBehaviourSingleton<VoiceManager> {
	private GameObject sfxAnchor;

	List<GameObject> allSfxObj = new List<GameObject>();
	public List<SoundElement> SfxDialogsArry = new List<SoundElement>();	
	public List<SoundElement> SfxGameplayDialogArry = new List<SoundElement>();	

	void Awake () {
		// Requires a child named SfxAnchor; every sound object is parented under it.
		sfxAnchor = gameObject.transform.FindChild("SfxAnchor").gameObject;
	}
	public bool PlayDialog(string txt, bool toLowerCheck = true) {
		if(string.IsNullOrEmpty(txt))
			return false;

		// Matching is case-insensitive unless toLowerCheck is false, and entries with empty names
		// never match. Volume is 0 while SndManager mutes effects, otherwise 1.
		SoundElement element = SfxDialogsArry.Find(delegate(SoundElement s) {
			if(string.IsNullOrEmpty(s.name))
				return false;
			if(toLowerCheck)
				return txt.ToLower().Equals(s.name.ToLower());
			else
				return txt.Equals(s.name);
		});
		if(element == null || element.clip == null)
			return false;

		playSfx(element.clip, txt, (MonoBehaviourSingleton<SndManager>.Instance.muteSfx)? 0:1);

		return true;
	}

	public void SkipDialog(string txt) {
		if(string.IsNullOrEmpty(txt))
			return;
		// FindChild returns the first child with this name, so when one line plays several times
		// at once only one copy is muted.
		Transform t = sfxAnchor.transform.FindChild(txt);
		if(t != null) {
			t.gameObject.AddComponent<MuteSound>();
		}
	}

	public bool PlayGameplayDialog(string txt, bool toLowerCheck = true) {
		if(string.IsNullOrEmpty(txt))
			return false;

		SoundElement element = SfxGameplayDialogArry.Find(delegate(SoundElement s) {
			if(string.IsNullOrEmpty(s.name))
				return false;

			if(toLowerCheck)
				return txt.ToLower().Equals(s.name.ToLower());
			else
				return txt.Equals(s.name);
		});
		if(element == null || element.clip == null)
			return false;

		playSfx(element.clip, txt, (MonoBehaviourSingleton<SndManager>.Instance.muteSfx)? 0:1);

		return true;
	}


	public void SkipGameplayDialog(string txt) {
		if(string.IsNullOrEmpty(txt))
			return;
		Transform t = sfxAnchor.transform.FindChild(txt.ToLower());
		if(t != null) {
			t.gameObject.AddComponent<MuteSound>();
		}
	}
    
	public GameObject playSfx(AudioClip clip, string name, float vol=1.0f, float pitch=1.0f) {
		GameObject sfx = new GameObject("SfxObject");
	    sfx.transform.parent = sfxAnchor.transform;
		sfx.name = name;

		AudioSource sfxAudioSource = sfx.AddComponent<AudioSource>();
		// spatialBlend 0 makes the source fully 2D.
		sfxAudioSource.spatialBlend = 0;
		sfxAudioSource.volume = vol;
		sfxAudioSource.clip = clip;
		sfxAudioSource.pitch = pitch;
		sfxAudioSource.Play();
		allSfxObj.Add(sfx);

		return sfx;
	}

	void Update () {
		// At most one entry is removed per frame, and the break keeps the index valid after
		// RemoveAt. A null entry is an object already destroyed elsewhere.
		for(int i=0; i<allSfxObj.Count; i++) {
			if(allSfxObj[i] == null) {
				allSfxObj.RemoveAt(i);
				break;
			} else if(!allSfxObj[i].GetComponent<AudioSource>().isPlaying){
				Destroy(allSfxObj[i]);
				allSfxObj.RemoveAt(i);
				break;
			}
		}
	}
}
