/*
 * Plays effects and the start sound only while the OnSound pref is 0, which is also what an unset
 * pref reads, so sound starts on.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundController : MonoBehaviour
{
	public static SoundController Intance;
	public List<AudioClip> Clips;
	public AudioSource AudioEffect;
	public AudioSource AudioStartGame;
	public int SoundHienItem;
	public int ClickSound;

	void Awake()
	{
		Intance = this;
	}

	public void PlayerSoundEffect(int index)
	{
		if (PlayerPrefs.GetInt("OnSound") == 0)
		{
			AudioEffect.PlayOneShot(Clips[index]);
		}
	}

	public void PlayStartSound()
	{
		if (PlayerPrefs.GetInt("OnSound") == 0)
		{
			AudioStartGame.Play();
		}
	}
}
