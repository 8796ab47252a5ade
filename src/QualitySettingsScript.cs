/*
 * Applies the quality level saved by SettingsWindowScript to Unity's QualitySettings when the
 * object starts.
 */
using UnityEngine;

public class QualitySettingsScript : MonoBehaviour {

	public int qualitySetting;

	void Start () {
		ChangeQualitySettings(SettingsWindowScript.CheckCurrentQualitySetting());
		
	}

	public static void ChangeQualitySettings(int newQualitySetting) {
		QualitySettings.SetQualityLevel (newQualitySetting);
	}
}
