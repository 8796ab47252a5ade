/*
 * Sets the mixer's "musicVolume" and "sfxVolume" parameters at Start from the saved music and
 * sound settings, using -80 as the muted level. The lower and default music-volume methods switch
 * levels only while the music setting is on, so they never unmute muted music.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioMixerScript : MonoBehaviour 
{
	public AudioMixer MainMixer;

	public float defaultMusicVolume;
	public float lowerMusicVolume;

	public float normalMusicMixerVolume;
	public float normalSoundMixerVolume;

	/// <summary>
	/// -80 is the bottom of a mixer group's decibel range, which silences the group.
	/// </summary>
	float mutedMixerVolume = -80;
	float currentMusicVolume;

	// Use this for initialization
	void Start () 
	{
		SetMusicOnOff();
		SetSFXOnOff();
	}

	void ChangeToLowerMusicVolume()
	{
		if(SettingsWindowScript.CheckCurrentMusicSetting() == true)
		{
			ChangeMusicVolume(lowerMusicVolume);
		}
	}

	void ChangeToDefualtMusicVolume()
	{
		if(SettingsWindowScript.CheckCurrentMusicSetting() == true)
		{
			ChangeMusicVolume(defaultMusicVolume);
		}
	}

	void ChangeMusicVolume(float newMusicVolume)
	{
		MainMixer.SetFloat("musicVolume", newMusicVolume);
		currentMusicVolume = newMusicVolume;
	}

	public void SetMusicOnOff()
	{
		// Reads the saved key directly, defaulting to on, whereas SetSFXOnOff asks
		// SettingsWindowScript.
		bool _music = PlayerPrefsX.GetBool ("musicOn", true);
		
		if(_music == true)
		{
			MainMixer.SetFloat("musicVolume", normalMusicMixerVolume );

		}
		else
		{
			MainMixer.SetFloat("musicVolume", mutedMixerVolume);
		}
	}

	public void SetSFXOnOff()
	{
		bool _sound = SettingsWindowScript.CheckCurrentSoundSetting();

		if(_sound == true)
		{
			MainMixer.SetFloat("sfxVolume", normalSoundMixerVolume );	
		}
		else
		{
			MainMixer.SetFloat("sfxVolume", mutedMixerVolume );
		}
	}
}
