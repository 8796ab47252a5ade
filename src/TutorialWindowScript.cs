using UnityEngine;

/// <summary>
/// The tutorial shown on the first round: arrows page through it, and closing it marks it seen so
/// GameControlScript does not open it again.
/// </summary>
public class TutorialWindowScript : MonoBehaviour {

	public delegate void OnArrowPressAction(int direction);
	public static event OnArrowPressAction OnArrowPress;

	public GameObject[] pages;

	int currentPage;

	void OnEnable () {
		currentPage = 0;
		ShowCurrentPage();
	}

	public void ChangePage (int direction) {
		if (OnArrowPress != null) {
			OnArrowPress(direction);
		}

		currentPage = MyMathsScript.nthPlusMthInArray(pages.Length, currentPage, direction);
		ShowCurrentPage();
	}

	public void CloseTutorial () {
		PlayerPrefsX.SetBool("seenTutorial", true);
		gameObject.SetActive(false);
	}

	void ShowCurrentPage () {
		for (int i = 0; i < pages.Length; i++) {
			pages[i].SetActive(i == currentPage);
		}
	}
}
