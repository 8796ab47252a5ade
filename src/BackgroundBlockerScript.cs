/*
 * Grows a segment mesh from fully collapsed back to full size over dillateDuration seconds,
 * redrawing every frame, then deactivates its own object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundBlockerScript : MonoBehaviour {
    SegmentMeshScript meshScript;
    public float dillateDuration;

    // Use this for initialization
    void Start () {
        meshScript = GetComponent<SegmentMeshScript>();
        // A radiusDiff of minus radius is the collapsed start state.
        meshScript.radiusDiff = -(meshScript.radius);
        meshScript.ReDrawMesh();
        StartCoroutine(DillateBlockerRoutine());
	}
	
	public IEnumerator DillateBlockerRoutine() {
        float lerpinTime = 0;
        float startTime = Time.time;
        float t = 0f;
        float initialRadiusDifference = meshScript.radiusDiff;
        float finalRadiusDifference = 0;

        while (lerpinTime < 1) {
            meshScript.radiusDiff = Mathf.Lerp(initialRadiusDifference, finalRadiusDifference, lerpinTime);
            meshScript.ReDrawMesh();
            // lerpinTime trails t by one frame, and the loop ends once SmoothStep returns 1, when
            // t reaches 1.
            lerpinTime = Mathf.SmoothStep(0, 1, t);
            t = (Time.time - startTime) / dillateDuration;
            yield return null;
        }
        // Forces exactly zero.
        meshScript.radiusDiff = finalRadiusDifference;
        meshScript.ReDrawMesh();
        gameObject.SetActive(false);
    }
}
