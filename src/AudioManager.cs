/*
 * Plays the game's sound effects. There is no audio output here: each played Sound is kept in
 * playedSounds, in order.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public static AudioManager Instance { get; private set; }

	public List<Sound> playedSounds = new List<Sound>();

	#region Unity methods
	void Awake()
	{
		Instance = this;
	}
	#endregion

	public void Play(Sound sound)
	{
		playedSounds.Add(sound);
	}
}
