/*
 * Every frame, shows TimeScript's DifficultyLevelInt plus one, so 0 displays as 1. The Text
 * component is fetched again whenever it differs from the cached one.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelDisplayTextScript : MonoBehaviour {


    Text Text;

    private void OnEnable()
    {
        Text = GetComponent<UnityEngine.UI.Text>();
    }

    private void Update()
    {
        SetText();
    }

    public void SetText()
    {
        if (Text != GetComponent<UnityEngine.UI.Text>())
        {
            Text = GetComponent<UnityEngine.UI.Text>();
        }

        Text.text = (TimeScript.GetInstance().DifficultyLevelInt() + 1).ToString();
    }
}
