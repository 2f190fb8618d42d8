/*
 * Adds a looping AudioSource that does not play on awake and publishes it statically for other
 * code.
 */
using UnityEngine;

public class ModesScene : MonoBehaviour {
	
	public AudioClip musicClip;
	public static AudioSource musicSource;

	void Start ()
	{
		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.playOnAwake = false;
		musicSource.rolloffMode = AudioRolloffMode.Linear;
		musicSource.loop = true;
		musicSource.clip = musicClip;
	}
}
