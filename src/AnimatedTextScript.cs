/*
 * Swaps the attached UI Text to one of several strings, chosen by a rounded float index.
 */
using UnityEngine.UI;
using UnityEngine;

public class AnimatedTextScript : MonoBehaviour
{
	public string[] texts;

	public float currentText;

	Text thisText;

	void Start ()
	{
		this.thisText = GetComponent<Text> ();

	}

	public void ChangeToCurrentText ()
	{
		print ("hello? current text " + currentText.ToString());
		// Rounds to nearest, so 1.6 picks texts[2]; an index outside the array throws.
		thisText.text = texts [Mathf.RoundToInt (currentText)];
	}


}
