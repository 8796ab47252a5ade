using UnityEngine;

/// <summary>
/// Builds a ring of background lines at start and redraws them from the selected pattern on
/// request; selection indexes backgroundPatterns and must stay in range.
/// </summary>
public class BackGroundLineManagerScript : MonoBehaviour {
    public float radius;
    public int selection; 
    public int numberOfLines;
    public GameObject backgroundLinePrefab;
    GameObject[] backgroundLines;
    public GameObject[] backgroundPatterns;
    public GameObject TheLines;
    // Use this for initialization
    void Start () {
        // loop through to instantiate all of the lines
        int i = 0;
        backgroundLines = new GameObject[numberOfLines];
        // Spreads the lines evenly round the circle, e.g. 8 lines gives 45 degrees apart;
        // numberOfLines of zero gives no lines.
        float rotationInterval = 360f / numberOfLines;
        for (i = 0; i < numberOfLines; i++) {
            backgroundLines[i] = GameObject.Instantiate(backgroundLinePrefab);
            backgroundLines[i].transform.parent = TheLines.transform;
            backgroundLines[i].transform.localPosition = Vector3.zero;
            backgroundLines[i].GetComponent<BackgroundLineRendererScript>().angle = i * rotationInterval;
            backgroundLines[i].GetComponent<BackgroundLineRendererScript>().positionNumber = i;
        }
        // Read after the lines exist; an unsaved key yields 0, the first pattern.
        selection = PlayerPrefs.GetInt("SavedPatternSelection");
    }

    //Method to draw the lines in the background.
    public void DrawBackgroundLines() {
        SetPositionsNew(selection);
    }

     /// <summary>
     /// The parameter shadows the selection field, so callers can draw any pattern index without
     /// changing the stored choice.
     /// </summary>
     void SetPositionsNew(int selection) {
        //need a link to the current background
        BackgroundPatternsScript currentBackground = backgroundPatterns[selection].GetComponent<BackgroundPatternsScript>();

        //correct for errors in rotation
        float rotationCorrection = currentBackground.rotationCorrection;
        // transform.rotation.z is a quaternion component, not an Euler angle, so this test can be
        // true even when the rotation already matches; the reset itself is harmless.
        if (!Mathf.Approximately(transform.rotation.z, rotationCorrection)) {
            transform.rotation = Quaternion.Euler(0, 0, rotationCorrection);
        }

        //Expose all the values
        int vertices = currentBackground.GetVertices();
        // A value of zero or less keeps every line active; a positive value hides every line whose
        // index is a multiple of it, including line 0.
        int whichLinesToDeactivate = currentBackground.whichLinesToDeactivate;
        int whichLinesToReverse = currentBackground.whichLinesToReverse;
        float zOffset = currentBackground.zOffset;

        //Colours
        float startAlpha = currentBackground.startAlpha;
        float endAlpha = currentBackground.endAlpha;

        float startWidth = currentBackground.startWidth;
        float endWidth = currentBackground.endWidth;

        //Set the upper bound of the rendered lines
        for (int i = 0; i < backgroundLines.Length; i++) {
            // Point counts are set before any point is written, since SetPosition indexes points
            // by vertex.
            backgroundLines[i].GetComponent<LineMeshScript>().SetNumberOfPoints(vertices);
        }

        //Move through all the vertices
        for (int n = 0; n < vertices; n++) {
            //at each vertex, run through all the lines, setting the position by polar coordinates
            int i = 0;

            //Retrieve base values through the current background script
            float[] polarCoord = currentBackground.GetPolarCoordinates(n);

            float baseRadius = polarCoord[0];
            float theta = polarCoord[1];
            float z = polarCoord[2];

            // Lines are walked per vertex, so activation is re-evaluated vertices times per line;
            // the result is the same each pass.
            for (i = 0; i < backgroundLines.Length; i++) {

                if (whichLinesToReverse != 0) {
                    // theta is flipped in place and carried to later lines, so it alternates sign
                    // at each multiple rather than being negated per line; e.g. with a value of 2,
                    // lines 0,1 get -theta and lines 2,3 get +theta.
                    if (i % whichLinesToReverse == 0) {
                        theta *= -1;
                    }
                }

                //deactivate to get the pattern we want
                if (whichLinesToDeactivate > 0) {
                    if (i % whichLinesToDeactivate == 0) {
                        backgroundLines[i].SetActive(false);
                    } else {
                        if (!backgroundLines[i].activeSelf) {
                            backgroundLines[i].SetActive(true);
                        }
                    }
                } else {
                    if (!backgroundLines[i].activeSelf) {
                        backgroundLines[i].SetActive(true);
                    }
                }
                
                //only define points on this line if it's active
                if (backgroundLines[i].activeSelf) {
                    //Set the position on the particular line renderer
                    backgroundLines[i].GetComponent<BackgroundLineRendererScript>().SetPosition(vertices, n, baseRadius, theta, z + i * zOffset);
                }
            }
            
        }

        //Draw the mesh
        for (int i = 0; i < backgroundLines.Length; i++) {
            // Colour and width are applied before DrawMesh and the colour updates, and the line
            // core copies this line's alphas, so this order must hold.
            if (backgroundLines[i].activeSelf) {
                backgroundLines[i].GetComponent<ColourScript>().lineRendererStartAlpha = startAlpha;
                backgroundLines[i].GetComponent<ColourScript>().lineRendererEndAlpha = endAlpha;
                backgroundLines[i].GetComponent<LineMeshScript>().startWidth = startWidth;
                backgroundLines[i].GetComponent<LineMeshScript>().endWidth = endWidth;
                backgroundLines[i].GetComponent<LineMeshScript>().DrawMesh();
                backgroundLines[i].GetComponent<ColourScript>().UpdateColoursForMostlyStatics();
                backgroundLines[i].GetComponent<BackgroundLineRendererScript>().UpdateColoursForLineCore();
            }
            
        }
    }
}
