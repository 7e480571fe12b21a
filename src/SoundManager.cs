using UnityEngine;

/// <summary>
/// Plays the game's sounds through one AudioSource: 1 the engine, 2 the crash.
/// </summary>
public class SoundManager : MonoBehaviour {

	public static SoundManager instance;

	public AudioClip[] sounds;

	AudioSource source;

	void Awake(){
		instance = this;
		source = GetComponent<AudioSource>();
	}

	// A clip that is still playing is not started again, so a held throttle plays it once.
	public void Sound(int n)
	{
		if (source.clip == sounds[n] && source.isPlaying)
			return;
		source.clip = sounds[n];
		source.Play();
	}
}
