using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the score needed to unlock the next level, only while the highest unlocked level is the
/// one selected.
/// </summary>
public class ScoreTargetTextScript : MonoBehaviour {

	Text Text;

	// Use this for initialization
	void Start () {
		Text = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		SetText();
	}

	public void SetText(){

		int diff = TimeScript.GetInstance().DifficultyLevelInt();
		if (diff < 5 && TimeScript.GetInstance().maxDifficultyLevel == diff){
			// The target grows by five points per level: level 0 needs 20 and level 4 needs 40.
			Text.text = (20+(diff*5)).ToString() + " Points Unlocks Next Level ";
		}
		else{
			Text.text = null;
		}
	}
}
