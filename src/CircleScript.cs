using UnityEngine;
using System.Collections;

/// <summary>
/// Spins and turns a circle (the menu circle or the game circle) and scales it in and out. Every
/// transition eases with SmoothStep and clears GameControlScript.transitioning when it ends.
/// </summary>
public class CircleScript : MonoBehaviour {

	public delegate void OnCircleSpinAction();
	public static event OnCircleSpinAction OnCircleSpin;

	public bool finished = true;

	float rotationSpeed;
	Vector3 shownScale;

	void Awake () {
		shownScale = transform.localScale;
	}

	void Update () {
		if (rotationSpeed != 0) {
			transform.Rotate(0, 0, rotationSpeed * Time.deltaTime);
		}
	}

	/// <summary>
	/// Degrees a second; OnCircleSpin is raised when a spin starts from rest.
	/// </summary>
	public void SetRotationSpeed (float newRotationSpeed) {
		bool spinStarts = rotationSpeed == 0 && newRotationSpeed != 0;
		rotationSpeed = newRotationSpeed;
		if (spinStarts && OnCircleSpin != null) {
			OnCircleSpin();
		}
	}

	//turns the circle by angle over the transition time
	public IEnumerator RotationTransition (float angle) {
		float initialAngle = transform.localEulerAngles.z;
		return TurnRoutine(initialAngle, initialAngle + angle, TimeScript.GetInstance().transitionTime, false);
	}

	//a round starts: the spin stops and the circle turns back to 0
	public IEnumerator ResetTransition () {
		rotationSpeed = 0;
		return TurnRoutine(transform.localEulerAngles.z, 0, TimeScript.GetInstance().startTransitionTime, true);
	}

	/// <summary>
	/// Turns to 60 degrees times the level the step leads to, so the indicator segment
	/// 2 × level + 6 always comes to rest at the same place.
	/// </summary>
	public IEnumerator LevelSelectTransition (int direction) {
		int newLevel = MyMathsScript.nthPlusMthInArray(6, TimeScript.GetInstance().DifficultyLevelInt(), direction);
		return TurnRoutine(transform.localEulerAngles.z, 60 * newLevel, TimeScript.GetInstance().levelSelectTransitionTime, true);
	}

	//back to the menu: the spin stops and the circle turns to the current level's angle
	public IEnumerator ResetToStartTransition () {
		rotationSpeed = 0;
		return TurnRoutine(transform.localEulerAngles.z, 60 * TimeScript.GetInstance().DifficultyLevelInt(), TimeScript.GetInstance().resetTransitionTime, true);
	}

	/// <summary>
	/// Starting at 0 scales the circle from shown to gone, starting at 1 from gone to shown.
	/// </summary>
	public IEnumerator EntranceExitTransition (int transitionLerpStart) {
		finished = false;
		// Leaving takes the scale the circle is shown at, for the way back in.
		if (transitionLerpStart == 0) {
			shownScale = transform.localScale;
		}
		float lerpinTime = 0;
		float startTime = Time.time;
		float t = 0;
		Vector3 fromScale = transitionLerpStart == 0 ? shownScale : Vector3.zero;
		Vector3 toScale = transitionLerpStart == 0 ? Vector3.zero : shownScale;

		while (lerpinTime < 1) {
			transform.localScale = Vector3.Lerp(fromScale, toScale, lerpinTime);
			lerpinTime = Mathf.SmoothStep(0, 1, t);
			t = (Time.time - startTime) / TimeScript.GetInstance().transitionTime;
			yield return null;
		}
		transform.localScale = toScale;
		GameControlScript.transitioning = false;
		finished = true;
	}

	// Absolute targets take the short way round; a relative turn, such as 360, turns all the way.
	IEnumerator TurnRoutine (float initialAngle, float finalAngle, float duration, bool shortestWay) {
		float lerpinTime = 0;
		float startTime = Time.time;
		float t = 0;

		while (lerpinTime < 1) {
			float angle = shortestWay ? Mathf.LerpAngle(initialAngle, finalAngle, lerpinTime) : Mathf.Lerp(initialAngle, finalAngle, lerpinTime);
			transform.localRotation = Quaternion.Euler(0, 0, angle);
			lerpinTime = Mathf.SmoothStep(0, 1, t);
			t = (Time.time - startTime) / duration;
			yield return null;
		}
		transform.localRotation = Quaternion.Euler(0, 0, finalAngle);
		GameControlScript.transitioning = false;
	}
}
