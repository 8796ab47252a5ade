/*
 * Lays out one ring segment's parts (inner and outer edge bands, two side edges, fill, core,
 * backing and highlight), each a SegmentMeshScript given a radius, radiusDiff and arc angle before
 * DrawMesh rebuilds it. ExecuteInEditMode makes Start run in the editor too, so the layout appears
 * without entering play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SegmentConstructedScript : MonoBehaviour {

	public GameObject InnerEdge;
	public GameObject OuterEdge;
	public GameObject LeftEdge;
	public GameObject RightEdge;
	public GameObject SegmentFillMesh;
	public GameObject SegmentFillMeshCore;
	public GameObject BackingSegment;
	public GameObject FullLightSegment;

	SegmentMeshScript InnerEdgeMesh;
	SegmentMeshScript OuterEdgeMesh;
	SegmentMeshScript LeftEdgeMesh;
	SegmentMeshScript RightEdgeMesh;
	SegmentMeshScript SegmentFillMeshRef;
	SegmentMeshScript SegmentFillMeshCoreRef;
	SegmentMeshScript BackingSegmentRef;
	SegmentMeshScript FullLightSegmentRef;

	/// <summary>
	/// Angles are in degrees, since they feed Quaternion.Euler below.
	/// </summary>
	public float segmentArcAngle;
	public float segmentSideEdgeWidths;
	public float segmentThickness;
	public float segmentInnerEdgeThickness;
	public float segmentOuterEdgeThickness;
	public float baseRadius;

	// Use this for initialization
	void Start () {
		InnerEdgeMesh = InnerEdge.GetComponent<SegmentMeshScript>();
		OuterEdgeMesh = OuterEdge.GetComponent<SegmentMeshScript>();
		LeftEdgeMesh = LeftEdge.GetComponent<SegmentMeshScript>();
		RightEdgeMesh = RightEdge.GetComponent<SegmentMeshScript>();
		SegmentFillMeshRef = SegmentFillMesh.GetComponent<SegmentMeshScript>();
		SegmentFillMeshCoreRef = SegmentFillMeshCore.GetComponent<SegmentMeshScript>();
		BackingSegmentRef = BackingSegment.GetComponent<SegmentMeshScript>();
		FullLightSegmentRef = FullLightSegment.GetComponent<SegmentMeshScript>();
		SetPositions();
	}

	void SetPositions(){

		// Turns each side edge toward one end of the arc: arc 30 and edge width 2 give ±14
		// degrees.
		float rotateValue = (segmentArcAngle/2)-(segmentSideEdgeWidths/2);

		// Left is positive, right is negative angle
		Quaternion t0 = Quaternion.Euler(new Vector3 (0,0,rotateValue));
		Quaternion t1 = Quaternion.Euler(new Vector3 (0,0,rotateValue*-1));

		InnerEdgeMesh.radius = baseRadius;
		InnerEdgeMesh.radiusDiff = segmentInnerEdgeThickness;
		InnerEdgeMesh.arcAngle = segmentArcAngle;

		LeftEdgeMesh.arcAngle = segmentSideEdgeWidths;
		LeftEdgeMesh.radius = baseRadius+segmentInnerEdgeThickness;
		// Side edges fill the band between the two edge bands: baseRadius 2, thickness 1 and edge
		// thicknesses .1 give radius 2.1 and radiusDiff .8, and the outer edge below gets radius
		// 2.9.
		LeftEdgeMesh.radiusDiff = (segmentThickness-segmentOuterEdgeThickness-segmentInnerEdgeThickness);
		LeftEdge.transform.localRotation = t0;

		RightEdgeMesh.arcAngle = segmentSideEdgeWidths;
		RightEdgeMesh.radius = baseRadius+segmentInnerEdgeThickness;
		RightEdgeMesh.radiusDiff = (segmentThickness-segmentOuterEdgeThickness-segmentInnerEdgeThickness);
		RightEdge.transform.localRotation = t1;

		OuterEdgeMesh.arcAngle = segmentArcAngle;
		OuterEdgeMesh.radius = baseRadius+segmentThickness-segmentOuterEdgeThickness;
		OuterEdgeMesh.radiusDiff = segmentOuterEdgeThickness;

		// Reads OuterEdgeMesh.radius, so the outer edge must be set first; the fill's arc leaves
		// out both side edges, 30 minus 2×2 giving 26.
		SegmentFillMeshRef.radius = OuterEdgeMesh.radius;
		SegmentFillMeshRef.arcAngle = segmentArcAngle-(2*segmentSideEdgeWidths);

		SegmentFillMeshCoreRef.radius = OuterEdgeMesh.radius;
		SegmentFillMeshCoreRef.arcAngle = segmentArcAngle-(2*segmentSideEdgeWidths);

		BackingSegmentRef.radius = baseRadius+segmentInnerEdgeThickness;
		BackingSegmentRef.radiusDiff = OuterEdgeMesh.radius-BackingSegmentRef.radius;
		BackingSegmentRef.arcAngle = segmentArcAngle-(2*segmentSideEdgeWidths);

		FullLightSegmentRef.radius = OuterEdgeMesh.radius;
		FullLightSegmentRef.arcAngle = segmentArcAngle;

		InnerEdgeMesh.DrawMesh();
		OuterEdgeMesh.DrawMesh();
		LeftEdgeMesh.DrawMesh();
		RightEdgeMesh.DrawMesh();
		SegmentFillMeshRef.DrawMesh();
		SegmentFillMeshCoreRef.DrawMesh();
		BackingSegmentRef.DrawMesh();
		FullLightSegmentRef.DrawMesh();

	}
}
