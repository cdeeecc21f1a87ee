using UnityEngine;

/// <summary>
/// The main menu's sounds, on "SoundManager". A true "sound" or "music" pref means muted.
/// </summary>
public class SoundManagerCS : MonoBehaviour {
	public enum MenuSounds { ButtonTap }
	public enum MusicPlay { MainMenu }

	public AudioSource soundSource, musicSource;
	public AudioClip[] menuSounds, musics;

	public void playSound (MenuSounds pSound) {
		if (!PlayerPrefsX.GetBool ("sound")) {
			soundSource.clip = menuSounds [(int)pSound];
			soundSource.Play ();
		}
	}

	public void playMusic (MusicPlay pMusic) {
		if (!PlayerPrefsX.GetBool ("music")) {
			musicSource.clip = musics [(int)pMusic];
			musicSource.Play ();
		}
	}

	public void stopMusic (MusicPlay pMusic) {
		musicSource.Stop ();
	}

	public void stopAllSounds () {
		soundSource.Stop ();
	}
}
