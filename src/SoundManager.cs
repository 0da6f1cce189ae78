/*
 * Plays audio by instantiating prefabs held on the master object. Only one BGM instance exists at
 * a time, tracked by currentBGM and currentBGMID, while SE and Voice instances are destroyed after
 * five seconds. Every entry point checks its PlayerPrefs off switch first, and Voice uses the
 * music switch.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public GameObject[]			SE;
	public GameObject[]			BGM;
	public GameObject			currentBGM;

	public GameObject[]			Voice;

	public	int					currentBGMID = -1;

	public static SoundManager GetInstance() {
		return GameObject.Find(TallenorLibCore.MasterObjectName).GetComponent<SoundManager>();
	}
	
	public	void	StartBGM ( int id ) {
		if ( PlayerPrefs.GetInt("isBGMoff") == 1 ) {
			return;
		}
		// Asking for the track that is already playing keeps it running instead of restarting it.
		if ( currentBGMID == id ) {
			return;
		}
		if ( currentBGM ) {
			GameObject.Destroy(currentBGM);
		}
		currentBGMID = id;
		currentBGM = GameObject.Instantiate(BGM[id]);
		currentBGM.transform.parent = this.gameObject.transform;
	}

	public	void	StopBGM() {
		if ( currentBGM ) {
			GameObject.Destroy(currentBGM);
		}
		// Resetting to -1 lets the next StartBGM call create a track for any id.
		currentBGMID = -1;
	}

	public	void	PauseBGM() {
		if ( PlayerPrefs.GetInt("isBGMoff") == 1 ) {
			return;
		}
		if ( currentBGM ) {
			// Pausing only mutes the track, and RestartBGM sets the volume back to 1, so playback
			// continues silently in between.
			currentBGM.GetComponent<AudioSource>().volume = 0;
		}
	}

	public	void	RestartBGM() {
		if ( PlayerPrefs.GetInt("isBGMoff") == 1 ) {
			return;
		}
		if ( currentBGM ) {
			currentBGM.GetComponent<AudioSource>().volume = 1;
		}
	}


	
	public	void	StartSE ( int id ) {
		if ( PlayerPrefs.GetInt("isSEoff") == 1 ) {
			return;
		}
		GameObject se = GameObject.Instantiate(SE[id]);
		GameObject.Destroy( se , 5 );
	}

	public	void	StartVoice ( int id ) {
		if ( PlayerPrefs.GetInt("isBGMoff") == 1 ) {
			return;
		}
		GameObject se = GameObject.Instantiate(Voice[id]);
		GameObject.Destroy( se , 5 );
	}

	public	void	StartVibration () {
		if ( PlayerPrefs.GetInt("isVibrationoff") == 1 ) {
			return;
		}
		Handheld.Vibrate();
	}
}
