/*
 * Plays the fade clip on start and deactivates the object once the clip's length has elapsed.
 */
using UnityEngine;

public class SegmentBlockerScript : MonoBehaviour {
	public AnimationClip fadeClip;

	// Use this for initialization
	void Start () {
		float waitBeforeDeactivate = fadeClip.length;
		GetComponent<Animation>().clip = fadeClip;
		GetComponent<Animation>().Play();
		// Invoke finds Deactivate by name, so renaming that method stops the deactivation.
		Invoke("Deactivate", waitBeforeDeactivate);
	}

	void Deactivate() {
		gameObject.SetActive(false);
	}
}
