/*
 * Plays the game's sound effects: each Sound's clip, from clips (indexed by Sound), as a one-shot
 * on this object's AudioSource.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour
{
	public static AudioManager Instance { get; private set; }

	public AudioClip[] clips;

	#region Unity methods
	void Awake()
	{
		Instance = this;
	}
	#endregion

	public void Play(Sound sound)
	{
		AudioSource source = GetComponent<AudioSource>();
		source.clip = clips[(int)sound];
		source.PlayOneShot(source.clip);
	}
}
