using UnityEngine;

// Nagranie dialogu: VoiceManager szuka go po nazwie obiektu.
public class SoundElement : MonoBehaviour
{
	/// <summary>
	/// The object's name, not this clip, identifies the recording.
	/// </summary>
	public AudioClip clip;
}
