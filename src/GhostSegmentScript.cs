using UnityEngine;
using System.Collections;

/// <summary>
/// The fading copy of a hit segment, pooled by GameControlScript: it shows at the segment's place
/// in its colour, moves outward while it fades, then goes inactive for the next hit.
/// </summary>
public class GhostSegmentScript : MonoBehaviour {

	public float fadeDuration;
	public float outwardDistance;

	ColourScript colourScript;

	public void ActivateThis (int colour, float iniRadius, float rotation, Vector3 iniPosition) {
		gameObject.SetActive(true);
		colourScript = GetComponent<ColourScript>();
		colourScript.SetColourInt(colour);

		// The last fade left the ghost clear, so it starts opaque again.
		Color col = colourScript.GetActualColour();
		col.a = 1;
		colourScript.ChangeColour(col);

		transform.position = iniPosition;
		transform.rotation = Quaternion.Euler(0, 0, rotation);

		StopAllCoroutines();
		StartCoroutine(MoveOutwardRoutine(iniRadius, iniPosition));
		StartCoroutine(colourScript.FadeOut(fadeDuration));
	}

	IEnumerator MoveOutwardRoutine (float iniRadius, Vector3 iniPosition) {
		float lerpinTime = 0;
		float startTime = Time.time;
		float t = 0;

		while (lerpinTime < 1) {
			// The ghost slides along the line from the centre through the segment.
			float radius = Mathf.Lerp(iniRadius, iniRadius + outwardDistance, lerpinTime);
			transform.position = iniPosition * (radius / iniRadius);
			lerpinTime = Mathf.SmoothStep(0, 1, t);
			t = (Time.time - startTime) / fadeDuration;
			yield return null;
		}
	}
}
