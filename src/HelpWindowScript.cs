/*
 * Each time the help window is enabled, it shows the hint matching SettingsWindowScript's control
 * type: 0 shows swipe and 1 shows tap. Any other value leaves both hints as they were.
 */
using UnityEngine;

public class HelpWindowScript : MonoBehaviour {

    public GameObject AndroidSwipeText, AndroidTapText, PCClickText;

    private void OnEnable()
    {
        int n = SettingsWindowScript.CheckCurrentControlType();

        switch (n)
        {
            case 0:
                AndroidTapText.SetActive(false);
                AndroidSwipeText.SetActive(true);
                break;
            case 1:
                AndroidSwipeText.SetActive(false);
                AndroidTapText.SetActive(true);
                break;
        }
    }
}
