/*
 * Ramps an AudioSource's volume toward a target with a coroutine and stops the source when a fade
 * ends at zero, or plays a fade-in AnimationClip. The two-argument StartAudioSourceFade acts on
 * the cached source and cancels the previous fade. The overloads that take a source start fades
 * that aren't tracked.
 */
using UnityEngine;
using System.Collections;

public class AudioSourceFaderScript : MonoBehaviour 
{
	Coroutine audioSourceFadeRoutine;
	AudioSource audioSource;
	Animation thisAnimation;

	public AnimationClip fadeInAnimation;
	public AnimationClip fadeOutAnimation;


	// Use this for initialization
	void Start () 
	{
		audioSource = GetComponent<AudioSource>();

		if(GetComponent<Animation>() != null)
		{
			thisAnimation = GetComponent<Animation>();
		}
	}

	public void StartAudioSourceFade(AudioSource audioSource, float targetVolume, float fadeDuration)
	{
		StartCoroutine(AudioSourceFade(audioSource, targetVolume, fadeDuration));

	}

	/// <summary>
	/// This needs an Animation component; without one, thisAnimation stays null.
	/// </summary>
	public void StartAudioSourceFadeInAnimation()
	{
		thisAnimation.clip = fadeInAnimation;
		thisAnimation.Play();
	}

	public void FadeOutAndStopAudioSource(AudioSource audioSource, float targetVolume, float fadeDuration)
	{
		StartCoroutine(AudioSourceFade(audioSource, targetVolume, fadeDuration));
		
	}

	//This script allows better control over how music fades up and down rather than using animation.
	public void StartAudioSourceFade(float targetVolume, float fadeDuration)
	{
		// Stopping the old coroutine keeps a fade-out and a fade-in from fighting over the volume.
		if(audioSourceFadeRoutine != null)
			StopCoroutine(audioSourceFadeRoutine);
		
		audioSourceFadeRoutine = StartCoroutine(AudioSourceFade(targetVolume, fadeDuration));
	}
	
	/// <summary>
	/// The fade is linear from the starting volume: 0.2 to 0.8 over 2 s gives 0.5 after 1 s.
	/// Mathf.Lerp clamps t to 1. With zero duration the ratio is NaN, so the loop is skipped.
	/// </summary>
	IEnumerator AudioSourceFade(float targetVolume, float fadeDuration)
	{
		float initialVolume = audioSource.volume;
		float startTime = Time.time;		
		float lerpTime = (Time.time - startTime) / fadeDuration;
		
		while (lerpTime < 1)
		{
			lerpTime = (Time.time - startTime) / fadeDuration;
			audioSource.volume = Mathf.Lerp(initialVolume, targetVolume, lerpTime);
			yield return null;
		}
		
		// Setting the target here covers the zero-duration case, where the loop never runs.
		audioSource.volume=targetVolume;
		
		if (Mathf.Approximately(targetVolume, 0))
			audioSource.Stop ();
	}

	IEnumerator AudioSourceFade(AudioSource audioSource, float targetVolume, float fadeDuration)
	{
		float initialVolume = audioSource.volume;
		float startTime = Time.time;		
		float lerpTime = (Time.time - startTime) / fadeDuration;
		
		while (lerpTime < 1)
		{
			lerpTime = (Time.time - startTime) / fadeDuration;
			audioSource.volume = Mathf.Lerp(initialVolume, targetVolume, lerpTime);
			yield return null;
		}
		
		audioSource.volume=targetVolume;
		
		if (Mathf.Approximately(targetVolume, 0))
			audioSource.Stop ();
	}
}
