using UnityEngine;

/// <summary>
/// A level's sounds, on the object tagged "SoundManager". A true "sound" or "music" pref means muted.
/// </summary>
public class SoundManager : MonoBehaviour {
	public AudioSource SoundAudioSource, MusicAudioSource, VoiceOverAudioSource;
	public AudioClip[] Sounds, Musics;

	// The last sound played. It is not started again until another one plays or this is reset to -1.
	public int mSoundPreviousID = -1;

	public void PlaySound (int pID) {
		if (pID == mSoundPreviousID || PlayerPrefsX.GetBool ("sound")) {
			return;
		}
		mSoundPreviousID = pID;
		SoundAudioSource.clip = Sounds [pID];
		SoundAudioSource.Play ();
	}

	public void PlayMusic (int pID) {
		if (PlayerPrefsX.GetBool ("music")) {
			return;
		}
		MusicAudioSource.clip = Musics [pID];
		MusicAudioSource.Play ();
	}
}
