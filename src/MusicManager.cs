/*
 * Plays background music from two clips loaded from Resources, one at a time and without looping,
 * and moves to the next clip, wrapping to the first, when a caller polls after the current one has
 * ended.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {
	private GameController gc;
	private GameObject settingsGUI;
	private GameObject musicVolumeGO;
	private GameObject musicVolumeSlider;
	public AudioSource audiosource;
	AudioClip[] tracks;
	AudioClip trackPlaying;
	float startCountdown = 0.1f;
	bool trackReady = false;
	bool initialised = false;
	int playingtrackNo;

	void Awake () {
		InitCheck ();
	}

	/// <summary>
	/// Runs once, from Awake or from the first playTrack, so playing works even before Awake.
	/// </summary>
	void InitCheck() {
		if (initialised) return;
		initialised = true;

		audiosource = this.GetComponent <AudioSource>();
		tracks = new AudioClip[2];
		tracks[0] = (AudioClip)Resources.Load("Audio/Music/Anton_Bergvik__Snaky_Squares",typeof(AudioClip));
		tracks[1] = (AudioClip)Resources.Load("Audio/Music/Anton_Bergvik__Bite_the_Tail",typeof(AudioClip));
	}

	public void playTrack(int trackNo) {
		InitCheck ();
		// -2 resumes the current clip, -1 stops, and any other value indexes tracks, so it must be
		// 0 or 1.
		switch (trackNo) {
		case -2:  // Play on
			audiosource.Play ();
			break;
		case -1:
			audiosource.Stop ();
			break;
		default:
			trackPlaying = tracks [trackNo];
			playingtrackNo = trackNo;
			startCountdown = 0.001f;
			audiosource.loop = false;
			audiosource.clip = trackPlaying;
			audiosource.Play ();
			break;
		}
	}

	public void PollTrackEndPlayNext() {
		// A stopped source also counts as ended, so a poll after stopPlaying starts the following
		// track.
		if (audiosource.isPlaying) return;
		playingtrackNo++;
		if (playingtrackNo >= tracks.Length) {
			playingtrackNo = 0;
		}
		playTrack (playingtrackNo);
	}

	public void stopPlaying() {
		playTrack (-1);
	}
}
