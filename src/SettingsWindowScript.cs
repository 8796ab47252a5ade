/*
 * Drives the settings panel. On enable it reads the stored control type, quality level, sound flag
 * and music flag and shows them on labels and toggles. It keeps the sign-in label in step with the
 * sign-in integration's event. Buttons flip stored settings and write them back, switch between
 * the settings panel and the credits or quality panels, and sign in or out. Sound and music
 * changes raise OnSoundsChange, then store the new flag and ask the audio mixer script to apply
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsWindowScript : MonoBehaviour {

	public GameObject SettingsGameObjects;
	public GameObject CreditsGameObjects;
	public GameObject QualitySettingGameObjects;
	public AudioMixerScript AudioMixerScriptRef;

	public Text ControlTypeIndicator;
	public string swipeControlText;
	public string tapControlText;

	public Toggle SoundOnIndicator;

	public Toggle MusicOnIndicator;

	public Text QualitySettingIndicator;
	public string lowQualitySettingText;
	public string highQualitySettingText;

	public Text SignInTypeIndicator;
	public string signInText;
	public string signOutText;

	public delegate void OnSoundsChangeAction();

	public static event OnSoundsChangeAction OnSoundsChange;

	int currentControlType;

	// Use this for initialization
	void Start () 
	{
	}

	/// <summary>
	/// Subscribes to sign-in changes on every enable; OnDisable removes the subscription.
	/// </summary>
	void OnEnable()
	{
		GooglePlayIntegrationScript.OnSignInOut += SetSignInOutButton;

		currentControlType = CheckCurrentControlType();

		// Only 0 and 1 have labels, and other stored values leave the text unchanged.
		// PlayerPrefs.GetInt returns 0 for a missing key, so a first run shows swipe.
		switch (currentControlType)
		{
		case 0:
			ControlTypeIndicator.text = swipeControlText;
			break;
		case 1:
			ControlTypeIndicator.text = tapControlText;

			break;
		}
		
		int currentQualitySetting = CheckCurrentQualitySetting();

		// Only levels 0 and 5 have labels, so a level set through the slider between them leaves
		// the text as it was.
		switch (currentQualitySetting)
		{
		case 0:
			QualitySettingIndicator.text = lowQualitySettingText;
			break;
		case 5:
			QualitySettingIndicator.text = highQualitySettingText;
			
			break;
		}
		
		
		bool soundsOn = CheckCurrentSoundSetting();
		SoundOnIndicator.isOn = soundsOn;
		
		bool musicOn = CheckCurrentMusicSetting();
		MusicOnIndicator.isOn = musicOn;

		SetSignInOutButton();
	}

	void OnDisable()
	{
		GooglePlayIntegrationScript.OnSignInOut -= SetSignInOutButton;
	}

	public static int CheckCurrentControlType () 
	{
		// returns 0 for swipe 1 for tap
		int currentControlType = PlayerPrefs.GetInt("controlType");

		return currentControlType;
	}

	public void ChangeCurrentControlType () 
	{
		// The stored value is read again here. A stored value other than 0 or 1 keeps the field
		// from OnEnable, which is written back unchanged.
		if(CheckCurrentControlType () == 0)
		{
			currentControlType = 1;
			ControlTypeIndicator.text = tapControlText;

		}

		else if (CheckCurrentControlType () == 1)
		{
			currentControlType = 0;
			ControlTypeIndicator.text = swipeControlText;
		}
			
		PlayerPrefs.SetInt("controlType", currentControlType);
	}

	public static bool CheckCurrentSoundSetting()
	{
		// A missing key counts as on.
		bool currentSoundSetting = PlayerPrefsX.GetBool("soundsOn", true);
		

		return currentSoundSetting;
	}
	
	public static bool CheckCurrentMusicSetting()
	{
		bool currentSoundSetting = PlayerPrefsX.GetBool("musicOn", true);

		return currentSoundSetting;
	}

	public void ChangeSoundOnOff(bool toggleValue)
	{
		Debug.Log ("ChangeSoundToggle " + toggleValue);
		
		// The event fires before the new value is saved, so a subscriber reading the preference at
		// that moment still sees the old value.
		if(OnSoundsChange != null)
		{
			OnSoundsChange();
		}
		
		PlayerPrefsX.SetBool("soundsOn", toggleValue);
		
		AudioMixerScriptRef.SetSFXOnOff();
	}
	
	public void ChangeMusicOnOff(bool toggleValue)
	{
		Debug.Log ("ChangeMusicToggle " + toggleValue);
		
		if(OnSoundsChange != null)
		{
			OnSoundsChange();
		}
		
		PlayerPrefsX.SetBool("musicOn", toggleValue);
		
		AudioMixerScriptRef.SetMusicOnOff();
	}

	public static int CheckCurrentQualitySetting () 
	{
		// returns 0 for lowest 5 for highest based on quality settings
		int qualitySetting = PlayerPrefs.GetInt("qualitySetting");

		return qualitySetting;
	}


	public void ChangeCurrentQualitySettingSlider (float newQualitySetting) 
	{
		// Example: 3.6 becomes 4, and 2.5 becomes 2 because Mathf.RoundToInt rounds halves to
		// even.
		int roundedQualitySetting = Mathf.RoundToInt(newQualitySetting);

		QualitySettingsScript.ChangeQualitySettings(roundedQualitySetting);
		PlayerPrefs.SetInt("qualitySetting", roundedQualitySetting);
		
		Debug.Log ("Setting Script" + QualitySettings.GetQualityLevel ());
	}

	public void ChangeCurrentQualitySettings () 
	{
		int currentQualitySetting = CheckCurrentQualitySetting ();

		// Any level other than 5 jumps straight to 5, and 5 drops to 0.
		if (currentQualitySetting != 5) 
		{
			currentQualitySetting = 5;
			QualitySettingsScript.ChangeQualitySettings(currentQualitySetting);
			PlayerPrefs.SetInt("qualitySetting", currentQualitySetting);
			QualitySettingIndicator.text = highQualitySettingText;
		} 
		
		else if (currentQualitySetting == 5) 
		{
			currentQualitySetting = 0;
			QualitySettingsScript.ChangeQualitySettings(currentQualitySetting);
			PlayerPrefs.SetInt("qualitySetting", currentQualitySetting);
			QualitySettingIndicator.text = lowQualitySettingText;
		}
	}

	public void QualitySettingButton()
	{
		// At the highest level the button drops straight to the lowest; otherwise it opens the
		// quality panel instead.
		if(CheckCurrentQualitySetting() == 5)
		{
			ChangeCurrentQualitySettings();
		}

		else
		{
			ChangeToQualitySettingWindow();
		}
	}

	public void ChangeToQualitySettingWindow()
	{
		// Whichever of the two panels is showing, the other is hidden.
		if(!QualitySettingGameObjects.activeSelf)
		{
			QualitySettingGameObjects.SetActive(true);
			SettingsGameObjects.SetActive(false);
		}
		
		else
		{
			QualitySettingGameObjects.SetActive(false);
			SettingsGameObjects.SetActive(true);
		}
	}

	public void SignInOutButton()
	{
		if(GooglePlayIntegrationScript.CheckIfSignedIn())
		{
			GooglePlayIntegrationScript.SignOut();
		}

		else
		{
			GooglePlayIntegrationScript.SignInWithResult();
		}
	}

	void SetSignInOutButton()
	{
		// The label names the action the button would take, so signing in shows the sign-out text.
		bool signInWithResult = GooglePlayIntegrationScript.CheckIfSignedIn();
		
		if(signInWithResult)
		{
			SignInTypeIndicator.text = signOutText;
		}
		
		else
		{
			SignInTypeIndicator.text = signInText;
		}
	}
	
	public void ChangeToCreditsWindow()
	{
		if(!CreditsGameObjects.activeSelf)
		{
			CreditsGameObjects.SetActive(true);
			SettingsGameObjects.SetActive(false);
		}
		
		else
		{
			CreditsGameObjects.SetActive(false);
			SettingsGameObjects.SetActive(true);
		}
	}
}
