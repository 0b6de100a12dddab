using System;
using UnityEngine;

public class AudioController : MonoBehaviour
{
	public AudioClip[] audioClip;
	private int currentClip=-1;

	private void Start()
	{
		GetComponent<AudioSource>().volume = GameManagerScript.Instance.settings.EffectsVolume;
	}

	private void Update()
	{
	}
	
	public float playSound(AudioClip clip, ulong delay = 0)
	{
		GetComponent<AudioSource>().clip=clip;
		GetComponent<AudioSource>().Play(delay);
		// When the last random pick was index 1, the caller gets 60% of the clip length as the
		// wait; a 5 s clip gives 3 s.
		if (currentClip==1) return clip.length*0.6f;
		return clip.length;
	}
	
	public AudioClip getRandomSound()
	{
		int r=0;
		do
		{
			// The int Range upper bound is exclusive; the loop retries until it gets an index
			// other than the previous one, unless there is only one.
			r=UnityEngine.Random.Range(0, this.audioClip.Length);
		}
		while (this.currentClip==r && this.audioClip.Length > 1);
		this.currentClip=r;
		return this.audioClip[this.currentClip];
	}
}
