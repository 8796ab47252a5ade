/*
 * Places this object on a circle around its parent's origin, at `angle` degrees and distance
 * `radius`, and animates that distance with coroutines. Each coroutine eases the radius with
 * SmoothStep over TimeScript's level-select transition time. findStartPosition writes every radius
 * it is given back into `radius`, so ScaleSizeAll and later transitions read the current value.
 */
using UnityEngine;

/// <summary>
/// Start also runs in the editor, so the object snaps to its circle position while editing.
/// </summary>
[ExecuteInEditMode]
public class AllSegmentsScript : MonoBehaviour {
	
	public float angle;
	protected Vector3 origin;
	
	public float radius;
	public float circleRadius;
	
	/// <summary>
	/// Reference radius for ScaleSizeAll's height term; zero means not yet set, and ScaleSizeAll
	/// then falls back to circleRadius.
	/// </summary>
	protected float startRadius;
	
	
	// Use this for initialization
	void Start () {
		origin = new Vector3(0f,0f,0f);
		this.transform.localPosition = findStartPosition(radius);
	}
	
	public System.Collections.IEnumerator LevelSelectTransition() {

		float lerpinTimeOne = 0f;
		
		float startTime = Time.time;
		float t = 0f;
		float initialRadius = this.radius;
		float finalRadius = 0;
		finalRadius = 2.2f;
		
		// The position uses the eased value from the previous pass, so the first frame stays at
		// the starting radius; the loop ends once t reaches 1 and SmoothStep returns 1.
		while (lerpinTimeOne < 1f) {
			float radius = Mathf.Lerp(initialRadius, finalRadius, lerpinTimeOne);
			this.transform.localPosition = findStartPosition (radius);
			lerpinTimeOne = Mathf.SmoothStep(0f,1f,t);
			t = (Time.time - startTime)/TimeScript.GetInstance().levelSelectTransitionTime;
			yield return null;
		}
	}

	public System.Collections.IEnumerator RadialMovementTransition(float endingRadius) {
		
		float lerpinTimeOne = 0f;
		
		float startTime = Time.time;
		float t = 0f;
		float initialRadius = this.radius;
		float finalRadius = endingRadius;
		startRadius = circleRadius;
		
		while (lerpinTimeOne < 1f) {
			float radius = Mathf.Lerp(initialRadius, finalRadius, lerpinTimeOne);
			this.transform.localPosition = findStartPosition (radius);
			lerpinTimeOne = Mathf.SmoothStep(0f,1f,t);
			t = (Time.time - startTime)/TimeScript.GetInstance().levelSelectTransitionTime;
			ScaleSizeAll ();
			yield return null;
		}
	}
	
	public System.Collections.IEnumerator LevelSelectTransitionReverse() {

		float lerpinTime = 0f;
		
		float startTime = Time.time;
		float t = 0f;
		float initialRadius = this.radius;
		float finalRadius = circleRadius;
		
		while (lerpinTime < 1f) {
			float radius = Mathf.Lerp(initialRadius, finalRadius, lerpinTime);
			this.transform.localPosition = findStartPosition (radius);
			lerpinTime = Mathf.SmoothStep(0f,1f,t);
			t = (Time.time - startTime)/TimeScript.GetInstance().levelSelectTransitionTime;
			yield return null;
		}
	}

	public void ScaleSizeAll () {
		float ang = 2f * Mathf.PI / 360;
		float startingFallHeight = 0.5555557f * radius;
		startingFallHeight /= 1.2f;
		float sy = startingFallHeight * Mathf.Sin (ang * 15f);
		float sx = startingFallHeight * Mathf.Cos (ang * 15f);
		if (startRadius == 0) {
			startRadius = circleRadius;
		}
		float segmentHeight = radius/(startRadius);
		segmentHeight /= 1.2f;
		float py = segmentHeight * Mathf.Cos (ang * 15f);
		float px = segmentHeight * Mathf.Sin (ang * 15f);
		// Example: radius and startRadius both 2.2 give sx≈0.984, sy≈0.264, px≈0.216 and py≈0.805,
		// so the scale is about (1.200, 1.069, 0).
		this.transform.localScale = new Vector3(sx + px, sy + py, 0f);
	}
	
	public Vector3 findStartPosition (float radius) {
		// The angle is measured from +Y toward +X: 0 degrees gives (0, radius) and 90 degrees
		// gives (radius, 0).
		float angle2 = this.angle / 180f * Mathf.PI;
		float startXOfSegment = Mathf.Sin (angle2) * radius;
		float startYOfSegment = Mathf.Cos (angle2) * radius;
		this.radius = radius;
		Vector3 startPosition = new Vector3(startXOfSegment, startYOfSegment, 0.0f);
		return startPosition;
	}
}
