/*
 * Keeps this object's palette index the opposite of a source object's: a source index of 0 gives 1
 * here, and any other index gives 0. Start caches this object's ColourScript and the source's
 * ColourScript, or the source's SegmentScript if it has no ColourScript. Each frame Update reads
 * the source's index, passes the flipped value to SetColourInt, and logs when the source has
 * neither component.
 */
using UnityEngine;

public class ColourHighLightScript : MonoBehaviour {

    public GameObject objectToMatchColour;
    ColourScript objectToMatchColourScriptRef;
    SegmentScript objectToMatchColourSegmentScriptRef;

    ColourScript thisObjectsColourScript;
    int savedColour;

	// Use this for initialization
	void Start () {
        if (gameObject.GetComponent<ColourScript>()!=null)
        {
            thisObjectsColourScript = gameObject.GetComponent<ColourScript>();
        }
		if (objectToMatchColour!=null)
        {
            // ColourScript wins when the source has both. The choice is made once in Start, so
            // components added to the source later are not seen.
            if (objectToMatchColour.GetComponent<ColourScript>()!=null)
            {
                objectToMatchColourScriptRef = objectToMatchColour.GetComponent<ColourScript>();
            }
            else if (objectToMatchColour.GetComponent<SegmentScript>() != null)
            {
                objectToMatchColourSegmentScriptRef = objectToMatchColour.GetComponent<SegmentScript>();
            }
        }
	}

	// Update is called once per frame
	void Update () {
        if (objectToMatchColour !=null)
        {
            if (objectToMatchColourScriptRef != null)
            {
                int col = objectToMatchColourScriptRef.GetColour();
                // Example: a source index of 3 gives 0 here, and a source index of 0 gives 1.
                if (col == 0)
                {
                    col = 1;
                }
                else
                {
                    col = 0;
                }
                thisObjectsColourScript.SetColourInt(col);
                // savedColour starts at 0, so the extra AssignColour runs the first time the
                // flipped index is 1 and again on each later change.
                if (col != savedColour)
                {
                    thisObjectsColourScript.AssignColour();
                    savedColour = col;
                }
            }
            else if (objectToMatchColourSegmentScriptRef != null)
            {
                int col = objectToMatchColourSegmentScriptRef.colour;
                if (col == 0)
                {
                    col = 1;
                }
                else
                {
                    col = 0;
                }
                thisObjectsColourScript.SetColourInt(col);
                if (col != savedColour)
                {
                    thisObjectsColourScript.AssignColour();
                    savedColour = col;
                }
            }
            else
            {
                Debug.Log("No sources of colour", gameObject);
            }
        }
	}
}
