/*
 * Places one background line by adding its own angle to the polar coordinates the line manager
 * passes per vertex, and copies its alpha onto a core line. Start must run before SetPosition,
 * since it fetches the LineMeshScript written to.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class BackgroundLineRendererScript : MonoBehaviour {
    public float angle;
    public float radius;
    public float startZ;
    public float endZ;
    public float twist;

    public int positionNumber;

    public GameObject BackgroundLineManager;

    public GameObject LineCore;

    //Reference the line renderer objects controlled
    LineRenderer lineRend;
    LineMeshScript lineMeshScript;
    
    float lastVertices;
    bool firstDraw;

    public float lineCoreAlphaDifference;

    // Use this for initialization
    void Start () {
        
        lineMeshScript = GetComponent<LineMeshScript>();

        transform.name = angle.ToString() + " BackgroundLine";
    }

    public void SetPosition(int vertices, int n, float baseRadius, float baseAngle, float z) {
        // n must be below the point count set by SetNumberOfPoints.
        lineMeshScript.points[n] = MyMathsScript.PolarToCart(baseRadius, baseAngle + angle, z);
    }

    //find the position of the circle at any given angle.  Needed to rotate around.
    public Vector3 findPosition(float specificAngle) {
        //calculate the angle
        float currentAngle = specificAngle / 180 * Mathf.PI;

        // Sine on x and cosine on y put 0 degrees at the top, clockwise; 90 degrees with radius 2
        // gives (2, 0, 0).
        float x = Mathf.Sin(currentAngle) * radius;
        float y = Mathf.Cos(currentAngle) * radius;

        return new Vector3(x, y, 0);

    }

    public void UpdateColoursForLineCore() {
        LineCore.GetComponent<ColourScript>().lineRendererStartAlpha = GetComponent<ColourScript>().lineRendererStartAlpha + lineCoreAlphaDifference;
        // End alpha is offset by 0.2, not lineCoreAlphaDifference.
        LineCore.GetComponent<ColourScript>().lineRendererEndAlpha = GetComponent<ColourScript>().lineRendererEndAlpha + 0.2f;
        LineCore.GetComponent<ColourScript>().UpdateColoursForMostlyStatics();
    }
}
